/*
 * Turns slash options, then up to two positional connection strings, into an
 * InitializerConfiguration and runs an Initializer with it. When no positional argument follows
 * the options and output is not redirected, a console menu asks for the action if no option chose
 * one. Otherwise a missing source string ends the run with 1, except for the rich-text fix, which
 * needs only a target. Option errors also return 1. An exception from the run prints its full
 * inner-exception chain and returns 42, and success returns 0. WriteException and Split wrap
 * messages to the console width.
 */
using Telrovik.DataInitializer.Helper;
using Telrovik.DataMigrationLayer;
using Telrovik.DataModels.Staff;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.DataInitializer
{
    class Program
    {


        /// <summary>
        /// Creates a new Initializer instance and performs an import of Legacy data to an TELROVIK database,
        /// depending on the given parameters.
        /// </summary>
        /// <param name="args">The console parameters. These are: /check, /include *migratorname*, /skip *migratorname*, /passwordpattern *passwordpattern*, /passwordfile *passwordfile*.</param>
        /// <returns>Returns <b>0</b> when the import was successful and returns <b>42</b> if the import failed with an unhandled excetipn.</returns>
        static int Main(string[] args)
        {
            Initializer.InitializerConfiguration configuration = new Initializer.InitializerConfiguration();
            // Becomes true once /check, /fixrtf or the menu chooses an action; the interactive
            // menu loops until it is set.
            bool selectedAction = false;
            Initializer initializer = null;
            int argumentIndex = 0;
            // Options end at the first argument that doesn't start with a slash. The index moves
            // past each option and, for options that take a value, past that value too.
            while (argumentIndex < args.Length && args[argumentIndex].StartsWith("/"))
            {
                // Matched case-insensitively after the leading slash is removed, so /SKIP and
                // /skip are the same; unknown names match no case and are ignored.
                switch (args[argumentIndex++].Substring(1).ToLower())
                {
                    // Prints the usage text and returns 0 without running anything, even if other
                    // options came before it.
                    case "?":
                        Console.Write("Verwendung: ");
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        Console.WriteLine("DataInitializer.exe [<Optionen>] <Verbindungszeichenfolge Quelle> [<Verbindungszeichenfolge Ziel>]");
                        Console.ResetColor();
                        Console.WriteLine();
                        Console.WriteLine("Verfügbare Optionen:");
                        WriteOption("check");
                        Console.WriteLine("Führt eine Konsistenzprüfung auf der Quelle aus. Das Ziel muss nicht angegeben werden.");
                        WriteOption("skip", "<Migrator>");
                        Console.WriteLine("Überspringt den angegebenen Migrator. * kann als Platzhalter verwendet werden. Mehrfachverwendung möglich.");
                        WriteOption("include", "<Migrator>");
                        Console.WriteLine("Führt nur den angegebenen Migrator und die abhängigen Migrator aus. * kann als Platzhalter verwendet werden. Mehrfachverwendung möglich.");
                        WriteOption("passwordpattern", "<Muster>");
                        Console.WriteLine("Legt die Passwörter für Anmeldungen mit Benutzername und Kennwort entsprechend des Musters fest. Das Muster kann Platzhalter aus der Person enthalten, die entsprechend befüllt werden. An den Platzhalter kann ,, angehängt werden, um den Wert kleingeschrieben zu befüllen.");
#pragma warning disable CA1307 // Specify StringComparison
                        // Placeholders are listed by reflection: the name of every public string
                        // property of Person.
                        IEnumerable<string> personProperties = typeof(Person).GetProperties().Where(p => p.PropertyType == typeof(string)).Select(p => p.Name);
#pragma warning restore CA1307 // Specify StringComparison
                        Console.WriteLine();
                        Console.WriteLine("Verfügbare Platzhalter: {0}", string.Join(", ", personProperties));
                        Console.WriteLine();
                        Console.WriteLine("Beispiele:");
                        Console.WriteLine(" \"pass\"");
                        Console.WriteLine("\tSetzt für alle Benutzer das Kennwort \"pass\"");
                        Console.WriteLine(" \"{Vorname} {Nachname}\"");
                        Console.WriteLine("\tSetzt für alle Benutzer das Kennwort auf den Vor- und Nachnamen getrennt durch Leerzeichen.");
                        Console.WriteLine(" \"p_{Nachname,,}\"");
                        Console.WriteLine("\tSetzt für alle Benutzer das Kennwort auf \"p_\" gefolgt vom kleingeschriebenen Nachnamen.");
                        WriteOption("passwordfile", "<Pfad>");
                        Console.WriteLine("Liest die Passwörter für Anmeldungen mit Benutzername und Kennwort aus der angegebenen Datei. Die Datei sollte pro Zeile den Benutzernamen und das Kennwort getrennt durch Tab enthalten.");
                        Console.WriteLine("Beispiel:");
                        Console.WriteLine("Benutzer1\tPasswort1");
                        Console.WriteLine("Benutzer2\tPasswort2");
                        WriteOption("fixrtf");
                        Console.WriteLine("Wandelt in einer telroVik 4-Datenbank Text in Rich-Text-Feldern in Rich-Text um. Es muss nur die Verbindungszeichenfolge für das Ziel angegeben werden. Führen Sie diese Option nur dann aus, wenn die Umwandlung bei einer vorigen Migration nicht stattgefunden hat. Liegen bereits Daten im Rich-Text-Format vor, werden diese durch die Korrektur möglicherweise unbrauchbar.");
                        Console.WriteLine();
                        return 0;
                    case "check":
                        configuration.InitializerType = Initializer.InitializerType.Check;
                        selectedAction = true;
                        break;
                    case "skip":
                        // /skip and /include exclude each other: whichever kind appears second
                        // returns 1, in either order.
                        if (configuration.IncludeMigrators.Any())
                        {
                            Console.WriteLine("/skip und /include dürfen nicht gemischt werden.");
                            return 1;
                        }
                        // Each use adds one name, so repeated /skip options accumulate.
                        configuration.ExcludeMigrators.Add(args[argumentIndex++]);
                        break;
                    case "include":
                        if (configuration.ExcludeMigrators.Any())
                        {
                            Console.WriteLine("/skip und /include dürfen nicht gemischt werden.");
                            return 1;
                        }
                        configuration.IncludeMigrators.Add(args[argumentIndex++]);
                        break;
                    case "passwordpattern":
                        // /passwordpattern and /passwordfile set the same two fields, so the last
                        // one given wins.
                        configuration.LoginPasswordBehavior = DataMigrator.LoginPasswordBehavior.Pattern;
                        configuration.LoginPasswordString = args[argumentIndex++];
                        break;
                    case "passwordfile":
                        configuration.LoginPasswordBehavior = DataMigrator.LoginPasswordBehavior.File;
                        configuration.LoginPasswordString = args[argumentIndex++];
                        // The file is checked at parse time, with a relative path resolved against
                        // the working directory.
                        if (!System.IO.File.Exists(configuration.LoginPasswordString))
                        {
                            Console.WriteLine("Die angegebene Datei für Passwörter konnte nicht gefunden werden.");
                            return 1;
                        }
                        break;
                    // InitializeDatabase makes Initializer.Run enable automatic migrations before
                    // it creates the context for an import.
                    case "initialize":
                        configuration.InitializeDatabase = true;
                        break;
                    case "fixrtf":
                        configuration.InitializerType = Initializer.InitializerType.FixRichText;
                        selectedAction = true;
                        break;
                }
            }

            // Local helper for the usage text; it sets colors directly and ends with
            // Console.ResetColor instead of restoring an earlier color.
            void WriteOption(string option, string arguments = null)
            {
                Console.WriteLine();
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.Write("/");
                Console.Write(option);
                if (!string.IsNullOrEmpty(arguments))
                {
                    Console.ForegroundColor = ConsoleColor.DarkYellow;
                    Console.Write(" ");
                    Console.Write(arguments);
                }
                Console.ResetColor();
                Console.WriteLine();
            }

            // Computed before positional arguments are consumed. Example: "/check" alone gives
            // argumentIndex 1, equal to the length, so the run is interactive unless output is
            // redirected; "/check src" is not interactive.
            bool isInteractive = args.Length == argumentIndex && !Console.IsOutputRedirected;

            if (argumentIndex < args.Length)
            {
                // For the rich-text fix the first positional argument is the target; anything
                // after it is ignored.
                if (configuration.InitializerType == Initializer.InitializerType.FixRichText)
                {
                    configuration.TargetConnectionString = args[argumentIndex++];
                }
                else
                {
                    // Otherwise the first positional argument is the source and the next one, if
                    // any, the target. Example: "src tgt" sets both, and "src" alone leaves the
                    // target null, so the config-based factories apply.
                    configuration.SourceConnectionString = args[argumentIndex++];
                    configuration.TargetConnectionString = args.Length == argumentIndex ? null : args[argumentIndex];
                }
            }

            if (isInteractive)
            {
                // Keys other than 1, 2 or 3 redisplay the menu; 3 behaves like 1, although it is
                // not listed.
                while (!selectedAction)
                {
                    Console.WriteLine("Bitte wählen:");
                    Console.WriteLine(" 1  Bereitschaftsüberprüfung einer telroVik 3-Datenbank");
                    Console.WriteLine(" 2  Migration aus telroVik 3");

                    var keyPress = Console.ReadKey();
                    // Console.ReadKey echoes the pressed key, and a non-digit fails TryParse and
                    // loops again.
                    if (int.TryParse(keyPress.KeyChar.ToString(), out int selectedOption))
                        switch (selectedOption)
                        {
                            case 1:
                            case 3:
                                configuration.InitializerType = Initializer.InitializerType.Check;
                                selectedAction = true;
                                break;
                            case 2:
                                configuration.InitializerType = Initializer.InitializerType.Import;
                                selectedAction = true;
                                break;
                        }
                }
            }
            else if (configuration.InitializerType != Initializer.InitializerType.FixRichText && string.IsNullOrEmpty(configuration.SourceConnectionString))
            {
                Console.WriteLine("Geben Sie Parameter an, wenn Sie das Programm nicht im interaktiven Modus verwenden möchten.");
                return 1;
            }

            // Without /check or /fixrtf a non-interactive run defaults to Import; in interactive
            // mode the menu has already set the type.
            if (!selectedAction && !isInteractive)
                configuration.InitializerType = Initializer.InitializerType.Import;

            initializer = new Initializer(configuration);
            // Only Run is guarded; parsing errors above have already returned 1.
            try
            {
                initializer.Run();
            }
            catch (Exception ex)
            {
                using (new ConsoleForegroundColor(ConsoleColor.Red))
                {
                    Console.WriteLine();
                    Console.WriteLine("    ########################## FEHLER ##########################");
                    Console.WriteLine();
                    WriteException(ex);

                    // Each inner exception is printed one depth level deeper, so the chain reads
                    // outermost first.
                    Exception inner = ex.InnerException;
                    int depth = 0;

                    while (inner != null)
                    {
                        WriteException(inner, ++depth);
                        inner = inner.InnerException;
                    }

                    Console.WriteLine();
                }

                Console.WriteLine("Der Vorgang wurde abgebrochen.");
                // Waits for Enter in interactive mode so the error stays visible before the
                // program exits.
                if (isInteractive)
                {
                    Console.WriteLine("Drücken Sie ENTER zum Beenden.");
                    Console.ReadLine();
                }

                return 42;
            }

            // A successful interactive run also waits for Enter before returning 0.
            if (isInteractive)
                Console.ReadLine();

            return 0;
        }

        /// <summary>
        /// Depth sets both the dash prefix and the indent: depth 0 prints "&gt; *Type*", and depth
        /// 2 prints "--&gt; *Type*" with a two-space indent on the following lines.
        /// </summary>
        private static void WriteException(Exception ex, int depth = 0)
        {
            string prefix = depth > 0 ? new string('-', depth) : "";
            string indent = depth > 0 ? new string(' ', depth) : "";

            Console.WriteLine(prefix + "> *" + ex.GetType().Name + "*");

            // Subtracting depth and 6 leaves room for the prefix and the ">    " marker. Example:
            // a window width of 80 at depth 1 wraps at 73 characters. With redirected output the
            // limit is near int.MaxValue, so messages are not wrapped.
            int maxLength = (Console.IsOutputRedirected ? int.MaxValue : Console.WindowWidth) - depth - 6;
            if (ex.Message.Length > maxLength)
            {
                var lines = Split(ex.Message, maxLength);
                bool firstLine = true;
                foreach (string line in lines)
                {
                    if (firstLine)
                    {
                        Console.WriteLine(prefix + ">    " + line);
                        firstLine = false;
                    }
                    else
                    {
                        Console.WriteLine(indent + "     " + line);
                    }
                }
            }
            else
            {
                Console.WriteLine(prefix + ">    " + ex.Message);
            }

            // Names the declaring type and method from TargetSite, the method that threw.
            Console.WriteLine(indent + "  (in " + ex.TargetSite.DeclaringType.FullName + "." + ex.TargetSite.Name + ")");
            // Splits the stack trace on newlines and indents each later line by the depth plus
            // three spaces.
            Console.WriteLine(string.Join("\n" + indent + "   ", ex.StackTrace.Split('\n')));
        }

        /// <summary>
        /// Cuts input into fixed-size chunks, with a shorter last chunk. Example: length 10 and
        /// size 4 give Ceiling(2.5) = 3 chunks starting at 0, 4 and 8, the last one 10 − 8 = 2
        /// characters long.
        /// </summary>
        private static IEnumerable<string> Split(string input, int size)
        {
            return Enumerable.Range(0, (int)Math.Ceiling((double)input.Length / size))
                .Select(i => input.Substring(i * size, ((i + 1) * size) > input.Length ? input.Length - (i * size) : size));
        }
    }
}
