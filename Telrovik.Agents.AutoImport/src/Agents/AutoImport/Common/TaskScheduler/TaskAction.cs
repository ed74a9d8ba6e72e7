/*
 * Declares the instance-policy and trigger-type enums. TaskTriggerType values are compared with
 * the Type reported by the COM trigger, so their numbers must match the scheduler's.
 */
using System.ComponentModel;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    /// <summary>
    /// DefaultValue is metadata only, so default(TaskInstancesPolicy) is still Parallel (0).
    /// </summary>
    [DefaultValue(TaskInstancesPolicy.IgnoreNew)]
    internal enum TaskInstancesPolicy
    {
        Parallel,
        Queue,
        IgnoreNew,
        StopExisting
    }

    [DefaultValue(TaskTriggerType.Time)]
    internal enum TaskTriggerType
    {
        Event,
        Time,
        Daily,
        Weekly,
        Monthly,
        MonthlyDOW,
        Idle,
        Registration,
        Boot,
        Logon,
        /// <summary>
        /// Explicit values skip 10. Renumbering these would make Trigger.Factory misclassify
        /// triggers.
        /// </summary>
        SessionStateChange = 11,
        Custom = 12,
    }
}
