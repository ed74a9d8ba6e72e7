/*
 * Read-only view of a scheduled task: its name, arguments, enabled flag, state, run times, last
 * result code and wrapped Trigger. LastRunTime is nullable, while NextRunTime is not.
 */
using System;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal interface ITaskInfo
    {
        string Arguments { get; }

        bool Enabled { get; }

        string Name { get; }

        DateTime NextRunTime { get; }

        DateTime? LastRunTime { get; }

        int LastTaskResult { get; }

        TaskState State { get; }

        Trigger Trigger { get; }
    }
}
