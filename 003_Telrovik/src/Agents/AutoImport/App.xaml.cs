using System;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Telrovik.Agents.AutoImport
{
    /// <summary>
    /// With /import (as the scheduled task starts it) the files are imported without a window;
    /// the exit code is 0 when all went well, 1 when files failed and 2 when the import could not run.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (e.Args.Contains("/import", StringComparer.OrdinalIgnoreCase))
                Shutdown(Import());
            else
                new MainWindow().Show();
        }

        internal static int Import()
        {
            try
            {
                var importer = new Importer(AutoImportSettings.Load());
                importer.Run(new ConsoleProgress(), CancellationToken.None).GetAwaiter().GetResult();
                return importer.FileErrors.Any() ? 1 : 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
        }

        private sealed class ConsoleProgress : IProgress<string>
        {
            public void Report(string value) => Console.WriteLine(value);
        }
    }
}
