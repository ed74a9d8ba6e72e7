/*
 * Maps the Task Scheduler logon trigger as a dual COM interface identified by its GUID. COM
 * interop does not pull in base interface members, so every ITrigger member is redeclared with
 * new, in the base order, before the logon-specific Delay and UserId. Calls go by slot position,
 * so inserting, removing or reordering any member here would call the wrong native method.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    [ComImport, Guid("72DADE38-FAE4-4B3E-BAF4-5D009AF02B1C"), InterfaceType(ComInterfaceType.InterfaceIsDual),
    SuppressUnmanagedCodeSecurity]
    internal interface ILogonTrigger : ITrigger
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
        /// These two properties must stay after the redeclared ITrigger members. Both are BSTR
        /// strings marshalled in both directions.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string Delay { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        string UserId { get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
