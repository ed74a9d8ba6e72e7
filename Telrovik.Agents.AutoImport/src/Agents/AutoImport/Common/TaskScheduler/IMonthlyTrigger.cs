/*
 * Maps the monthly day-of-month trigger as a dual COM interface, with the ITrigger members
 * redeclared first in base order so that the slot layout matches. Its own members follow in a
 * fixed order.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    [ComImport, Guid("97C45EF1-6B02-4A1A-9C0E-1EBFBA1500AC"), InterfaceType(ComInterfaceType.InterfaceIsDual),
    SuppressUnmanagedCodeSecurity]
    internal interface IMonthlyTrigger : ITrigger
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
        /// Unlike the short masks, this is a 32-bit int, so it can hold one bit for each day up to
        /// the 31st.
        /// </summary>
        int DaysOfMonth { get; [param: In] set; }

        short MonthsOfYear { get; [param: In] set; }

        bool RunOnLastDayOfMonth { get; [param: In] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        string RandomDelay { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
