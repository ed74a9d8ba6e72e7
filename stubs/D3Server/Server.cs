// Stand-in for the d.3 server: the packet protocol of weldavik.Common.D3.Remote's ApiConnector over TCP. A call is a
// D3FCPacket header, the zlib-compressed import and export parameters and the table part (zlib-
// compressed when the header says so); the reply has the same form, with the return code in the
// header, the export parameters asked for and a result table. A download (ApiConnector.Download)
// is a RetFile packet, answered with the file's length and the file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ionic.Zlib;
using weldavik.Common.D3.Remote;

namespace D3Server
{
    public class Server : IDisposable
    {
        private const int ParameterNameLength = 33;
        private const int ParameterValueLength = 256;
        private const byte RetFileCommand = 50;
        private const int RetFilePacketSize = 324;
        private static readonly Encoding Windows1252 = Encoding.GetEncoding(1252);

        private readonly TcpListener listener;
        private readonly DocumentFolder documents;
        private readonly string user;
        private readonly string password;

        public Server(string folder, int port, string user, string password)
        {
            documents = new DocumentFolder(folder, user);
            this.user = user;
            this.password = password;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public IPEndPoint EndPoint => (IPEndPoint)listener.LocalEndpoint;

        public void Dispose() => listener.Stop();

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                    return; // stopped
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// A connection carries one call after the other until the client closes it.
        /// </summary>
        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    byte[] header;
                    while ((header = Read(stream, D3FCPacket.StaticPacketSize)) != null)
                    {
                        byte[] reply;
                        if (header[1] == RetFileCommand)
                            reply = SendFile(header, Read(stream, RetFilePacketSize - header.Length) ?? new byte[0]);
                        else if (header[1] == D3FCPacket.CommandD3FC)
                        {
                            var request = new D3FCPacket();
                            request.Read(new BinaryReader(new MemoryStream(header), Encoding.ASCII));
                            reply = Answer(request, Read(stream, request.Size - D3FCPacket.StaticPacketSize) ?? new byte[0]);
                        }
                        else
                            break;
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                    // the client went away
                }
                catch (Exception e)
                {
                    // a call it can't read ends its connection, not the server
                    Console.Error.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Reads count bytes; null when the connection ends before the first.
        /// </summary>
        private static byte[] Read(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    if (read == 0)
                        return null;
                    throw new IOException("Verbindung während eines Pakets beendet.");
                }
            }
            return buffer;
        }

        private byte[] Answer(D3FCPacket request, byte[] body)
        {
            var parameters = new byte[request.ParamSize];
            Array.Copy(body, parameters, parameters.Length);
            var content = new byte[body.Length - parameters.Length];
            Array.Copy(body, parameters.Length, content, 0, content.Length);

            var call = ReadParameters(ZlibStream.UncompressBuffer(parameters));
            call.Content = request.Compress ? ZlibStream.UncompressBuffer(content) : content;

            int returnCode;
            if (request.User != user || request.Password != password)
                returnCode = 2; // the login data are wrong
            else
            {
                lock (documents)
                    returnCode = documents.Execute(request.Function, call);
            }

            var replyParameters = ZlibStream.CompressBuffer(WriteParameters(call));
            var table = new byte[0];
            if (call.Table != null && returnCode == 0)
            {
                var tableStream = new MemoryStream();
                call.Table.Save(tableStream, call.Encoding);
                table = ZlibStream.CompressBuffer(tableStream.ToArray());
            }

            var reply = new D3FCPacket
            {
                ProtocolVersion = D3FCPacket.ProtocolVersion1,
                Command = D3FCPacket.CommandD3FC,
                Size = D3FCPacket.StaticPacketSize + replyParameters.Length + table.Length,
                IP = "",
                Key = "",
                Archive = request.Archive,
                User = request.User,
                Password = "",
                Language = request.Language,
                Version = request.Version,
                Function = request.Function,
                Return = returnCode.ToString(CultureInfo.InvariantCulture),
                Compress = table.Length != 0,
                ParamSize = replyParameters.Length,
            };
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream, Encoding.ASCII);
            reply.Write(writer);
            writer.Write(replyParameters);
            writer.Write(table);
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// A RetFile packet: command 50, then user (19 bytes), force_juke (1), key (8), archive (2), the
        /// status as logical directory (20), file name (200), crypt (55), start (8), length (8) and compress
        /// (1). The reply: version, command, the file's length in eight hex digits, the file; length 0 when
        /// the user is another or the folder has no such file with that key.
        /// </summary>
        private byte[] SendFile(byte[] header, byte[] rest)
        {
            var packet = new byte[RetFilePacketSize];
            header.CopyTo(packet, 0);
            rest.CopyTo(packet, header.Length);
            string Field(int offset, int length)
            {
                var field = new byte[length];
                Array.Copy(packet, offset, field, 0, length);
                return Text(field, Windows1252);
            }

            byte[] file = null;
            if (Field(2, 19) == user)
            {
                lock (documents)
                    file = documents.ReadFile(Field(52, 200), Field(32, 20), Field(22, 8));
            }
            file = file ?? new byte[0];
            var reply = new byte[10 + file.Length];
            reply[0] = D3FCPacket.ProtocolVersion1;
            reply[1] = RetFileCommand;
            Encoding.ASCII.GetBytes(file.Length.ToString("X8")).CopyTo(reply, 2);
            file.CopyTo(reply, 10);
            return reply;
        }

        /// <summary>
        /// Import parameters (name and value) and then the names of the export parameters, each list
        /// led by its count in two bytes (high byte first), each entry a zero-filled name of 33 bytes
        /// and value of 256. The values are UTF-8 when the import parameter utf8 is 1, else code page 1252.
        /// </summary>
        private static Call ReadParameters(byte[] data)
        {
            var position = 0;
            var import = ReadEntries(data, ref position);
            var export = ReadEntries(data, ref position);

            var call = new Call();
            call.Encoding = import.Exists(e => e.Key == "utf8" && Text(e.Value, Windows1252) == "1") ? Encoding.UTF8 : Windows1252;
            foreach (var entry in import)
                call.ImportParameters[entry.Key] = Text(entry.Value, call.Encoding);
            foreach (var entry in export)
                call.ExportParameters[entry.Key] = null;
            return call;
        }

        private static List<KeyValuePair<string, byte[]>> ReadEntries(byte[] data, ref int position)
        {
            var count = (data[position] << 8) + data[position + 1];
            position += 2;
            var entries = new List<KeyValuePair<string, byte[]>>();
            for (var i = 0; i < count; i++)
            {
                var name = new byte[ParameterNameLength];
                var value = new byte[ParameterValueLength];
                Array.Copy(data, position, name, 0, name.Length);
                Array.Copy(data, position + name.Length, value, 0, value.Length);
                entries.Add(new KeyValuePair<string, byte[]>(Text(name, Windows1252), value));
                position += name.Length + value.Length;
            }
            return entries;
        }

        private static string Text(byte[] field, Encoding encoding)
        {
            var end = Array.IndexOf(field, (byte)0);
            return encoding.GetString(field, 0, end < 0 ? field.Length : end);
        }

        /// <summary>
        /// The reply carries no import parameters (weldavik.Common.D3.Remote reads them char by char, which a multi-byte
        /// UTF-8 value would shift) and the export parameters asked for, with their values.
        /// </summary>
        private static byte[] WriteParameters(Call call)
        {
            var stream = new MemoryStream();
            stream.WriteByte(0);
            stream.WriteByte(0);
            stream.WriteByte((byte)(call.ExportParameters.Count >> 8));
            stream.WriteByte((byte)call.ExportParameters.Count);
            foreach (var parameter in call.ExportParameters)
            {
                WriteField(stream, parameter.Key, ParameterNameLength, Windows1252);
                WriteField(stream, parameter.Value, ParameterValueLength, call.Encoding);
            }
            return stream.ToArray();
        }

        private static void WriteField(Stream stream, string value, int length, Encoding encoding)
        {
            var field = new byte[length];
            var bytes = encoding.GetBytes(value ?? "");
            Array.Copy(bytes, field, Math.Min(bytes.Length, length));
            stream.Write(field, 0, field.Length);
        }
    }

    /// <summary>
    /// One API call: its import parameters, the file of its table part, the export parameters asked
    /// for (the function fills their values) and the result table.
    /// </summary>
    internal class Call
    {
        public Encoding Encoding;
        public readonly Dictionary<string, string> ImportParameters = new Dictionary<string, string>();
        public readonly Dictionary<string, string> ExportParameters = new Dictionary<string, string>();
        public byte[] Content;
        public ApiTable Table;

        public void SetExport(string name, string value)
        {
            if (ExportParameters.ContainsKey(name))
                ExportParameters[name] = value;
        }
    }
}
