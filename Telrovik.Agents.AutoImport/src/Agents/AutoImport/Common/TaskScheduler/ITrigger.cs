/*
 * Base COM interface shared by every Task Scheduler trigger. Its member order defines the slot
 * layout that each derived trigger interface copies with new members. Time values and limits
 * travel as BSTR strings. A nested interface exposes the repetition settings.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    [ComImport, Guid("09941815-EA89-4B5B-89E0-2A773801FAC3"), InterfaceType(ComInterfaceType.InterfaceIsDual),
    SuppressUnmanagedCodeSecurity]
    internal interface ITrigger
    {
        /// <summary>
        /// Trigger.Factory reads this value to choose which derived interface and wrapper class to
        /// use.
        /// </summary>
        TaskTriggerType Type { get; }

        [return: MarshalAs(UnmanagedType.BStr)]
        string Id { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [return: MarshalAs(UnmanagedType.Interface)]
        IRepetitionPattern Repetition { get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        /// <summary>
        /// This is a string, not a TimeSpan, because COM passes it as a BSTR and any conversion is
        /// left to the caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string ExecutionTimeLimit { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Trigger parses this string and EndBoundary with DateTime.Parse.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string StartBoundary { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        string EndBoundary { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        bool Enabled { get; [param: In] set; }


        /// <summary>
        /// Repetition pattern returned by ITrigger.Repetition. Its three members keep a fixed slot
        /// order like the trigger interfaces.
        /// </summary>
        [ComImport, Guid("7FB9ACF1-26BE-400E-85B5-294B9C75DFD6"), InterfaceType(ComInterfaceType.InterfaceIsDual),
        SuppressUnmanagedCodeSecurity]
        public interface IRepetitionPattern
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            string Interval { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

            [return: MarshalAs(UnmanagedType.BStr)]
            string Duration { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

            bool StopAtDurationEnd { get; [param: In] set; }
        }
    }
}
