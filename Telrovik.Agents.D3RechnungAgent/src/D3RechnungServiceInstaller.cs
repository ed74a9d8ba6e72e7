/*
 * Registers the agent as a Windows service that starts automatically. The RunInstaller attribute
 * lets the installer tooling find this class, which adds a service installer and a process
 * installer.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Telrovik.Agents.D3RechnungAgent
{
	[RunInstaller(true)]
	public class D3RechnungServiceInstaller : Installer
	{
		private readonly ServiceProcessInstaller serviceProcessInstaller;
		private readonly ServiceInstaller serviceInstaller;

		public D3RechnungServiceInstaller()
		{
			// LocalService runs the process under the built-in local service account, so
			// installing asks for no user name or password.
			serviceProcessInstaller = new ServiceProcessInstaller
			{
				Account = ServiceAccount.LocalService
			};

			serviceInstaller = new ServiceInstaller
			{
				ServiceName = "D3RechnungService",
				DisplayName = "telroVik-Rechnungsübermittlung aus d3-Archiv",
				Description = "Überträgt in regelmäßigen Abständen neue Archiv-Rechnungsdokumente an einen telroVik-Dienst.",
				StartType = ServiceStartMode.Automatic
			};

			Installers.Add(serviceInstaller);
			Installers.Add(serviceProcessInstaller);
		}
	}
}
