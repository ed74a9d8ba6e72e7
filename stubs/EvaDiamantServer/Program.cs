// Stand-in for the EVA-Diamant web services (no EVA-Diamant here): answers the SOAP calls of Telrovik.Finance's
// EvaDiamantClient over HTTPS on this machine from a data file of persons, until stdin closes or Ctrl+C.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace EvaDiamantServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("Usage: EvaDiamantServer.exe <persons .xml> <port, 0 for a free one> <certificate .pfx without password> <user (KNr and user)> <password>");
                return 1;
            }

            using (var server = new Server(args[0], int.Parse(args[1]), new X509Certificate2(args[2], ""), args[3], args[4]))
            {
                Console.WriteLine($"EVA-Diamant stand-in listening at https://{server.EndPoint}/ with the persons of {Path.GetFullPath(args[0])} (stdin closed or Ctrl+C ends)");
                while (Console.ReadLine() != null)
                {
                }
            }
            return 0;
        }
    }
}
