using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto
{
    /// <summary>
    /// The agents registered with the server (bin\AgentAuth.config); removed agents can no longer
    /// log on once the change is saved.
    /// </summary>
    [DisplayName("Agenten")]
    internal class Agents : RootNode
    {
        private const string ConfigPath = @"bin\AgentAuth.config";
        private readonly string filePath;
        private int savedCount;

        public Agents(string iisBasePath)
        {
            filePath = Path.Combine(iisBasePath, ConfigPath);
            ChildContextMenuCommands = new[]
                                       {
                                           new MenuCommand("Löschen", p => Children = Children.Except(new[] { p as LeafNode }).ToArray())
                                       };
            Children = Load().ToArray();
            savedCount = Children.Count();
        }

        public override bool IsChanged => Children.Count() != savedCount;

        /// <summary>
        /// Rewrites the file with the agents still listed.
        /// </summary>
        public override void AcceptChanges()
        {
            var document = XDocument.Load(filePath);
            var kept = Children.Cast<Agent>().Select(a => a.Identifier).ToArray();
            document.Root.Elements().Where(e => !kept.Contains((string)e.Element("Identifier"))).Remove();
            document.Save(filePath);
            savedCount = kept.Length;
            OnPropertyChanged(nameof(IsChanged));
        }

        private System.Collections.Generic.IEnumerable<Agent> Load()
        {
            if (!File.Exists(filePath) || new FileInfo(filePath).Length == 0)
                return Enumerable.Empty<Agent>();
            return XDocument.Load(filePath).Root.Elements().Select(e => new Agent((string)e.Element("Identifier"), (string)e.Element("Type")));
        }

        internal class Agent : LeafNode
        {
            public Agent(string identifier, string type)
            {
                Identifier = identifier;
                Type = type;
            }

            public string Identifier { get; }

            public string Type { get; }

            public override string Title => $"{Identifier} ({Type})";
        }
    }
}
