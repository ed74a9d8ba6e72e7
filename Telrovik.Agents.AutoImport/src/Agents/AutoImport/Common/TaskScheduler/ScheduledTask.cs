using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    /// <summary>
    /// The task that starts this program with /import, registered with the Windows Task Scheduler
    /// (COM service "Schedule.Service", late bound); its trigger is read through the trigger
    /// interfaces and classes beside.
    /// </summary>
    internal class ScheduledTask : ITaskInfo
    {
        private const string TaskName = "telroVik-Buchungsimport";
        private const int CreateOrUpdate = 6;
        /// <summary>
        /// SCHED_S_TASK_HAS_NOT_RUN
        /// </summary>
        private const int HasNotRun = 0x41303;

        private readonly dynamic task;

        private ScheduledTask(dynamic task)
        {
            this.task = task;
        }

        public string Arguments => task.Definition.Actions[1].Arguments;

        public bool Enabled => task.Enabled;

        public string Name => task.Name;

        public DateTime NextRunTime => task.NextRunTime;

        public DateTime? LastRunTime => LastTaskResult == HasNotRun ? null : (DateTime?)task.LastRunTime;

        public int LastTaskResult => task.LastTaskResult;

        public TaskState State => (TaskState)task.State;

        public Trigger Trigger => Trigger.Factory((ITrigger)task.Definition.Triggers[1]);

        private static dynamic Connect()
        {
            dynamic service = Activator.CreateInstance(Type.GetTypeFromProgID("Schedule.Service", true));
            service.Connect();
            return service;
        }

        /// <summary>
        /// Null when the task is not registered.
        /// </summary>
        public static ScheduledTask Find()
        {
            try
            {
                return new ScheduledTask(Connect().GetFolder(@"\").GetTask(TaskName));
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Registers the task anew: daily at the given time, for the current user without a stored
        /// password (S4U); a start is skipped while the last run goes on.
        /// </summary>
        public static ScheduledTask Register(TimeSpan time)
        {
            var service = Connect();
            var definition = service.NewTask(0);
            var trigger = (IDailyTrigger)definition.Triggers.Create((int)TaskTriggerType.Daily);
            trigger.StartBoundary = DateTime.Today.Add(time).ToString("s");
            trigger.DaysInterval = 1;
            var action = definition.Actions.Create((int)TaskActionType.Execute);
            action.Path = Assembly.GetEntryAssembly().Location;
            action.Arguments = "/import";
            definition.Settings.MultipleInstances = (int)TaskInstancesPolicy.IgnoreNew;
            return new ScheduledTask(service.GetFolder(@"\").RegisterTaskDefinition(TaskName, definition, CreateOrUpdate, WindowsIdentity.GetCurrent().Name, null, (int)TaskLogonType.S4U));
        }
    }
}
