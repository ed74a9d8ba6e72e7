/*
 * Registers the agent as a Windows service when the assembly is run through installutil. The
 * service and process installers are built once in the constructor and handed to the base
 * Installer, which runs them during install and uninstall.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Telrovik.Agents.WindreamRechnungAgent
{
	/// <summary>
	/// Picked up by installutil through this attribute; registers the service as automatic start
	/// under the LocalService account.
	/// </summary>
	[RunInstaller(true)]
	public class WindreamRechnungServiceInstaller : Installer
	{
		private readonly ServiceProcessInstaller serviceProcessInstaller;
		private readonly ServiceInstaller serviceInstaller;

		public WindreamRechnungServiceInstaller()
		{
			serviceProcessInstaller = new ServiceProcessInstaller
			{
				Account = ServiceAccount.LocalService
			};

			serviceInstaller = new ServiceInstaller
			{
				ServiceName = "WindreamRechnungService",
				DisplayName = "telroVik-Rechnungsübermittlung aus Windream",
				Description = "Überträgt in regelmäßigen Abständen neue Archiv-Rechnungsdokumente an einen telroVik-Dienst.",
				StartType = ServiceStartMode.Automatic
			};

			// Both installers must be in the Installers collection, or installutil would register
			// neither the service entry nor its run-as account.
			Installers.Add(serviceInstaller);
			Installers.Add(serviceProcessInstaller);
		}
	}
}
