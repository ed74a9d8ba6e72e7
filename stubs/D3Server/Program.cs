// Stand-in for the d.3 server (no d.3 here): answers the d.3 API calls of weldavik.Common.D3.Remote's ApiConnector over
// TCP on this machine from a folder of documents, until stdin closes or Ctrl+C.
using System;
using System.IO;

namespace D3Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("Usage: D3Server.exe <document folder> <port, 0 for a free one> <user> <password>");
                return 1;
            }

            Directory.CreateDirectory(args[0]);
            using (var server = new Server(args[0], int.Parse(args[1]), args[2], args[3]))
            {
                Console.WriteLine($"d.3 stand-in listening at {server.EndPoint} with the documents of {Path.GetFullPath(args[0])} (stdin closed or Ctrl+C ends)");
                while (Console.ReadLine() != null)
                {
                }
            }
            return 0;
        }
    }
}
