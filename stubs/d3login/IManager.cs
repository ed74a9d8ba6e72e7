using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace d3login
{
	/// <summary>
	/// Early-bound COM import; TypeLibType 4160 marks it dual and dispatchable, so the DispId
	/// values must match the server's type library exactly or calls reach the wrong member.
	/// </summary>
	[ComImport]
	[Guid("A68A5668-1288-11D3-8D52-080009FD5C55")]
	[TypeLibType(4160)]
	[ComVisible(true)]
	public interface IManager
	{
		/// <summary>
		/// Indexed form returning VARIANTs; item should lie below GetDocumentCount, and the bool
		/// result reports whether an entry was returned.
		/// </summary>
		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetDocumentItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object title, out int fieldnumber, [MarshalAs(UnmanagedType.Struct)] out object DocTypeShort, [MarshalAs(UnmanagedType.Struct)] out object doctypelong, [MarshalAs(UnmanagedType.Struct)] out object doctypetype, [MarshalAs(UnmanagedType.Struct)] out object doctypejukebox, out byte data_type, out bool predefined, out bool ReadOnly);
		
		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetDocumentCount();
		
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetUserCount();
		
		/// <summary>
		/// Callers bound item by GetUserCount; the same count-then-item pattern applies to groups,
		/// members, index fields and verifiers.
		/// </summary>
		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetUserItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object username);
		
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetGroupCount();
		
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetGroupItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object groupname);
		
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetMemberCount();
		
		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetMemberItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object groupname);
		
		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetIndexFieldCount();
		
		/// <summary>
		/// Content and ValueId come back as VARIANTs, so callers must check their runtime type
		/// before casting.
		/// </summary>
		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetIndexFieldItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object FieldLabel, [MarshalAs(UnmanagedType.Struct)] out object FieldName, out int Length, [MarshalAs(UnmanagedType.Struct)] out object Content, out bool OptionsOnly, out bool ReadOnly, out bool Invisible, [MarshalAs(UnmanagedType.Struct)] out object DocTypeShort, [MarshalAs(UnmanagedType.Struct)] out object ValueId);
		
		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void StopNotifier();
		
		/// <summary>
		/// SpecialName with the get_ prefix maps these to indexed COM property getters rather than
		/// ordinary methods; renaming them breaks the property binding.
		/// </summary>
		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_options([In] int No);
		
		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_repositoryID([In] int Index);
		
		[DispId(31)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_DocTypeFlags([In] int Index);
		
		[DispId(33)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_DocAttrFlags([In] int Index);
		
		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_Length([In] int Index);
		
		[DispId(34)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ShowBroadcast();
		
		[DispId(37)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ShowLoginDlg();

		/// <summary>
		/// Returns false rather than throwing on a refused login; every BStr argument crosses the
		/// boundary as a COM string copy.
		/// </summary>
		[DispId(41)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool Login([In, MarshalAs(UnmanagedType.BStr)] string ArchivName, [In, MarshalAs(UnmanagedType.BStr)] string Host, [In] int port, [In, MarshalAs(UnmanagedType.BStr)] string ServerId, [In, MarshalAs(UnmanagedType.BStr)] string user, [In, MarshalAs(UnmanagedType.BStr)] string Pass, [In, MarshalAs(UnmanagedType.BStr)] string language);
		
		/// <summary>
		/// Takes no credentials, so it depends on state the server already holds.
		/// </summary>
		[DispId(42)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RestoreLogin();
		
		[DispId(47)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetVerifierCount();
		
		[DispId(48)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetVerifierItem([In] int item, [MarshalAs(UnmanagedType.Struct)] out object groupname);
		
		[DispId(49)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_Mustfield([In] int Index);
		
		[DispId(50)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Logout();

		
		/// <summary>
		/// The W methods take no index and return every field as a string, so numbers and flags
		/// must be parsed by the caller; their iteration position is kept by the server, not passed
		/// in.
		/// </summary>
		[DispId(52)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetDocumentItemW([MarshalAs(UnmanagedType.BStr)] out string title, [MarshalAs(UnmanagedType.BStr)] out string fieldnumber, [MarshalAs(UnmanagedType.BStr)] out string DocTypeShort, [MarshalAs(UnmanagedType.BStr)] out string doctypelong, [MarshalAs(UnmanagedType.BStr)] out string doctypetype, [MarshalAs(UnmanagedType.BStr)] out string doctypejukebox, [MarshalAs(UnmanagedType.BStr)] out string data_type, [MarshalAs(UnmanagedType.BStr)] out string predefined, [MarshalAs(UnmanagedType.BStr)] out string ReadOnly, [MarshalAs(UnmanagedType.BStr)] out string Mustfield, [MarshalAs(UnmanagedType.BStr)] out string Len, [MarshalAs(UnmanagedType.BStr)] out string RepID, [MarshalAs(UnmanagedType.BStr)] out string DocTypeFlags, [MarshalAs(UnmanagedType.BStr)] out string DocAttrFlags);
		
		[DispId(53)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetUserItemW([MarshalAs(UnmanagedType.BStr)] out string username);
		
		[DispId(54)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetGroupItemW([MarshalAs(UnmanagedType.BStr)] out string groupname);
		
		[DispId(55)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetMemberItemW([MarshalAs(UnmanagedType.BStr)] out string groupname);
		
		[DispId(57)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetVerifierItemW([MarshalAs(UnmanagedType.BStr)] out string groupname);
		
		
		/// <summary>
		/// CheckIn true checks the user in, false checks out; MsgStr and forwarduser accompany the
		/// change.
		/// </summary>
		[DispId(204)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool CheckInOut([In] bool CheckIn, [In, MarshalAs(UnmanagedType.BStr)] string MsgStr, [In, MarshalAs(UnmanagedType.BStr)] string forwarduser);
		
		/// <summary>
		/// Extended user record; each call returns one user's fields in the order the server
		/// supplies them.
		/// </summary>
		[DispId(206)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetUserItemExW([MarshalAs(UnmanagedType.BStr)] out string username, [MarshalAs(UnmanagedType.BStr)] out string realname, [MarshalAs(UnmanagedType.BStr)] out string plant, [MarshalAs(UnmanagedType.BStr)] out string department, [MarshalAs(UnmanagedType.BStr)] out string email, [MarshalAs(UnmanagedType.BStr)] out string phone, [MarshalAs(UnmanagedType.BStr)] out string checkout_text, [MarshalAs(UnmanagedType.BStr)] out string superior, [MarshalAs(UnmanagedType.BStr)] out string substitution);
		
		[DispId(207)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetUserOptW([MarshalAs(UnmanagedType.BStr)] out string username, [MarshalAs(UnmanagedType.BStr)] out string opt1, [MarshalAs(UnmanagedType.BStr)] out string opt2, [MarshalAs(UnmanagedType.BStr)] out string opt3, [MarshalAs(UnmanagedType.BStr)] out string opt4, [MarshalAs(UnmanagedType.BStr)] out string opt5, [MarshalAs(UnmanagedType.BStr)] out string opt6, [MarshalAs(UnmanagedType.BStr)] out string opt7, [MarshalAs(UnmanagedType.BStr)] out string opt8, [MarshalAs(UnmanagedType.BStr)] out string opt9, [MarshalAs(UnmanagedType.BStr)] out string opt10);
		
		[DispId(208)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetSubUserCount();
		
		/// <summary>
		/// Bound by GetSubUserCount; amount and flags arrive as strings, not numbers.
		/// </summary>
		[DispId(209)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool GetSubUserItemW([MarshalAs(UnmanagedType.BStr)] out string username, [MarshalAs(UnmanagedType.BStr)] out string profile, [MarshalAs(UnmanagedType.BStr)] out string amount, [MarshalAs(UnmanagedType.BStr)] out string alt_user, [MarshalAs(UnmanagedType.BStr)] out string flags, [MarshalAs(UnmanagedType.BStr)] out string postbox_access);
	}
}
