/*
 * Maps the monthly day-of-week trigger as a dual COM interface. It repeats the ITrigger members
 * first with new, in the same order, because COM dispatches by slot position. The trigger-specific
 * members follow, and their order is fixed as well. DaysOfWeek, WeeksOfMonth and MonthsOfYear are
 * bit masks held in 16-bit shorts.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    [ComImport, Guid("77D025A3-90FA-43AA-B52E-CDA5499B946A"), InterfaceType(ComInterfaceType.InterfaceIsDual),
    SuppressUnmanagedCodeSecurity]
    internal interface IMonthlyDOWTrigger : ITrigger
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

        short DaysOfWeek { get; [param: In] set; }

        short WeeksOfMonth { get; [param: In] set; }

        short MonthsOfYear { get; [param: In] set; }

        /// <summary>
        /// This flag is kept separately from the WeeksOfMonth mask, and its slot sits between
        /// MonthsOfYear and RandomDelay.
        /// </summary>
        bool RunOnLastWeekOfMonth { get; [param: In] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        string RandomDelay { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
