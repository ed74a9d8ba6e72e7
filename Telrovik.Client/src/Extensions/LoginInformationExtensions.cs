using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Client.Extensions
{
    internal static class LoginInformationExtensions
    {
        /// <summary>
        /// Maps each login to the pinned handle of its exposed plain-text password so it can later
        /// be zeroed in place.
        /// </summary>
        private static IDictionary<LoginInformationDto, GCHandle> handles = new Dictionary<LoginInformationDto, GCHandle>();

        /// <summary>
        /// Writes the secure password into a pinned string so the characters cannot be moved and
        /// copied by the GC before ForgetPassword wipes them.
        /// </summary>
        public static void ExposePassword(this LoginInformationDto info)
        {
            if (handles.ContainsKey(info))
            {
                // Re-exposing first wipes and frees the previous pinned copy.
                ForgetPassword(info);
            }

            if (info.SecurePassword == null)
            {
                info.Password = null;
                return;
            }

            // Create a normal CLR string of the same length, filled with zeros
            info.Password = new String('\0', info.SecurePassword.Length);

            // Add the dictionary entry before entering the critical finally block
            handles.Add(info, new GCHandle());

            // The empty try with work in finally keeps the pin allocation from being interrupted
            // by an asynchronous exception, which would leak the handle.
            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
            }
            finally
            {
                // These parts are critical that we don't want to async thread exception get in between.
                handles[info] = GCHandle.Alloc(info.Password, GCHandleType.Pinned);
            }

            IntPtr stringPtr = IntPtr.Zero;

            // The cleanup delegate zeroes and frees the unmanaged BSTR copy even if the copy loop
            // fails.
            RuntimeHelpers.ExecuteCodeWithGuaranteedCleanup(_ =>
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                try
                {
                }
                finally
                {
                    stringPtr = Marshal.SecureStringToBSTR(info.SecurePassword);
                }

                unsafe
                {
                    // Here's the critical part where somebody could catch an async exception
                    var stringSource = (char*)stringPtr.ToPointer();
                    var bytes = (char*)handles[info].AddrOfPinnedObject().ToPointer();
                    for (int i = 0; i < info.SecurePassword.Length; i++)
                    {
                        bytes[i] = stringSource[i];
                    }
                }
            }, (_, __) =>
            {
                if (stringPtr != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(stringPtr);
                }
            }, null);
        }

        public static void ForgetPassword(this LoginInformationDto info)
        {
            if (handles.ContainsKey(info))    // The conditional maybe redundant, but don't count too much on inner implementations.
            {
                if (handles[info].IsAllocated)
                {
                    // Uses the length of the pinned string itself, so a later change of
                    // SecurePassword does not affect how many characters are wiped.
                    var length = ((string)handles[info].Target).Length;
                    unsafe
                    {
                        var bytes = (char*)handles[info].AddrOfPinnedObject().ToPointer();
                        for (int i = 0; i < length; i++)
                        {
                            bytes[i] = '\0';
                        }
                    }

                    handles[info].Free();
                    info.Password = null;

                    handles.Remove(info);
                }
            }
        }
    }
}
