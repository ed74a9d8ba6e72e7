/*
 * Hashes a password held in a SecureString with SHA-256 while keeping each plain-text copy
 * short-lived: the unmanaged buffer, the char array and the UTF-8 bytes are each wiped once no
 * longer needed.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Telrovik.Utils
{
    public static class CryptoUtils
    {
        /// <summary>
        /// SHA-256 hash of the UTF-8 bytes of the password; the plain text is cleared from memory afterwards.
        /// </summary>
        public static byte[] GenerateHash(SecureString password)
        {
            // The finally block zeroes and frees this unmanaged UTF-16 copy even when conversion
            // or hashing throws.
            var ptr = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                var chars = new char[password.Length];
                Marshal.Copy(ptr, chars, 0, chars.Length);
                var bytes = Encoding.UTF8.GetBytes(chars);
                Array.Clear(chars, 0, chars.Length);
                using (var sha = SHA256.Create())
                {
                    var hash = sha.ComputeHash(bytes);
                    Array.Clear(bytes, 0, bytes.Length);
                    return hash;
                }
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
