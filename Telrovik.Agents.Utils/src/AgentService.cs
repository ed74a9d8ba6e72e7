using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Threading;

namespace Telrovik.Agents.Utils
{
    /// <summary>
    /// An agent's Windows service: on start it takes its settings, then runs its job at once and
    /// again after each Interval until the service stops. A failed run is written to the event log.
    /// </summary>
    public abstract class AgentService : ServiceBase
    {
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Thread thread;

        protected abstract TimeSpan Interval { get; }

        protected abstract void ApplySettings();

        protected abstract void RunJob();

        protected override void OnStart(string[] args)
        {
            ApplySettings();

            stopEvent.Reset();
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        protected override void OnStop()
        {
            stopEvent.Set();
            thread.Join();
        }

        /// <summary>
        /// Takes the settings that the configurator left in the shared memory mapName, if it left any:
        /// each "k:value" line goes to apply, then the memory is cleared, the protected settings are
        /// encrypted and the settings saved.
        /// </summary>
        protected static void ApplyNewConfiguration(string mapName, ApplicationSettingsBase settings, DataProtectionScope protectionScope, string[] protectedKeys, Action<char, string, ProtectedConfigurationHelper> apply)
        {
            MemoryMappedFile mmf;
            try
            {
                mmf = MemoryMappedFile.OpenExisting(mapName);
            }
            catch (FileNotFoundException)
            {
                return;
            }

            using (mmf)
            {
                var protectedConfiguration = new ProtectedConfigurationHelper(settings, protectionScope, protectedKeys);
                ConfigurationUtils.ReadConfiguration(mmf, (key, value) => apply(key, value, protectedConfiguration));
                ConfigurationUtils.Clear(mmf);
                protectedConfiguration.Apply();
                settings.Save();
            }
        }

        private void Run()
        {
            do
            {
                try
                {
                    RunJob();
                }
                catch (Exception ex)
                {
                    EventLog.WriteEntry(ex.ToString(), EventLogEntryType.Error);
                }
            }
            while (!stopEvent.WaitOne(Interval));
        }
    }
}
