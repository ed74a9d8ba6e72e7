// Part of the stand-ins for HTTPS servers (stubs/D3OneServer, and stubs/EvaDiamantServer, which links this file):
// a TLS listener on 127.0.0.1 that reads one HTTP request a connection and writes the answer of the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace StandIns.Https
{
    /// <summary>
    /// Unlike an HTTP/1.1 server with keep-alive, each connection carries one request and one
    /// response, and Write marks that response Connection: close.
    /// </summary>
    public abstract class HttpsServer : IDisposable
    {
        private readonly X509Certificate2 certificate;
        private readonly TcpListener listener;

        /// <summary>
        /// Listens on 127.0.0.1:port (0: a free port); the server calls Start once it can answer.
        /// </summary>
        protected HttpsServer(int port, X509Certificate2 certificate)
        {
            this.certificate = certificate;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public IPEndPoint EndPoint => (IPEndPoint)listener.LocalEndpoint;

        public void Dispose() => listener.Stop();

        protected void Start() => new Thread(Accept) { IsBackground = true }.Start();

        /// <summary>
        /// The answer to a request; called for one request at a time.
        /// </summary>
        protected abstract Response Answer(Request request);

        /// <summary>
        /// The answer when Answer throws.
        /// </summary>
        protected abstract Response Fail(Exception e);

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

        private void Serve(TcpClient client)
        {
            using (client)
            using (var tls = new SslStream(client.GetStream()))
            {
                try
                {
                    tls.AuthenticateAsServer(certificate);
                    var request = Request.Read(tls);
                    Response response;
                    try
                    {
                        // Answers are serialized on the listener object, so Answer runs for one
                        // request at a time even though each connection has its own thread.
                        lock (listener)
                            response = Answer(request);
                    }
                    catch (Exception e)
                    {
                        response = Fail(e);
                    }
                    response.Write(tls);
                }
                catch (Exception e) when (e is IOException || e is System.Security.Authentication.AuthenticationException)
                {
                    // the client went away or refused the certificate
                }
            }
        }
    }

    public class Request
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public string Authorization;
        public byte[] Body = new byte[0];

        public string Text => Encoding.UTF8.GetString(Body);

        /// <summary>
        /// Request line, headers (the bearer token of Authorization, Content-Length; a 100 Continue
        /// when the client expects one) and body.
        /// </summary>
        public static Request Read(Stream stream)
        {
            var head = new List<byte>();
            while (head.Count < 4 || !(head[head.Count - 4] == '\r' && head[head.Count - 3] == '\n' && head[head.Count - 2] == '\r' && head[head.Count - 1] == '\n'))
            {
                var b = stream.ReadByte();
                if (b < 0)
                    throw new IOException("Verbindung während der Anfrage beendet.");
                head.Add((byte)b);
            }
            var lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var requestLine = lines[0].Split(' ');
            var target = requestLine[1].Split(new[] { '?' }, 2);
            var request = new Request { Method = requestLine[0], Path = Uri.UnescapeDataString(target[0]).TrimEnd('/') };
            if (target.Length == 2)
            {
                foreach (var parameter in target[1].Split('&').Select(q => q.Split(new[] { '=' }, 2)))
                    request.Query[Uri.UnescapeDataString(parameter[0])] = parameter.Length == 2 ? Uri.UnescapeDataString(parameter[1]) : "";
            }

            var headers = new Dictionary<string, string>();
            foreach (var header in lines.Skip(1).Select(l => l.Split(new[] { ':' }, 2)).Where(h => h.Length == 2))
                headers[header[0].Trim().ToLowerInvariant()] = header[1].Trim();
            if (headers.TryGetValue("authorization", out var authorization) && authorization.StartsWith("Bearer "))
                request.Authorization = authorization.Substring("Bearer ".Length);
            if (headers.TryGetValue("expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
            // Only a Content-Length body is read. A chunked request body, which HTTP/1.1 allows,
            // is left unread and Body stays empty.
            if (headers.TryGetValue("content-length", out var length))
            {
                request.Body = new byte[int.Parse(length)];
                for (int read = 0, n; read < request.Body.Length; read += n)
                {
                    n = stream.Read(request.Body, read, request.Body.Length - read);
                    if (n == 0)
                        throw new IOException("Verbindung während der Anfrage beendet.");
                }
            }
            return request;
        }
    }

    public class Response
    {
        private readonly HttpStatusCode status;
        private readonly byte[] body;
        private readonly string contentType;
        public string Location;

        public Response(HttpStatusCode status, byte[] body = null, string contentType = null)
        {
            this.status = status;
            this.body = body ?? new byte[0];
            this.contentType = contentType;
        }

        public void Write(Stream stream)
        {
            var head = new StringBuilder();
            // The reason phrase is the enum name, such as NotFound for 404, rather than the
            // standard phrase Not Found.
            head.Append($"HTTP/1.1 {(int)status} {status}\r\nConnection: close\r\nContent-Length: {body.Length}\r\n");
            if (contentType != null)
                head.Append($"Content-Type: {contentType}\r\n");
            if (Location != null)
                head.Append($"Location: {Location}\r\n");
            var bytes = Encoding.ASCII.GetBytes(head.Append("\r\n").ToString());
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }
}
