/*
 * Lays out the fixed 203-byte header that starts every request and reply. It holds version and
 * command bytes, the total packet size and parameter block size as 8 hex digits, NUL-padded text
 * fields for address, key, archive, user, password, language, version, function and return code,
 * and a one-character compress flag. Write produces it for Send and Read parses it in Receive,
 * both using the same widths in the same order.
 */
using System.IO;
using System.Text;

namespace weldavik.Common.D3.Remote {
    public class D3FCPacket {
        public byte ProtocolVersion;
        public byte Command;
        public int Size;
        public string IP;
        public string Key;
        public string Archive;
        public string User;
        public string Password;
        public string Language;
        public string Version;
        public string Function;
        public string Return;
        public bool Compress;
        public int ParamSize;

        /// <summary>
        /// Read consumes 1+1+9+21+61+3+21+21+4+9+33+9+1+9 = 203 bytes, which is why GetTableStream
        /// subtracts this value from Size.
        /// </summary>
        public const int StaticPacketSize = 203;

        public const byte ProtocolVersion1 = 0x01;
        public const byte CommandD3FC = 0x16;

        public void Write(BinaryWriter bw) {
            bw.Write(ProtocolVersion);
            bw.Write(Command);
            // Size is written as 8 uppercase hex digits followed by a NUL, so 353 becomes
            // 00000161; Read takes the same 9 bytes.
            bw.Write(Encoding.ASCII.GetBytes(Size.ToString("X8")));
            bw.Write((byte)0);
            NetUtil.WriteAndFill(IP, 21, 0, bw);
            NetUtil.WriteAndFill(Key, 61, 0, bw);
            NetUtil.WriteAndFill(Archive, 3, 0, bw);
            NetUtil.WriteAndFill(User, 21, 0, bw);

            // The password is converted to code page 1252 bytes and passed to NetUtil.Encrypt with
            // width 21, which is the slot Read reserves for it.
            byte[] rawPassword = Encoding.GetEncoding(1252).GetBytes(Password);

            bw.Write(NetUtil.Encrypt(rawPassword, 21));
            NetUtil.WriteAndFill(Language, 4, 0, bw);
            NetUtil.WriteAndFill(Version, 9, 0, bw);
            NetUtil.WriteAndFill(Function, 33, 0, bw);
            NetUtil.WriteAndFill(Return, 9, 0, bw);
            // The char is written with the writer's encoding; Send uses ASCII, so the flag takes
            // one byte.
            bw.Write(Compress ? 'X' : ' ');
            bw.Write(Encoding.ASCII.GetBytes(ParamSize.ToString("X8")));
            bw.Write((byte)0);
        }

        public void Read(BinaryReader reader) {
            ProtocolVersion = reader.ReadByte();
            Command = reader.ReadByte();
            Size = System.Convert.ToInt32(NetUtil.ReadNullTerminated(reader, 9), 16);
            IP = NetUtil.ReadNullTerminated(reader, 21);
            Key = NetUtil.ReadNullTerminated(reader, 61);
            Archive = NetUtil.ReadNullTerminated(reader, 3);
            User = NetUtil.ReadNullTerminated(reader, 21);
            // The password slot is read back as plain text, not decrypted.
            Password = NetUtil.ReadNullTerminated(reader, 21);
            Language = NetUtil.ReadNullTerminated(reader, 4);
            Version = NetUtil.ReadNullTerminated(reader, 9);
            Function = NetUtil.ReadNullTerminated(reader, 33);
            Return = NetUtil.ReadNullTerminated(reader, 9);
            // Only an X means compressed table data.
            Compress = reader.ReadChar() == 'X';
            ParamSize = System.Convert.ToInt32(NetUtil.ReadNullTerminated(reader, 9), 16);
        }
    }
}
