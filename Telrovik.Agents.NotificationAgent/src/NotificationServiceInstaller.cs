/*
 * Installer that registers the agent as the Windows service TelrovikNotification with the given
 * display name and description; RunInstaller lets installer tools find it. The service runs under
 * the LocalService account and starts automatically with Windows.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Telrovik.Agents.NotificationAgent;

[RunInstaller(true)]
public class NotificationServiceInstaller : Installer
{
    private readonly ServiceProcessInstaller serviceProcessInstaller;

    private readonly ServiceInstaller serviceInstaller;

    public NotificationServiceInstaller()
    {
        serviceProcessInstaller = new ServiceProcessInstaller
        {
            Account = ServiceAccount.LocalService
        };
        serviceInstaller = new ServiceInstaller
        {
            ServiceName = "TelrovikNotification",
            DisplayName = "telroVik-Benachrichtigungen",
            Description = "Benachrichtigt betroffene Benutzer in regelmäßigen Abständen über Neuigkeiten und Hinweise.",
            StartType = ServiceStartMode.Automatic,
        };

        Installers.Add(serviceInstaller);
        Installers.Add(serviceProcessInstaller);
    }
}
