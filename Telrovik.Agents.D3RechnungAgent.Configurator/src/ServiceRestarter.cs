/*
 * Restarts a Windows service by name and checks that it comes back up. RestartService stops the
 * service only if it reports that it can stop, then waits up to 30 seconds for Stopped. It then
 * starts the service and polls through WaitForStatus until the status is either Running or
 * Stopped. It throws if the service did not end up Running.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

namespace Telrovik.Agents.D3RechnungAgent.Configurator
{
    internal static class ServiceRestarter
    {
        private const int restartTimeoutInSeconds = 30;

        public static void RestartService(string serviceName)
        {
            using (var serviceController = new ServiceController(serviceName))
            {
                var timeout = TimeSpan.FromSeconds(restartTimeoutInSeconds);

                if (serviceController.CanStop)
                {
                    serviceController.Stop();
                    // The built-in wait throws a TimeoutException if the service has not stopped
                    // within the timeout.
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }

                serviceController.Start();

                // Also accepting Stopped lets a service that fails right after starting end the
                // wait early instead of using up the full timeout.
                WaitForStatus(serviceController, new []{ ServiceControllerStatus.Running, ServiceControllerStatus.Stopped }, timeout);

                if (serviceController.Status != ServiceControllerStatus.Running)
                {
                    throw new Exception("Der Dienst konnte nicht gestartet werden.");
                }
            }
        }

        private static void WaitForStatus(ServiceController serviceController, ServiceControllerStatus[] statusValues, TimeSpan timeout)
        {
            var startTime = DateTime.UtcNow;

            // ServiceController caches Status, so Refresh is needed before every check to see the
            // real state.
            serviceController.Refresh();

            while (!statusValues.Contains(serviceController.Status))
            {
                if (DateTime.UtcNow - startTime > timeout)
                {
                    throw new System.ServiceProcess.TimeoutException("Der Vorgang wurde nicht abgeschlossen, da der Timeout abgelaufen ist.");
                }

                // Polls every 250 ms until a status in the list is reached or the elapsed time
                // passes the timeout.
                Thread.Sleep(250);

                serviceController.Refresh();
            }
        }
    }
}
