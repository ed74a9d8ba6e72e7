/*
 * Managed copies of Task Scheduler enums. The numbers are what crosses the COM boundary, so each
 * value must match the scheduler's constant.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal enum TaskState
    {
        Unknown = 0,
        Disabled = 1,
        Queued = 2,
        Ready = 3,
        Running = 4
    }

    internal enum TaskActionType
    {
        Execute,
        /// <summary>
        /// Numbering jumps from 0 to 5, and SendEmail and ShowMessage follow as 6 and 7.
        /// </summary>
        ComHandler = 5,
        SendEmail,
        ShowMessage
    }

    internal enum TaskCompatibility
    {
        AT = 0,
        V1 = 1,
        V2 = 2,
        V2_1 = 3,
        V2_2 = 4,
        V2_3 = 5
    }

    internal enum TaskSessionStateChangeType
    {
        ConsoleConnect = 1,
        ConsoleDisconnect,
        RemoteConnect,
        RemoteDisconnect,
        SessionLock = 7,
        SessionUnlock
    }

    internal enum TaskRunLevel
    {
        /// <summary>
        /// XmlSerializer writes and reads these as the XmlEnum names, not the C# member names.
        /// </summary>
        [XmlEnum("LeastPrivilege")]
        LUA = 0,
        [XmlEnum("HighestAvailable")]
        Highest = 1
    }

    /// <summary>
    /// This attribute does not change default(TaskLogonType), which is still None (0).
    /// </summary>
    [DefaultValue(TaskLogonType.S4U)]
    internal enum TaskLogonType
    {
        None = 0,
        Password,
        S4U,
        InteractiveToken,
        Group,
        ServiceAccount,
        InteractiveTokenOrPassword
    }

    internal enum TaskProcessTokenSidType
    {
        None = 0,
        Unrestricted,
        Default
    }
}
