/*
 * Restarts a Windows service through ServiceController. It stops the service if the service
 * accepts a stop, starts it, and then waits until it settles as either running or stopped. Each
 * wait is bounded by the 30-second timeout. A start that ends in any state other than Running is
 * reported as an exception.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

namespace Telrovik.Agents.WindreamRechnungAgent.Configurator
{
    static class ServiceRestarter
    {
        /// <summary>
        /// Applies to the stop wait and the start wait separately, so a full restart can take about
        /// 60 seconds before failing.
        /// </summary>
        const int restartTimeoutInSeconds = 30;

        public static void RestartService(string serviceName)
        {
            using (var service = new ServiceController(serviceName))
            {
                var timeout = TimeSpan.FromSeconds(restartTimeoutInSeconds);
                if (service.CanStop)
                {
                    // Warte bis Dienst gestoppt ist
                    service.Stop();
                    // The library's WaitForStatus throws System.ServiceProcess.TimeoutException if
                    // the service has not stopped in time, so Start is not reached in that case.
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }                

                // Dienst starten
                service.Start();
                // oder auch: stopped (bei fehler), running (bei erfolg)
                WaitForStatus(service, new ServiceControllerStatus[] { ServiceControllerStatus.Running, ServiceControllerStatus.Stopped }, timeout);
                // A service that fell back to Stopped satisfies the wait above but fails this
                // check.
                if (service.Status != ServiceControllerStatus.Running)
                {
                    throw new Exception("Der Dienst konnte nicht gestartet werden.");
                }
            }
        }

        /// <summary>
        /// Polls every 250 ms until the status matches any of several values, whereas the library
        /// method waits for a single one. Refresh runs before each check so Status reflects the
        /// current state.
        /// </summary>
        static void WaitForStatus(ServiceController serviceController, ServiceControllerStatus[] statusValues, TimeSpan timeout)
        {
            var startTime = DateTime.UtcNow;

            serviceController.Refresh();

            while (!statusValues.Contains(serviceController.Status))
            {
                // The elapsed time is checked only after a failed match, so a status reached at
                // the last moment still succeeds, and the wait may overrun by up to one sleep.
                if (DateTime.UtcNow - startTime > timeout)
                {
                    throw new System.ServiceProcess.TimeoutException("Der Vorgang wurde nicht abgeschlossen, da der Timeout abgelaufen ist.");
                }

                Thread.Sleep(250);

                serviceController.Refresh();
            }
        }
    }
}
