using System;
using System.Diagnostics;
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
