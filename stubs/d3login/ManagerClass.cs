/*
 * Declares a COM-imported class whose members have no managed bodies: each method and property
 * getter is an extern InternalCall, so the runtime forwards every call to the COM object
 * registered under the class GUID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace d3login {
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FAppObject | TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FPreDeclId)]
    [Guid("A68A566A-1288-11D3-8D52-080009FD5C55")]
    [ComVisible(true)]
    public class ManagerClass : IManager, Manager {
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetDocumentItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object title, out int fieldnumber, [MarshalAs(UnmanagedType.Struct)] out object DocTypeShort, [MarshalAs(UnmanagedType.Struct)] out object doctypelong, [MarshalAs(UnmanagedType.Struct)] out object doctypetype, [MarshalAs(UnmanagedType.Struct)] out object doctypejukebox, out byte data_type, out bool predefined, out bool ReadOnly);

        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetDocumentCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int GetUserCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern bool GetUserItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object username);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern int GetGroupCount();

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetGroupItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object groupname);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetMemberCount();

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetMemberItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object groupname);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern int GetIndexFieldCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern bool GetIndexFieldItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object FieldLabel, [MarshalAs(UnmanagedType.Struct)] out object FieldName, out int Length, [MarshalAs(UnmanagedType.Struct)] out object Content, out bool OptionsOnly, out bool ReadOnly, out bool Invisible, [MarshalAs(UnmanagedType.Struct)] out object DocTypeShort, [MarshalAs(UnmanagedType.Struct)] out object ValueId);

        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StopNotifier();

        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_options([In] int No);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern int get_repositoryID([In] int Index);

        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_DocTypeFlags([In] int Index);

        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_DocAttrFlags([In] int Index);

        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_Length([In] int Index);

        [DispId(34)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowBroadcast();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(37)]
        public virtual extern void ShowLoginDlg();

        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Login([In][MarshalAs(UnmanagedType.BStr)] string ArchivName, [In][MarshalAs(UnmanagedType.BStr)] string Host, [In] int port, [In][MarshalAs(UnmanagedType.BStr)] string ServerId, [In][MarshalAs(UnmanagedType.BStr)] string user, [In][MarshalAs(UnmanagedType.BStr)] string Pass, [In][MarshalAs(UnmanagedType.BStr)] string language);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(42)]
        public virtual extern void RestoreLogin();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(47)]
        public virtual extern int GetVerifierCount();

        [DispId(48)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetVerifierItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object groupname);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(49)]
        public virtual extern bool get_Mustfield([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(50)]
        public virtual extern void Logout();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(52)]
        public virtual extern bool GetDocumentItemW([MarshalAs(UnmanagedType.BStr)] out string title, [MarshalAs(UnmanagedType.BStr)] out string fieldnumber, [MarshalAs(UnmanagedType.BStr)] out string DocTypeShort, [MarshalAs(UnmanagedType.BStr)] out string doctypelong, [MarshalAs(UnmanagedType.BStr)] out string doctypetype, [MarshalAs(UnmanagedType.BStr)] out string doctypejukebox, [MarshalAs(UnmanagedType.BStr)] out string data_type, [MarshalAs(UnmanagedType.BStr)] out string predefined, [MarshalAs(UnmanagedType.BStr)] out string ReadOnly, [MarshalAs(UnmanagedType.BStr)] out string Mustfield, [MarshalAs(UnmanagedType.BStr)] out string Len, [MarshalAs(UnmanagedType.BStr)] out string RepID, [MarshalAs(UnmanagedType.BStr)] out string DocTypeFlags, [MarshalAs(UnmanagedType.BStr)] out string DocAttrFlags);

        [DispId(53)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetUserItemW([MarshalAs(UnmanagedType.BStr)] out string username);

        [DispId(54)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetGroupItemW([MarshalAs(UnmanagedType.BStr)] out string groupname);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(55)]
        public virtual extern bool GetMemberItemW([MarshalAs(UnmanagedType.BStr)] out string groupname);

        [DispId(57)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetVerifierItemW([MarshalAs(UnmanagedType.BStr)] out string groupname);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(204)]
        public virtual extern bool CheckInOut([In] bool CheckIn, [In][MarshalAs(UnmanagedType.BStr)] string MsgStr, [In][MarshalAs(UnmanagedType.BStr)] string forwarduser);

        [DispId(206)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetUserItemExW([MarshalAs(UnmanagedType.BStr)] out string username, [MarshalAs(UnmanagedType.BStr)] out string realname, [MarshalAs(UnmanagedType.BStr)] out string plant, [MarshalAs(UnmanagedType.BStr)] out string department, [MarshalAs(UnmanagedType.BStr)] out string email, [MarshalAs(UnmanagedType.BStr)] out string phone, [MarshalAs(UnmanagedType.BStr)] out string checkout_text, [MarshalAs(UnmanagedType.BStr)] out string superior, [MarshalAs(UnmanagedType.BStr)] out string substitution);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(207)]
        public virtual extern bool GetUserOptW([MarshalAs(UnmanagedType.BStr)] out string username, [MarshalAs(UnmanagedType.BStr)] out string opt1, [MarshalAs(UnmanagedType.BStr)] out string opt2, [MarshalAs(UnmanagedType.BStr)] out string opt3, [MarshalAs(UnmanagedType.BStr)] out string opt4, [MarshalAs(UnmanagedType.BStr)] out string opt5, [MarshalAs(UnmanagedType.BStr)] out string opt6, [MarshalAs(UnmanagedType.BStr)] out string opt7, [MarshalAs(UnmanagedType.BStr)] out string opt8, [MarshalAs(UnmanagedType.BStr)] out string opt9, [MarshalAs(UnmanagedType.BStr)] out string opt10);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(208)]
        public virtual extern int GetSubUserCount();

        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetSubUserItemW([MarshalAs(UnmanagedType.BStr)] out string username, [MarshalAs(UnmanagedType.BStr)] out string profile, [MarshalAs(UnmanagedType.BStr)] out string amount, [MarshalAs(UnmanagedType.BStr)] out string alt_user, [MarshalAs(UnmanagedType.BStr)] out string flags, [MarshalAs(UnmanagedType.BStr)] out string postbox_access);

        // Stand-in members of the Manager coclass interface (see Manager.cs).
        public virtual extern string hostname { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern int port { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string user { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string Server { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string language { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern string this[string key] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
