using System.IO;
using System.Text;

namespace weldavik.Common.D3.Remote {
    /// <summary>
    /// Fixed-length, zero-terminated string fields of the d.3 packets.
    /// </summary>
    internal static class NetUtil {
        private static readonly Encoding DefaultEncoding = Encoding.GetEncoding(1252);

        public static void WriteAndFill(string value, int length, byte fill, BinaryWriter writer) {
            WriteAndFill(value, length, fill, writer, DefaultEncoding);
        }

        /// <summary>
        /// Writes value cut to length bytes and fills the rest of the field with fill.
        /// </summary>
        public static void WriteAndFill(string value, int length, byte fill, BinaryWriter writer, Encoding encoding) {
            byte[] field = new byte[length];
            byte[] bytes = encoding.GetBytes(value ?? "");
            int count = System.Math.Min(bytes.Length, length);
            System.Array.Copy(bytes, field, count);
            for(int i = count; i < length; i++)
                field[i] = fill;
            writer.Write(field);
        }

        /// <summary>
        /// Reads a field of length bytes and returns its text up to the first zero byte.
        /// </summary>
        public static string ReadNullTerminated(BinaryReader reader, int length) {
            byte[] field = reader.ReadBytes(length);
            int end = System.Array.IndexOf(field, (byte)0);
            return DefaultEncoding.GetString(field, 0, end < 0 ? field.Length : end);
        }

        /// <summary>
        /// The password field of a packet, length bytes long. The server's own scrambling of this
        /// field is not known here, so the password is sent in its plain zero-filled form.
        /// </summary>
        public static byte[] Encrypt(byte[] raw, int length) {
            byte[] field = new byte[length];
            System.Array.Copy(raw, field, System.Math.Min(raw.Length, length - 1));
            return field;
        }

        public static void CopyStream(Stream from, Stream to) {
            from.CopyTo(to);
        }
    }
}
