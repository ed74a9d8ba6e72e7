using System;

namespace Telrovik.DataInitializer.Helper
{
    /// <summary>
    /// Sets the console text colour for a using block and restores the previous colour on Dispose,
    /// including when the block throws.
    /// </summary>
    public sealed class ConsoleForegroundColor : IDisposable
    {
        public ConsoleForegroundColor(ConsoleColor color)
        {
            this.originalColor = Console.ForegroundColor;
            Console.ForegroundColor = color;
        }

        public void Dispose()
        {
            Console.ForegroundColor = this.originalColor;
        }

        private readonly ConsoleColor originalColor;
    }

    /// <summary>
    /// Gives some support for using Console for input and output.
    /// </summary>
    public static class ConsoleHelper
    {
        /// <summary>
        /// Prompts the user for a yes/no answer.
        /// </summary>
        /// <param name="text">The text output to prompt the user to enter the input.</param>
        /// <param name="standardValue">The value returned when the user enters nothing.</param>
        /// <returns>Returns <b>true</b> for y, yes, 1 or true, the standard value for an empty input, otherwise <b>false</b>.</returns>
        public static bool PromptForBool(string text, bool standardValue = true)
        {
            Console.WriteLine(text);
            if(standardValue)
            {
                Console.Write("[y], n:");
            }
            else
            {
                Console.Write("y, [n]:");
            }
            // ReadLine returns null at end of input. That counts as empty and yields the default.
            string input = Console.ReadLine();
            if (string.IsNullOrEmpty(input) || string.IsNullOrWhiteSpace(input))
                return standardValue;

            string inputLower = input.ToLower();

            // Any other non-empty answer counts as false.
            if (inputLower.Equals("y") || inputLower.Equals("yes") || inputLower.Equals("1") || inputLower.Equals("true"))
                return true;

            return false;
        }

        /// <summary>
        /// Prompts the user for input. Will trim the given user input.
        /// </summary>
        /// <param name="text">The text output to prompt the user to enter the input.</param>
        /// <param name="required">
        /// Specifies whether this input is required.
        /// If set to <b>true</b> the user has to enter a value to continue. Otherwise <b>false</b>.
        /// Default value is <b>true</b>.</param>
        /// <returns>Returns the trimmed input.</returns>
        public static string PromptForString(string text, bool required = true)
        {
            Console.Write(text + " ");
            string input = Console.ReadLine();
            // A required prompt repeats until something other than whitespace is entered. An
            // optional prompt returns an empty string for whitespace.
            if (string.IsNullOrEmpty(input) || string.IsNullOrWhiteSpace(input))
            {
                if (required)
                {
                    return PromptForString(text, required);
                }
            }

            return input.Trim();
        }

        /// <summary>
        /// Prompts the user for a password. Outputs an asterisk for every input.
        /// </summary>
        /// <param name="text">The text output to prompt the user to enter the password.</param>
        /// <returns>Returns the password.</returns>
        public static string PromptForPassword(string text)
        {
            ConsoleKeyInfo keyInfo;
            string pass = "";
            Console.Write(text + " ");
            do
            {
                // Reads without echo so only asterisks appear. Backspace removes the last
                // character and erases one asterisk with "\b \b".
                keyInfo = Console.ReadKey(true);
                if (keyInfo.Key == ConsoleKey.Backspace)
                {
                    if (pass.Length > 0)
                    {
                        pass = pass.Substring(0, (pass.Length - 1));
                        Console.Write("\b \b");
                    }
                }
                else if (keyInfo.Key != ConsoleKey.Enter)
                {
                    pass += keyInfo.KeyChar.ToString();
                    Console.Write("*");
                }
                
            } while (keyInfo.Key != ConsoleKey.Enter);

            Console.WriteLine();
            return pass;
        }
    }
}
