// Stand-in for Varial's import web service (no Varial here): serves Telrovik.Finance's IVarialImport on this
// machine and keeps each imported document in a folder, until stdin closes or Ctrl+C.
using System;
using System.IO;

namespace VarialImportServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("Usage: VarialImportServer.exe <document folder> <port> <user> <password>");
                return 1;
            }

            Directory.CreateDirectory(args[0]);
            using (var server = new Server(args[0], int.Parse(args[1]), args[2], args[3]))
            {
                Console.WriteLine($"Varial import stand-in listening at {server.Address} with the documents of {Path.GetFullPath(args[0])} (stdin closed or Ctrl+C ends)");
                while (Console.ReadLine() != null)
                {
                }
            }
            return 0;
        }
    }
}
