using System.IO;
using System.Linq;
using Telrovik.Agents.Utils;
using Telrovik.BusinessLogicLayer.Authentication;
using Telrovik.Umberto;
using Xunit;

namespace Telrovik.Tests
{
	public partial class UmbertoTests
	{
		/// <summary>
		/// Umberto's Agenten node adds an agent; with the Token it shows, split by the agents' CommunicationUtils, the
		/// agent logs on through the server's provider on the same file; the node then removes it.
		/// </summary>
		[Fact]
		public void AgentenNode_AddsAgentThatLogsOnWithItsToken_AndRemovesIt()
		{
			var node = new Umberto.Agents(installation);
			Assert.Empty(node.Children);
			node.ContextMenuCommands.Single(c => c.Header == "Neuer Agent (RechnungCreator)").Execute(null);
			var agent = Assert.IsType<Agent>(node.Children.Single());
			Assert.True(node.IsChanged);
			node.AcceptChanges();
			Assert.False(node.IsChanged);

			// The server's provider (web.config) reads the file from bin\; CommunicationUtils makes the credentials.
			var provider = new AgentMembershipProvider(Path.Combine(installation, @"bin\AgentAuth.config"));
			var credentials = CommunicationUtils.CreateAgentsServiceChannelFactory("https://127.0.0.1/telrovik/", agent.Token).Credentials.UserName;
			Assert.Equal(agent.Identifier, credentials.UserName);
			Assert.True(provider.ValidateUser(credentials.UserName, credentials.Password));
			Assert.False(provider.ValidateUser(credentials.UserName, credentials.Password.Substring(1) + "0"));
			Assert.Equal(AgentType.RechnungCreator, ((AgentMembershipProvider.AgentMembershipUser)provider.GetUser(agent.Identifier, false)).Type);

			var again = new Umberto.Agents(installation);
			var listed = Assert.IsType<Agent>(again.Children.Single());
			Assert.Equal(agent.Identifier, listed.Identifier);
			Assert.Null(listed.Token);
			again.ChildContextMenuCommands.Single(c => c.Header == "Löschen").Execute(listed);
			Assert.True(again.IsChanged);
			again.AcceptChanges();

			Assert.False(new AgentMembershipProvider(Path.Combine(installation, @"bin\AgentAuth.config")).ValidateUser(credentials.UserName, credentials.Password));
			Assert.Empty(new Umberto.Agents(installation).Children);
		}
	}
}
