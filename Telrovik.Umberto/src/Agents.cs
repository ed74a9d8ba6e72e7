using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Security;
using Telrovik.BusinessLogicLayer.Authentication;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto
{
    /// <summary>
    /// The agents registered with the server (bin\AgentAuth.config), kept through the server's own
    /// AgentMembershipProvider: on saving, removed agents are deleted and new ones created; the
    /// server reads the file again when its application pool restarts.
    /// </summary>
    [DisplayName("Agenten")]
    internal class Agents : RootNode
    {
        private const string ConfigPath = @"bin\AgentAuth.config";
        private readonly AgentMembershipProvider provider;

        public Agents(string iisBasePath)
        {
            provider = new AgentMembershipProvider(Path.Combine(iisBasePath, ConfigPath));
            ContextMenuCommands = Enum.GetValues(typeof(AgentType)).Cast<AgentType>().Where(t => t != AgentType.None)
                .Select(t => new MenuCommand($"Neuer Agent ({t})", _ => Children = Children.Append(Agent.Create(t, Children.Cast<Agent>())).ToArray()))
                .ToArray();
            ChildContextMenuCommands = new[]
                                       {
                                           new MenuCommand("Löschen", p => Children = Children.Except(new[] { p as LeafNode }).ToArray())
                                       };
            Children = Registered.Select(u => new Agent(u.UserName, u.Type, null)).ToArray();
        }

        private AgentMembershipProvider.AgentMembershipUser[] Registered =>
            provider.GetAllUsers(0, int.MaxValue, out _).Cast<AgentMembershipProvider.AgentMembershipUser>().ToArray();

        public override bool IsChanged => Children.Cast<Agent>().Any(a => a.IsNew) || Children.Count() != Registered.Length;

        public override void AcceptChanges()
        {
            var listed = Children.Cast<Agent>().ToArray();
            foreach (var user in Registered.Where(u => listed.All(a => a.Identifier != u.UserName)))
                provider.DeleteUser(user.UserName, true);
            foreach (var agent in listed.Where(a => a.IsNew))
            {
                provider.CreateUser(agent.Identifier, agent.Password, null, null, null, true, agent.Type, out var status);
                if (status != MembershipCreateStatus.Success)
                    throw new InvalidOperationException($"Der Agent {agent.Identifier} konnte nicht angelegt werden ({status}).");
                agent.IsNew = false;
            }
            OnPropertyChanged(nameof(IsChanged));
        }
    }

    /// <summary>
    /// An agent of the Agenten node. A new one keeps its password while Umberto runs: the file holds
    /// only its hash.
    /// </summary>
    internal class Agent : LeafNode
    {
        public Agent(string identifier, AgentType type, string password)
        {
            Identifier = identifier;
            Type = type;
            Password = password;
        }

        /// <summary>
        /// A new agent: 8 characters of identifier, 120 of password (AgentMembershipProvider.CreateUser's lengths).
        /// </summary>
        public static Agent Create(AgentType type, IEnumerable<Agent> listed)
        {
            string identifier;
            do identifier = NewKey(4);
            while (listed.Any(a => a.Identifier == identifier));
            return new Agent(identifier, type, NewKey(60)) { IsNew = true };
        }

        private static string NewKey(int bytes)
        {
            var buffer = new byte[bytes];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(buffer);
            return string.Concat(buffer.Select(b => b.ToString("x2")));
        }

        public string Identifier { get; }

        public AgentType Type { get; }

        public string Password { get; }

        /// <summary>
        /// What the agent's configurator takes as Token: the identifier followed by the password (the agents'
        /// CommunicationUtils splits it so into user name and password); null for an agent saved before.
        /// </summary>
        public string Token => Password == null ? null : Identifier + Password;

        public bool IsNew { get; set; }

        public override string Title => $"{Identifier} ({Type})";
    }
}
