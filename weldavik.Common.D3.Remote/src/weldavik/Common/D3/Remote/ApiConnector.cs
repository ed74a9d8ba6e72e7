/*
 * Speaks a binary request/response protocol over one TCP socket. Each call becomes a 203-byte
 * header, a zlib-compressed parameter block and an optional table block, sent as one buffer and
 * answered by a packet of the same shape. Execute and the public Download hold the sync lock for
 * the whole exchange, so requests from several threads never interleave on the shared socket. The
 * socket opens lazily on first use, and Send reconnects and retries up to three times on
 * SocketException, while Receive does not retry. Credentials, archive and language come from
 * properties or, when asked, from d3login.Manager, and they are checked before anything is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Ionic.Zlib;

namespace weldavik.Common.D3.Remote {
    public class ApiConnector : IApiConnector, IDisposable {
        /// <summary>
        /// Shared by Send, Receive and Download. It is null until Connect succeeds, and a failed
        /// Connect sets it back to null so the next call tries again.
        /// </summary>
        private Socket netClient;

        /// <summary>
        /// Guards the socket for a whole send-and-receive pair. Execute and the public Download
        /// take it, but Send and Receive called directly do not.
        /// </summary>
        private object sync;

        /// <summary>
        /// Chains to the other constructor without login data, then sets the default port and
        /// language. Host, User, Password and Archive stay null and must be set before Execute.
        /// </summary>
        public ApiConnector() : this(false) {
            Port = 3400;
            Language = "049";
        }

        public ApiConnector(bool useD3Login) {
            sync = new object();
            if(useD3Login) {
                // Fills the connection data and credentials from d3login.Manager; the password
                // comes through the manager's indexer rather than a property.
                d3login.Manager manager = new d3login.ManagerClass();
                Host = manager.hostname;
                Port = manager.port;
                User = manager.user;
                Archive = manager.Server;
                Password = manager["D3LOGIN_PASSWORD_KEY"];
                Language = manager.language;
            }

            // These defaults apply in both constructors: a 60 second timeout, an empty version and
            // UTF-8 parameter encoding.
            Timeout = 60;
            Version = "";
            Encoding = Encoding.UTF8;
        }

        #region Implementation of IApiConnector

        public Encoding Encoding { get; set; }

        /// <summary>
        /// Connects on first use, sends the call and reads exactly one response while holding the
        /// lock. The cast to ApiCall means only ApiCall instances are accepted; other IApiCall
        /// implementations raise InvalidCastException.
        /// </summary>
        public IApiResponse Execute(IApiCall call) {
            lock(sync) {
                if(netClient == null)
                    Connect();

                // Only the shared Encoding.UTF8 instance matches here, because == on Encoding
                // compares references. The utf8=1 entry is added to the caller's own dictionary,
                // so it stays in the call afterwards.
                if(Encoding == Encoding.UTF8) {
                    call.ImportParameters.Add("utf8", "1");
                }

                Send((ApiCall)call);
                ApiResponse response = Receive(call.InterpretReturnTable, Encoding);
                // Return codes 0 and 10 never throw. Any other code throws ApiReturnCodeException
                // only when the call asks for it; otherwise the caller must check ReturnCode.
                if(response.ReturnCode != 0 && response.ReturnCode != 10 && call.ThrowOnReturnCode)
                    throw new ApiReturnCodeException(response.ReturnCode, call.Function);
                return response;
            }
        }

        public IApiCall CreateCall() {
            return new ApiCall();
        }

        #endregion

        public void Dispose() {
            Disconnect();
        }

        /// <summary>
        /// Every public property of importParameters becomes an import parameter of the same name,
        /// so new { doc_id = "A1" } gives doc_id=A1. Each extra string becomes a requested export
        /// parameter.
        /// </summary>
        public IApiResponse Execute(string function, object importParameters,
                                                    params string[] exportParameters) {
            ApiCall call = new ApiCall();
            call.Function = function;

            if(importParameters != null) {
                PropertyInfo[] props = importParameters.GetType().GetProperties();
                foreach(PropertyInfo prop in props) {
                    // A single non-string property rejects the whole call before anything is sent.
                    // A null string value is passed on as null.
                    if(prop.PropertyType != typeof(string))
                        throw new ArgumentException(
                            string.Format("Import parameter {0} is not a string.", prop.Name));
                    object val = prop.GetValue(importParameters, null);
                    call.ImportParameters.Add(prop.Name, val as string);
                }
            }

            foreach(string ex in exportParameters)
                call.ExportParameters.Add(ex);

            return Execute(call);
        }

        /// <summary>
        ///   Gets a value in seconds which will be used as sending and receiving timeout.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        ///   Connect method will connect to specified server and port.
        /// </summary>
        /// <exception cref="SocketException">Exception will be thown in case of failure.</exception>
        public void Connect() {
            Console.WriteLine("Connect!");
            // A Port of 0 counts as unset, just like a null Host.
            if(Host == null || Port == 0)
                throw new InvalidOperationException("You must set both the hostname to connect to and the port to connect on.");

            netClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // A linger time of zero makes Close reset the connection at once and drop unsent data
            // instead of waiting.
            netClient.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(true, 0));
            // The send buffer is set just over 128 KiB, in line with the 128 * 1024 chunks used
            // when receiving.
            netClient.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 1024 * 128 + 1);
            try {
                netClient.Connect(Host, Port);
            }
            catch {
                // On failure the half-made socket is closed and cleared before the exception is
                // rethrown, so netClient never keeps an unconnected socket.
                netClient.Close();
                netClient = null;
                throw;
            }
            // The timeouts are applied here, so changing Timeout later affects only the next
            // Connect. The default of 60 seconds becomes 60000 ms.
            netClient.SendTimeout = Timeout * 1000;
            netClient.ReceiveTimeout = Timeout * 1000;
        }

        public void Disconnect() {
            // Closes only a connected socket and leaves the field set; Reconnect relies on Connect
            // to replace it.
            if(netClient != null && netClient.Connected)
                netClient.Close();
        }

        /// <summary>
        ///   Gets host name or IP address to connect to.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        ///   Gets the port number to connect to at host.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///   Username for login
        /// </summary>
        public string User { get; set; }

        /// <summary>
        ///   Password for login.
        /// </summary>
        public string Password { private get; set; }

        /// <summary>
        ///   Archive to use
        /// </summary>
        public string Archive { get; set; }

        /// <summary>
        ///   Language
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        ///   Application version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Fixed widths of a parameter name and a parameter value in the parameter block.
        /// ReadParameters uses the same widths for the reply.
        /// </summary>
        private const int ParameterNameLength = 33;
        private const int ParameterValueLength = 256;
        /// <summary>
        /// Counts reconnects after the first failed attempt, so a send runs at most four times.
        /// </summary>
        private const int MaxReconnectAttempts = 3;

        /// <summary>
        /// Builds the parameter block, all zlib-compressed. It writes a two-byte big-endian import
        /// count, each name and value in 33 and 256 slots, then the export count and each export
        /// name with an empty value slot. For example, 300 imports give the count bytes 0x01, 0x2C;
        /// counts above 65535 lose their high bits.
        /// </summary>
        private byte[] BuildParameters(ApiCall call) {
            MemoryStream buffer = new MemoryStream();
            ZlibStream compressStream = new ZlibStream(buffer, CompressionMode.Compress, CompressionLevel.BestSpeed);
            BinaryWriter writer = new BinaryWriter(compressStream, Encoding);

            byte paramCountPart1 = (byte)call.ImportParameters.Count;
            byte paramCountPart2 = (byte)(call.ImportParameters.Count >> 8);
            writer.Write(paramCountPart2);
            writer.Write(paramCountPart1);

            foreach(KeyValuePair<string, string> kvp in call.ImportParameters) {
                NetUtil.WriteAndFill(kvp.Key, ParameterNameLength, 0, writer, Encoding);
                NetUtil.WriteAndFill(kvp.Value, ParameterValueLength, 0, writer, Encoding);
            }

            paramCountPart1 = (byte)call.ExportParameters.Count;
            paramCountPart2 = (byte)(call.ExportParameters.Count >> 8);
            writer.Write(paramCountPart2);
            writer.Write(paramCountPart1);

            foreach(string param in call.ExportParameters) {
                NetUtil.WriteAndFill(param, ParameterNameLength, 0, writer, Encoding);
                NetUtil.WriteAndFill("", ParameterValueLength, 0, writer, Encoding);
            }

            // Closing the writer also closes the zlib stream, which flushes the compressed tail
            // into buffer; ToArray still works on the closed MemoryStream.
            writer.Close();

            return buffer.ToArray();
        }

        /// <summary>
        /// Returns an empty array when there is no table, which Send takes to mean no table block
        /// and no compress flag. A raw TableStream wins over Table when both are set and is copied
        /// as it is.
        /// </summary>
        private byte[] CompressTable(ApiCall call) {
            if(call.Table == null && call.TableStream == null)
                return new byte[0];

            MemoryStream buffer = new MemoryStream();
            Stream writeTo;
            if(call.CompressTable) {
                writeTo = new ZlibStream(buffer, CompressionMode.Compress, CompressionLevel.BestSpeed);
            }
            else {
                writeTo = buffer;
            }

            if(call.TableStream != null) {
                NetUtil.CopyStream(call.TableStream, writeTo);
            }
            else if(call.Table != null) {
                call.Table.Save(writeTo, Encoding);
            }
            // Closing finishes the zlib data. Without compression this closes buffer itself, which
            // ToArray still allows.
            writeTo.Close();

            return buffer.ToArray();
        }

        /// <summary>
        /// Supplies the local IPv4 address for the header's IP field; other address families get an
        /// empty string.
        /// </summary>
        private string ReadFirstIPAddress() {
            if(netClient.LocalEndPoint.AddressFamily != AddressFamily.InterNetwork)
                return "";

            if(!(netClient.LocalEndPoint is IPEndPoint))
                throw new NotSupportedException(
                    "The connection to d.3 seems to be based on a non-IP socket?");

            IPEndPoint ep = netClient.LocalEndPoint as IPEndPoint;
            return ep.Address.ToString();
        }

        /// <summary>
        ///   Sends the specified call through the IApiConnector.
        /// </summary>
        /// <param name="call">Call that includes information about what to execute.</param>
        public void Send(ApiCall call) {
            // Credentials and the archive are checked before any building or connecting, so a
            // missing one fails without touching the socket.
            if(User == null)
                throw new InvalidOperationException("You haven't specified a username.");
            if(Password == null)
                throw new InvalidOperationException("You haven't specified a password.");
            if(Archive == null)
                throw new InvalidOperationException("You haven't specified an archive.");

            if(call == null)
                throw new ArgumentNullException("call");
            if(call.Function == null)
                throw new ArgumentException("You haven't specified a function to call.");

            // Prepare output
            byte[] parameters = BuildParameters(call);
            byte[] table = CompressTable(call);

            int tableSize = table.Length == 0 ? 0 : table.Length;
            // Size counts the whole packet. With a 150-byte parameter block and no table it is 203
            // + 150 = 353, which the header carries as the hex text 00000161.
            int size = D3FCPacket.StaticPacketSize + parameters.Length + tableSize;

            D3FCPacket packet = new D3FCPacket();
            packet.ProtocolVersion = D3FCPacket.ProtocolVersion1;
            packet.Command = D3FCPacket.CommandD3FC;
            packet.Size = size;
            packet.IP = ReadFirstIPAddress();
            packet.Key = "";
            packet.Archive = Archive;
            packet.User = User;
            packet.Password = Password;
            packet.Language = Language;
            packet.Version = Version;
            packet.Function = call.Function;
            packet.Return = "";
            // The flag is set only when a table block exists and CompressTable ran it through
            // zlib.
            packet.Compress = call.CompressTable && table.Length != 0;
            packet.ParamSize = parameters.Length;

            // Write packet to output buffer
            MemoryStream stream = new MemoryStream();
            // ASCII governs only the characters the header writes itself, such as the X or space
            // compress flag, so each takes one byte.
            BinaryWriter writer = new BinaryWriter(stream, Encoding.ASCII);

            packet.Write(writer);
            writer.Write(parameters);
            if(table.Length != 0)
                writer.Write(table);

            writer.Close();
            byte[] buf = stream.ToArray();

            // Send bytes
            RetryOperationOnSocketFailure(() => {
                // The retry path re-enters here after Reconnect; if that reconnect failed,
                // netClient is null and Connect runs again inside the attempt. Each attempt
                // resends the whole buffer from the start.
                if(netClient == null)
                    Connect();
                int sent = 0;
                while(sent < buf.Length) {
                    int currentSent = netClient.Send(buf, sent, buf.Length - sent, SocketFlags.None);
                    sent += currentSent;
                    // A zero-byte send counts as a dead connection. ApiCommunicationException is
                    // not a SocketException, so this case is not retried.
                    if(currentSent == 0)
                        throw new ApiCommunicationException("Socket broken.", null);
                }
            });
        }

        private void RetryOperationOnSocketFailure(Action a) {
            RetryOperationOnSocketFailure(a, 0);
        }

        /// <summary>
        /// Runs the action and, on SocketException, reconnects and recurses with a higher count.
        /// Reconnect failures are swallowed because the next attempt connects again, and after
        /// three retries the last SocketException reaches the caller.
        /// </summary>
        private void RetryOperationOnSocketFailure(Action a, int retries) {
            try {
                a();
            }
            catch(SocketException) {
                if(retries < MaxReconnectAttempts) {
                    try {
                        Reconnect();
                    }
                    catch(SocketException) {
                    } // It will, in fact, fail

                    RetryOperationOnSocketFailure(a, retries + 1);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Decompresses the reply's parameter block into the response, using the same layout
        /// BuildParameters writes, and strips the NUL padding from names and values.
        /// </summary>
        private void ReadParameters(D3FCPacket packet, ApiResponse response,
                                    BinaryReader netReader, Encoding parameterEncoding) {
            // Reads exactly ParamSize bytes, so the table block that follows starts in the right
            // place for GetTableStream.
            byte[] paramTable = netReader.ReadBytes(packet.ParamSize);
            MemoryStream inMemory = new MemoryStream(paramTable, false);
            ZlibStream unzip = new ZlibStream(inMemory, CompressionMode.Decompress, CompressionLevel.BestSpeed);

            BinaryReader reader = new BinaryReader(unzip, parameterEncoding);

            byte paramCount1 = reader.ReadByte();
            byte paramCount2 = reader.ReadByte();

            // The count is big-endian: the bytes 0x00, 0x03 give three entries.
            short paramCount = (short)((paramCount1 << 8) + paramCount2);
            for(int i = 0; i < paramCount; i++) {
                string name = new string(reader.ReadChars(ParameterNameLength)).Trim((char)0);
                string value = new string(reader.ReadChars(ParameterValueLength)).Trim((char)0);
                // A repeated name keeps the later value instead of throwing.
                if(response.ImportParameters.ContainsKey(name))
                    response.ImportParameters[name] = value;
                else
                    response.ImportParameters.Add(name, value);
            }

            paramCount1 = reader.ReadByte();
            paramCount2 = reader.ReadByte();

            paramCount = (short)((paramCount1 << 8) + paramCount2);
            for(int i = 0; i < paramCount; i++) {
                string name = new string(reader.ReadChars(ParameterNameLength)).Trim((char)0);
                string value = new string(reader.ReadChars(ParameterValueLength)).Trim((char)0);
                if(response.ExportParameters.ContainsKey(name))
                    response.ExportParameters[name] = value;
                else
                    response.ExportParameters.Add(name, value);
            }
        }

        private Stream GetTableStream(D3FCPacket packet, BinaryReader netReader) {
            // Everything after the header and the parameter block is table data, and Receive has
            // already checked that this length is not negative. An empty remainder means there is
            // no table and yields null.
            byte[] tableBytes = netReader.ReadBytes(packet.Size - D3FCPacket.StaticPacketSize - packet.ParamSize);
            if(tableBytes.Length == 0)
                return null;

            MemoryStream inMemory = new MemoryStream(tableBytes, false);
            // The header's compress flag decides whether the block is inflated while it is read.
            if(packet.Compress) {
                return new ZlibStream(inMemory, CompressionMode.Decompress, CompressionLevel.BestSpeed);
            }
            else {
                return inMemory;
            }
        }

        /// <summary>
        /// Parses the table block into an ApiTable using the parameter encoding, or returns null
        /// when there is none.
        /// </summary>
        private IApiTable ReadAndInterpretTable(D3FCPacket packet, BinaryReader netReader, Encoding parameterEncoding) {
            Stream tableStream = GetTableStream(packet, netReader);
            if(tableStream == null)
                return null;
            ApiTable table = new ApiTable();
            table.Load(tableStream, parameterEncoding);

            return table;
        }

        /// <summary>
        ///   Receives and interprets a response packet from the d.3 server.
        /// </summary>
        public ApiResponse Receive(bool interpretTable, Encoding parameterEncoding) {
            // Read the packet part that is common for all packets
            byte[] buffer = new byte[D3FCPacket.StaticPacketSize];
            int totalReceived = 0;
            // Reads until at least 11 bytes are in: version, command, the 8 hex digits of the
            // total size and the byte after them. That is all that is needed to know how much more
            // to read.
            while(totalReceived < 11) {
                int recBytes = netClient.Receive(buffer, totalReceived, buffer.Length - totalReceived,
                                                 SocketFlags.None);
                totalReceived += recBytes;
                if(recBytes == 0) throw new ApiCommunicationException("Socket broken", null);
            }

            // Version and command are checked before the size, so a mismatched stream fails early.
            if(buffer[0] != D3FCPacket.ProtocolVersion1)
                throw new InvalidDataException(
                    string.Format("Expected protocol version {0}, received {1}", D3FCPacket.ProtocolVersion1, buffer[0]));
            if(buffer[1] != D3FCPacket.CommandD3FC)
                throw new InvalidDataException(
                    string.Format("Command {0} expected, received {1}", D3FCPacket.CommandD3FC, buffer[1]));

            // The size is hexadecimal text: 00000161 gives 353 bytes for the whole packet, header
            // included.
            int totalSize = Convert.ToInt32(Encoding.ASCII.GetString(buffer, 2, 8), 16);
            if(totalSize < D3FCPacket.StaticPacketSize)
                throw new InvalidDataException(
                    string.Format("Invalid packet size {0}, expected at least {1}", totalSize, D3FCPacket.StaticPacketSize));

            // Collect the entire call; the buffer grows with the data actually received
            MemoryStream received = new MemoryStream();
            // Every byte already read, possibly more than 11, is kept so the full packet can be
            // parsed from position 0.
            received.Write(buffer, 0, totalReceived);
            byte[] chunk = new byte[128 * 1024];

            // Finish reading it. The packets are set to the size specified in the header
            while(totalReceived < totalSize) {
                // Never asks for more than the packet still owes, so bytes of any following data
                // stay in the socket.
                int recBytes = netClient.Receive(chunk, 0, Math.Min(chunk.Length, totalSize - totalReceived), SocketFlags.None);
                totalReceived += recBytes;
                if(recBytes == 0) throw new ApiCommunicationException("Socket broken", null);
                received.Write(chunk, 0, recBytes);
            }
            buffer = received.ToArray();

            // Create / format the response
            MemoryStream stream = new MemoryStream(buffer);
            BinaryReader reader = new BinaryReader(stream, Encoding.ASCII);

            D3FCPacket packet = new D3FCPacket();
            // The header is parsed again from the assembled buffer. The sizes are then rechecked,
            // because the parsed ParamSize could point past the packet.
            packet.Read(reader);

            if(packet.ParamSize < 0 || packet.Size > buffer.Length ||
               packet.Size < D3FCPacket.StaticPacketSize + packet.ParamSize)
                throw new InvalidDataException(
                    string.Format("Invalid packet sizes: total {0}, parameters {1}", packet.Size, packet.ParamSize));

            ApiResponse response = new ApiResponse();
            response.Function = packet.Function;
            response.User = packet.User;
            response.Archive = packet.Archive;
            response.Language = packet.Language;
            response.Version = packet.Version;
            int returnCode;
            // Unlike the sizes, the return code is decimal text.
            if(!int.TryParse(packet.Return, out returnCode))
                throw new InvalidDataException("The return code is not a valid base 10 integer. Received: " +
                                               packet.Return);
            response.ReturnCode = returnCode;

            // Parameters must be read before the table, since both come from the same reader in
            // order.
            ReadParameters(packet, response, reader, parameterEncoding);
            // HasD3Table is set whenever interpretation was asked for, even when Table ends up
            // null. Otherwise the raw, possibly inflating, stream is handed over and Table stays
            // null.
            if(interpretTable) {
                response.Table = ReadAndInterpretTable(packet, reader, parameterEncoding);
                response.HasD3Table = true;
            }
            else {
                response.TableStream = GetTableStream(packet, reader);
            }

            return response;
        }

        /// <summary>
        /// Fetches a file over the same socket with its own request layout: two leading bytes,
        /// fixed-width fields from RetFilePacket, and the two flag bytes. The reply is a 10-byte
        /// header whose bytes 2 to 9 hold the file length in hex, followed by the data, which is
        /// copied to toStream as it arrives.
        /// </summary>
        private void Download(RetFilePacket packet, Stream toStream) {
            if(netClient == null)
                Connect();

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write((byte)0x01);
            writer.Write((byte)50);
            NetUtil.WriteAndFill(packet.User, 19, 0, writer);
            writer.Write(packet.ForceJuke);
            NetUtil.WriteAndFill(packet.Key, 8, 0, writer);
            NetUtil.WriteAndFill(packet.Server, 2, 0, writer);
            NetUtil.WriteAndFill(packet.LogiVerz, 20, 0, writer);
            NetUtil.WriteAndFill(packet.FileName, 200, 0, writer);
            NetUtil.WriteAndFill(packet.Crypt, 55, 0, writer);
            NetUtil.WriteAndFill(packet.Start, 8, 0, writer);
            NetUtil.WriteAndFill(packet.Length, 8, 0, writer);
            writer.Write(packet.Compress);

            int totalSent = 0;
            byte[] buffer = stream.ToArray();
            // No reconnect or retry wraps this exchange, so a socket error reaches the caller
            // directly.
            while(totalSent < buffer.Length) {
                totalSent += netClient.Send(buffer, totalSent, buffer.Length - totalSent, SocketFlags.None);
            }

            byte[] recheader = new byte[10];
            int totalRecd = 0;
            while(totalRecd < 10) {
                int headerRecd = netClient.Receive(recheader, totalRecd, recheader.Length - totalRecd, SocketFlags.None);
                if(headerRecd == 0) throw new ApiCommunicationException("Socket broken", null);
                totalRecd += headerRecd;
            }

            int fileLength = Convert.ToInt32(Encoding.ASCII.GetString(recheader, 2, 8), 16);
            buffer = new byte[128 * 1024];
            totalRecd = 0;
            // The data goes to toStream chunk by chunk rather than being collected in memory.
            while(totalRecd < fileLength) {
                int recd = netClient.Receive(buffer, buffer.Length, SocketFlags.None);
                if(recd == 0) throw new ApiCommunicationException("Socket broken", null);
                toStream.Write(buffer, 0, recd);
                totalRecd += recd;
            }
        }

        /// <summary>
        /// Validates every argument and the status word before building the request. An empty
        /// string counts as missing and raises ArgumentNullException just like null.
        /// </summary>
        public void Download(string fileName, string status, string key, Stream toStream) {
            lock(sync) {
                if(String.IsNullOrEmpty(fileName))
                    throw new ArgumentNullException("fileName");
                if(String.IsNullOrEmpty(key))
                    throw new ArgumentNullException("key");
                if(String.IsNullOrEmpty(status))
                    throw new ArgumentNullException("status");
                if(toStream == null)
                    throw new ArgumentNullException("toStream");

                // Only these four status words are accepted, and the chosen one is sent as
                // LogiVerz.
                if(status != "Processing" && status != "Release" && status != "Verification" &&
                   status != "Archive")
                    throw new ArgumentException("Status muss 'Processing', 'Release', 'Verification' oder 'Archive' sein.");

                RetFilePacket packet = new RetFilePacket();
                packet.User = User;
                packet.Server = Archive;
                packet.FileName = fileName;
                packet.Key = key;
                packet.LogiVerz = status;
                packet.Crypt = "";
                packet.ForceJuke = 0;
                packet.Compress = 0;
                // Start and length are sent as eight zero digits each.
                packet.Start = "00000000";
                packet.Length = "00000000";

                Download(packet, toStream);
            }
        }

        /// <summary>
        /// Used only by the retry path; if Connect throws here, netClient is left null.
        /// </summary>
        private void Reconnect() {
            Console.WriteLine("Reconnect!");
            Disconnect();
            Connect();
        }
    }
}
