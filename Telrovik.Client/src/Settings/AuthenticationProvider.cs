using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Telrovik.Client.Properties;

namespace Telrovik.Client.Settings
{
    /// <summary>
    /// Provides settings concerning authentication
    /// </summary>
    internal sealed class AuthenticationProvider
    {
        #region Singleton initialization

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so concurrent first calls to Instance
        /// still share one provider.
        /// </summary>
        private static readonly Lazy<AuthenticationProvider> lazy = new Lazy<AuthenticationProvider>(() =>
        {
            return new AuthenticationProvider();
        });

        public static AuthenticationProvider Instance { get { return lazy.Value; } }

        private AuthenticationProvider()
        {
        }
        #endregion

        private AuthenticationData data;

        /// <summary>
        /// Gets or sets the authentication data.
        /// </summary>
        public AuthenticationData Data
        {
            get
            {
                // Loaded from the user settings on first read; assigning null makes the next read
                // load them again.
                if (data is null)
                {
                    data = GetSavedData();
                }
                return data;
            }
            set
            {
                data = value;
            }
        }

        /// <summary>
        /// Retrieves saved authentication data.
        /// </summary>
        private AuthenticationData GetSavedData()
        {
            return new AuthenticationData()
            {
                URL = Properties.Settings.Default.URL,
                Mode = (AuthenticationMode)Properties.Settings.Default.AuthenticationMode,
                User = Properties.Settings.Default.User,
                Password = GetPassword()
            };
        }

        /// <summary>
        /// Saves the given data.
        /// </summary>
        public void SaveData(bool savePassword = false)
        {
            // URL and mode are always written, whatever the mode.
            Properties.Settings.Default.URL = Data.URL;
            Properties.Settings.Default.AuthenticationMode = (int)Data.Mode;
            // Anonymous mode keeps no credentials, so user, ciphertext and entropy are all
            // cleared.
            if (Data.Mode == AuthenticationMode.Anonymous)
            {
                Properties.Settings.Default.User = null;
                Properties.Settings.Default.Password = null;
                Properties.Settings.Default.Entropy = null;
            }
            else
            {
                Properties.Settings.Default.User = Data.User;
                if (savePassword)
                {
                    WritePassword(Data.Password);
                }
                else
                {
                    // Both values are cleared together so PasswordIsSaved turns false.
                    Properties.Settings.Default.Password = null;
                    Properties.Settings.Default.Entropy = null;
                }
            }

            // Nothing above is persisted until Save runs.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Gets password from store.
        /// </summary>
        /// <returns></returns>
        private SecureString GetPassword()
        {
            // This must run before the PasswordIsSaved check: a password without entropy makes
            // PasswordIsSaved false, so this value would otherwise never be read.
            if (TryGetPlaintextPassword(out SecureString plaintextPwd))
            {
                return plaintextPwd;
            }

            if (!PasswordIsSaved)
            {
                return null;
            }

            // Retrieve entropy from user settings. It is stored in the form of a base64 string.
            byte[] entropy = Convert.FromBase64String(Properties.Settings.Default.Entropy);

            // Retrieve ciphertext from user settings. It is stored in the form of a base64 string.
            byte[] ciphertext = Convert.FromBase64String(Properties.Settings.Default.Password);

            // Create a secure string out of the entered password.
            SecureString password = new SecureString();
            // Declared outside the delegates so the cleanup delegate can free them.
            GCHandle byteHandle = new GCHandle();
            GCHandle charHandle = new GCHandle();

            // The cleanup delegate runs even when the first delegate throws, e.g. when Unprotect
            // fails for another Windows user.
            RuntimeHelpers.ExecuteCodeWithGuaranteedCleanup(
                (a) =>
                {
                    RuntimeHelpers.PrepareConstrainedRegions();
                    // Decrypts only for the same Windows user and the same entropy that
                    // WritePassword stored.
                    byte[] bytes = ProtectedData.Unprotect(ciphertext, entropy, DataProtectionScope.CurrentUser);
                    // Pinned so the garbage collector cannot move the plaintext and leave copies
                    // before it is zeroed.
                    byteHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    // UTF-16 matches the bytes from SecureStringToGlobalAllocUnicode in
                    // GetCiphertext.
                    char[] chars = Encoding.Unicode.GetChars(bytes);
                    charHandle = GCHandle.Alloc(chars, GCHandleType.Pinned);
                    foreach (char ch in chars)
                    {
                        password.AppendChar(ch);
                    }

                    unsafe
                    {
                        byte* clearBytes = (byte*)byteHandle.AddrOfPinnedObject();
                        // UTF-16 uses two bytes per char, so an 8-char password clears 16 bytes.
                        for (int i = 0; i < password.Length * 2; i++) { clearBytes[i] = 0; }

                        char* clearChars = (char*)charHandle.AddrOfPinnedObject();
                        for (int i = 0; i < password.Length; i++) { clearChars[i] = '\0'; }
                    }
                },
                (a, b) =>
                {
                    // Make sure we always free the handles
                    byteHandle.Free();
                    charHandle.Free();
                },
                null);

            return password;
        }

        /// <summary>
        /// Writes given password to the application's user settings.
        /// </summary>
        /// <param name="password"></param>
        internal static void WritePassword(SecureString password)
        {
            // Never edit the password directly after this call
            password.MakeReadOnly();

            // Generate entropy.
            byte[] entropy = new byte[20];
            // The entropy is random, so identical passwords still produce different ciphertexts.
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(entropy);
            }

            // Encrypt plaintext password. Note that we encrypt the ciphertext and entropy by using the same encoding as when we 
            // retrieve them.
            byte[] ciphertext = GetCiphertext(password, entropy);

            // Store entropy as base64 string
            Properties.Settings.Default.Entropy = Convert.ToBase64String(entropy);

            // Store ciphertext as base64 string
            Properties.Settings.Default.Password = Convert.ToBase64String(ciphertext);
        }

        /// <summary>
        /// Encrypts the UTF-16 bytes of the password with DPAPI for the current Windows user.
        /// </summary>
        private static byte[] GetCiphertext(SecureString password, byte[] entropy)
        {
            byte[] ciphertext = null;
            IntPtr unmanagedBytes = IntPtr.Zero;
            GCHandle handle = new GCHandle();

            RuntimeHelpers.ExecuteCodeWithGuaranteedCleanup(
                (a) =>
                {
                    RuntimeHelpers.PrepareConstrainedRegions();
                    // Two bytes per UTF-16 char, e.g. 8 chars give 16 bytes.
                    int length = password.Length * 2;
                    byte[] bytes = new byte[length];
                    // The work inside a finally block cannot be cut off by a thread abort, so both
                    // assignments finish before cleanup can see them.
                    try { }
                    finally
                    {
                        // Unmanaged copy of the plaintext; the cleanup delegate zeroes it and then
                        // frees it.
                        unmanagedBytes = Marshal.SecureStringToGlobalAllocUnicode(password);
                        handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                    }

                    unsafe
                    {
                        byte* ptr = (byte*)unmanagedBytes.ToPointer();
                        for (int i = 0; i < length; i++)
                        {
                            bytes[i] = ptr[i];
                        }

                        ciphertext = ProtectedData.Protect(bytes, entropy, DataProtectionScope.CurrentUser);

                        // The managed plaintext copy is zeroed as soon as it has been encrypted.
                        byte* clearBytes = (byte*)handle.AddrOfPinnedObject();
                        for (int i = 0; i < length; i++)
                        {
                            clearBytes[i] = 0;
                        }
                    }
                },
                (a, b) =>
                {
                    // Make sure we always release resources
                    Marshal.ZeroFreeGlobalAllocUnicode(unmanagedBytes);
                    handle.Free();
                },
                null);

            return ciphertext;
        }

        /// <summary>
        /// Gets a value indicating whether the password is saved.
        /// </summary>
        public bool PasswordIsSaved
        {
            get
            {
                // Both values are required; either one alone cannot be decrypted.
                return !(string.IsNullOrEmpty(Properties.Settings.Default.Password) || string.IsNullOrEmpty(Properties.Settings.Default.Entropy));
            }
        }

        /// <summary>
        /// Checks if we have a plaintext password saved in the the settings (could be the case in older version). In that case, returns true and
        /// value is filled with the secure version of the given password.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool TryGetPlaintextPassword(out SecureString value)
        {
            // A password without entropy is read as plaintext and wrapped directly.
            if (string.IsNullOrWhiteSpace(Properties.Settings.Default.Entropy) && !string.IsNullOrWhiteSpace(Properties.Settings.Default.Password))
            {
                value = new SecureString();
                string plainString = Properties.Settings.Default.Password;
                for (int i = 0; i < plainString.Length; i++)
                {
                    char c = plainString[i];
                    value.AppendChar(c);
                }

                value.MakeReadOnly();
                return true;
            }

            value = null;
            return false;
        }
    }
}
