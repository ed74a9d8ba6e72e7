// Stand-in for the d.3 one server (no d.3 one here): answers the HAL+JSON calls of Telrovik.Archives's D3OneArchive
// over HTTPS on this machine from a folder of documents, until stdin closes or Ctrl+C.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace D3OneServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: D3OneServer.exe <document folder with .repository.json> <port, 0 for a free one> <certificate .pfx without password>");
                return 1;
            }

            using (var server = new Server(args[0], int.Parse(args[1]), new X509Certificate2(args[2], "")))
            {
                Console.WriteLine($"d.3 one stand-in listening at https://{server.EndPoint}/ with the documents of {Path.GetFullPath(args[0])} (stdin closed or Ctrl+C ends)");
                while (Console.ReadLine() != null)
                {
                }
            }
            return 0;
        }
    }
}
