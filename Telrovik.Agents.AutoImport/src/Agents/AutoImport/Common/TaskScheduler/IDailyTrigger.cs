/*
 * Declares the Task Scheduler's daily trigger as a COM dual interface so managed code can drive
 * the native object. Because it derives from ITrigger, the inherited members are redeclared with
 * new in the base order, and DaysInterval and RandomDelay come after them.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    /// <summary>
    /// Trigger for a time of day every n days. The member order must match the native vtable,
    /// including the redeclared inherited members.
    /// </summary>
    [ComImport, Guid("126C5CD8-B288-41D5-8DBF-E491446ADC5C"), InterfaceType(ComInterfaceType.InterfaceIsDual),
    SuppressUnmanagedCodeSecurity]
    internal interface IDailyTrigger : ITrigger
    {
        new TaskTriggerType Type { get; }

        [return: MarshalAs(UnmanagedType.BStr)]
        new string Id { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [return: MarshalAs(UnmanagedType.Interface)]
        new IRepetitionPattern Repetition { get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        new string ExecutionTimeLimit { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        new string StartBoundary { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        new string EndBoundary { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        new bool Enabled { get; [param: In] set; }

        /// <summary>
        /// The number of days between runs, passed as a 16-bit value.
        /// </summary>
        short DaysInterval { get; [param: In] set; }

        /// <summary>
        /// Passed to and from the native side as a BSTR, like the other time strings of the
        /// trigger.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string RandomDelay { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
