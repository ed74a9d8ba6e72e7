/*
 * Runs one of three jobs chosen by InitializerConfiguration: a readiness check of a source
 * database, a rich-text fix through CoreContext, or an import from a source connection string into
 * the CoreContext target. The constructor first hands any target string to Configuration, so EF
 * connections made afterwards go there. Run then asks on the console for a missing source string,
 * using the saved setting as the default. It prints both ends and passes the work to DataMigrator.
 * A non-empty include list takes precedence, and the exclude list is used only when it is empty.
 */
using Telrovik.DataAccessLayer;
using Telrovik.DataInitializer.Helper;
using Telrovik.DataMigrationLayer;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace Telrovik.DataInitializer
{
    public class Initializer
    {
        public class InitializerConfiguration
        {
            /// <summary>
            /// Both lists start empty, so Program can Add to them and call Any without creating
            /// them first.
            /// </summary>
            public ICollection<string> ExcludeMigrators { get; set; } = new List<string>();
            public ICollection<string> IncludeMigrators { get; set; } = new List<string>();
            public InitializerType InitializerType { get; set; }
            public bool InitializeDatabase { get; set; }
            public string SourceConnectionString { get; set; }
            public string TargetConnectionString { get; set; }
            /// <summary>
            /// Program stores a pattern in LoginPasswordString for Pattern and a file path for
            /// File.
            /// </summary>
            public DataMigrator.LoginPasswordBehavior LoginPasswordBehavior { get; set; }
            public string LoginPasswordString { get; set; }
        }

        public enum InitializerType
        {
            Import,
            Check,
            FixRichText
        }

        private readonly InitializerConfiguration configuration;

        public Initializer(InitializerConfiguration configuration)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            // Only a non-empty target replaces the static string; otherwise Configuration falls
            // back to its config-based factories.
            if (!string.IsNullOrEmpty(configuration.TargetConnectionString))
                Configuration.SetSQLConnectionString(configuration.TargetConnectionString);
        }

        /// <summary>
        /// Prints server, database and, if present, the user of a connection string, never the
        /// password. DbConnectionStringBuilder keys are case-insensitive, and both keyword
        /// spellings are tried. A key that is found under neither spelling leaves its value null,
        /// and Console.Write prints nothing for it.
        /// </summary>
        private static void WriteConnectionString(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder
            {
                ConnectionString = connectionString
            };
            object dataSource;
            object database;
            object username;

            if (!builder.TryGetValue("Data Source", out dataSource))
                builder.TryGetValue("Server", out dataSource);

            using (new ConsoleForegroundColor(ConsoleColor.White))
            {
                Console.Write(dataSource);
            }

            Console.Write("\tDatenbank ");
            if (!builder.TryGetValue("Database", out database))
                builder.TryGetValue("Initial Catalog", out database);

            using (new ConsoleForegroundColor(ConsoleColor.White))
            {
                Console.Write(database);
            }

            if (builder.TryGetValue("User ID", out username))
                Console.Write($" als {username}");
        }

        public void Run()
        {
            string sourceConnectionString = configuration.SourceConnectionString;
            // The rich-text fix works only on the target, so no source is asked for in that case.
            if (configuration.InitializerType != InitializerType.FixRichText && string.IsNullOrEmpty(sourceConnectionString))
            {
                sourceConnectionString = this.GetConnectionStringForLegacyDatabase();
            }

            Console.WriteLine("Vorgang startet...");
            // Timing starts after any console prompt, so time spent typing is not counted; the
            // check and fix paths return before printing the elapsed time.
            DateTime startTime = DateTime.Now;

            if (configuration.InitializerType == InitializerType.Check)
            {
                PerformCheck(sourceConnectionString);
                return;
            }

            if (configuration.InitializerType == InitializerType.FixRichText)
            {
                using (CoreContext context = new CoreContext())
                {
                    new DataMigrator(context).FixRichText();
                }
                return;
            }

            // Must be called before the context below is constructed.
            if (configuration.InitializeDatabase)
                CoreContext.EnableAutomaticMigrations();

            using (CoreContext context = new CoreContext())
            {
                Console.WriteLine("Migration");
                Console.Write("  von: ");
                WriteConnectionString(sourceConnectionString);
                Console.WriteLine();
                Console.Write("   an: ");
                // Reads the target from the context's own connection, so it shows whichever
                // factory Configuration selected.
                WriteConnectionString(context.Database.Connection.ConnectionString);
                Console.WriteLine();
                Console.WriteLine();

                // Example: IncludeMigrators {"A"} gives IncludeSelected with {"A"}. With both
                // lists empty, the result is ExcludeSelected with the empty exclude list, which
                // skips nothing.
                var migratorType = configuration.IncludeMigrators?.Any() == true ? DataMigrator.MigratorSelectorMode.IncludeSelected : DataMigrator.MigratorSelectorMode.ExcludeSelected;
                var additionalMigratorSelector = migratorType == DataMigrator.MigratorSelectorMode.IncludeSelected ? configuration.IncludeMigrators : configuration.ExcludeMigrators;
                new DataMigrator(context, sourceConnectionString, additionalMigratorSelector, migratorType, configuration.LoginPasswordBehavior, configuration.LoginPasswordString).StartMigration();
            }

            Console.WriteLine("Fertiggestellt in {0:F2} Sekunden.", (DateTime.Now - startTime).TotalSeconds);
        }

        /// <summary>
        /// Runs DataMigrator.Check on the source only and prints one header per group, using the
        /// group key with the number of errors in that group. Each error follows on its own line.
        /// The total across all groups is printed at the end in yellow.
        /// </summary>
        private static void PerformCheck(string connectionString)
        {
            using (new ConsoleForegroundColor(ConsoleColor.White))
            {
                Console.WriteLine("Bereitschaftsüberprüfung");
            }
            Console.Write("  auf: ");
            WriteConnectionString(connectionString);
            Console.WriteLine();

            int errorCount = 0;
            // The named argument passes only the source string; no target context is involved in a
            // check.
            foreach (IGrouping<string, CheckError> migratorOutput in new DataMigrator(connectionString: connectionString).Check())
            {
                using (new ConsoleForegroundColor(ConsoleColor.White))
                {
                    Console.Write(string.Format("{0} ({1} Fehler)", migratorOutput.Key, migratorOutput.Count()));
                }
                Console.Write(": ");
                if (migratorOutput.Count() == 0)
                {
                    Console.Write("Keine Fehler");
                }
                else
                {
                    Console.WriteLine();
                }

                foreach (CheckError check in migratorOutput)
                {
                    errorCount++;
                    Console.WriteLine(string.Format(" * {0} {1}", migratorOutput.Key, check));
                }
            }
            using (new ConsoleForegroundColor(ConsoleColor.Yellow))
            {
                Console.WriteLine();
                Console.WriteLine($"Bereitschaftsüberprüfung beendet. {errorCount} Fehler festgestellt.");
            }
        }

        /// <summary>
        /// Gets the connection string via the console. If none is there is one saved. The user can save the input for future inputs.
        /// </summary>
        /// <returns>Returns the final connection string.</returns>
        private string GetConnectionStringForLegacyDatabase()
        {
            // Parses the user-scoped saved setting into its parts so it can be shown censored and
            // offered as the default.
            ConnectionString conString = new ConnectionString(Properties.Settings.Default.OldDbConnectionString);

            Console.WriteLine(conString.CensoredConnectionString);
            if (ConsoleHelper.PromptForBool("Use this ConnectionString?", true))
                return conString.FullConnectionString;

            // Manually entered connections always use TCP.
            conString.Connection = ConnectionType.TcpIp;
            conString.ServerAddress = ConsoleHelper.PromptForString("Server:");
            conString.Database = ConsoleHelper.PromptForString("Database:");
            if (ConsoleHelper.PromptForBool("Use Integrated Security?"))
            {
                conString.Security = SecurityType.Integrated;
            }
            else
            {
                conString.Security = SecurityType.NonIntegrated;
                conString.Username = ConsoleHelper.PromptForString("Username:");
                conString.Password = ConsoleHelper.PromptForPassword("Password:");
            }


            Console.WriteLine(conString.CensoredConnectionString);
            // Declining restarts the whole prompt recursively, which starts again from the saved
            // setting, not from the values just typed.
            if (!ConsoleHelper.PromptForBool("Use this Connection String?", true))
                return this.GetConnectionStringForLegacyDatabase();


            // Defaults to no. Saving stores the full string, including any password, in the
            // user-scoped setting, which becomes the default on the next run.
            if (ConsoleHelper.PromptForBool("Save this Connection String?", false))
            {
                Properties.Settings.Default.OldDbConnectionString = conString.FullConnectionString;
                Properties.Settings.Default.Save();
            }

            return conString.FullConnectionString;

        }
    }
}
