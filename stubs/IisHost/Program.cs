// Stand-in for IIS (Mono has no working ASP.NET host here): starts the web application of a folder
// laid out as for IIS (*.svc and web.config in its root, the assemblies in bin\) in an application
// domain of its own with web.config as its configuration, and hosts its services until stdin
// closes or Ctrl+C.
using System;
using System.IO;

namespace IisHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine(@"Usage: IisHost.exe <web application folder> <base url, e.g. http://127.0.0.1:8080/> <DOMAIN\user>");
                return 1;
            }

            var folder = Path.GetFullPath(args[0]);
            var domain = AppDomain.CreateDomain("web", null, new AppDomainSetup
            {
                ApplicationBase = folder,
                // As under ASP.NET, RelativeSearchPath (the code's bin directory) is the full path of bin.
                PrivateBinPath = Path.Combine(folder, "bin"),
                ConfigurationFile = Path.Combine(folder, "web.config"),
            });
            var application = (WebApplication)domain.CreateInstanceFromAndUnwrap(typeof(WebApplication).Assembly.Location, typeof(WebApplication).FullName);
            var addresses = application.Open(args[1], args[2]);
            Console.WriteLine($"Listening at {string.Join(", ", addresses)} as {args[2]} (stdin closed or Ctrl+C ends)");

            while (Console.ReadLine() != null)
            {
            }
            application.Close();
            return 0;
        }
    }
}
