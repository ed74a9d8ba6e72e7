using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.ToolWindows.TreeMenu;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    /// <summary>
    /// The saved views of the view model <typeparamref name="T"/> as child entries of its menu
    /// entry; opening one opens the view model with the saved settings.
    /// </summary>
    internal class ViewModelSettingsTreeMenuItemsProvider<T> : ITreeMenuItemsProvider
        where T : IHasSettings, IOpenable, new()
    {
        public event EventHandler ItemsChanged;

        public static string Directory => Path.Combine(GlobalResources.GetConfigurationDirectoryPath(), "ViewModelSettings", typeof(T).FullName);

        public IEnumerable<TreeMenuItem> Items =>
            System.IO.Directory.Exists(Directory)
                ? System.IO.Directory.GetFiles(Directory, "*.xml").Select(Load).Where(s => s != null).Select(s => new SettingsItem(s)).ToArray()
                : Enumerable.Empty<TreeMenuItem>();

        /// <summary>
        /// Saves the settings under their name and updates the entries.
        /// </summary>
        public void Save(ViewModelSettings settings)
        {
            System.IO.Directory.CreateDirectory(Directory);
            using (var stream = File.Create(Path.Combine(Directory, string.Concat(settings.Name.Split(Path.GetInvalidFileNameChars())) + ".xml")))
                new XmlSerializer(settings.GetType()).Serialize(stream, settings);
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        private static ViewModelSettings Load(string fileName)
        {
            string rootName = XDocument.Load(fileName).Root?.Name.LocalName;
            Type type = typeof(ViewModelSettings).Assembly.GetTypes().FirstOrDefault(t => t.Name == rootName && typeof(ViewModelSettings).IsAssignableFrom(t));
            if (type == null)
                return null;
            using (var stream = File.OpenRead(fileName))
                return (ViewModelSettings)new XmlSerializer(type).Deserialize(stream);
        }

        private sealed class SettingsItem : TreeMenuObject
        {
            private readonly ViewModelSettings settings;

            public SettingsItem(ViewModelSettings settings)
                : base(typeof(T), settings.Name, typeof(T).FullName + "." + settings.Name)
            {
                this.settings = settings;
            }

            protected override IOpenable GetOpenable()
            {
                var viewModel = new T();
                viewModel.ApplySettings(settings);
                return viewModel;
            }
        }
    }
}
