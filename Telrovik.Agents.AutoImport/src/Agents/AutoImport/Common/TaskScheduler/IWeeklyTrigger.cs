/*
 * Maps the weekly trigger as a dual COM interface. The ITrigger members are redeclared first, in
 * the same order, and the weekly members follow. WeeklyTrigger reads DaysOfWeek and WeeksInterval
 * through this interface to build its text.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    [ComImport, Guid("5038FC98-82FF-436D-8728-A512A57C9DC1"), InterfaceType(ComInterfaceType.InterfaceIsDual),
    SuppressUnmanagedCodeSecurity]
    internal interface IWeeklyTrigger : ITrigger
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
        /// WeeklyTrigger casts this short straight to Trigger.Day, so bit 1 is Sunday and so on up
        /// to bit 64, Saturday.
        /// </summary>
        short DaysOfWeek { get; [param: In] set; }

        /// <summary>
        /// WeeklyTrigger adds the "alle N Wochen" prefix only when this value is above 1.
        /// </summary>
        short WeeksInterval { get; [param: In] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        string RandomDelay { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
