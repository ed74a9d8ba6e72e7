using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Common
{
    /// <summary>
    /// Runs an action and reports a failure in a dialog instead of passing it on; the result tells
    /// whether the action succeeded. Faults of the server get the texts registered for them;
    /// failures of the connection are reported as such, other errors are also recorded in the
    /// <see cref="ExceptionStore"/>.
    /// </summary>
    internal class SafeExecutor
    {
        private readonly Window owner;
        private readonly List<(Type FaultType, string InstructionText, string Caption)> faults = new List<(Type, string, string)>();
        private (string InstructionText, string Caption, string Footer)? otherFaults;

        public SafeExecutor(Window owner = null)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Reports a fault with the given detail in a dialog with the given texts.
        /// </summary>
        public SafeExecutor OnFault<TFault>(string instructionText, string caption)
        {
            faults.Add((typeof(FaultException<TFault>), instructionText, caption));
            return this;
        }

        /// <summary>
        /// Reports every other fault of the server in a dialog with the given texts; without this,
        /// such faults are passed on.
        /// </summary>
        public SafeExecutor OnOtherFaults(string instructionText, string caption, string footer = null)
        {
            otherFaults = (instructionText, caption, footer);
            return this;
        }

        public bool TryExecute(Action action) => TryExecute(() =>
        {
            action();
            return true;
        }, out _);

        public bool TryExecute<T>(Func<T> func, out T result)
        {
            try
            {
                result = func();
                return true;
            }
            catch (Exception exception) when (Handle(exception))
            {
                result = default;
                return false;
            }
        }

        /// <summary>
        /// Runs the function; a reported failure gives the default value.
        /// </summary>
        public async Task<T> ExecuteAsync<T>(Func<Task<T>> func)
        {
            try
            {
                return await func();
            }
            catch (Exception exception) when (Handle(exception))
            {
                return default;
            }
        }

        public static bool Execute(Action action) => new SafeExecutor().OnOtherFaults("Die Aktion konnte nicht ausgeführt werden", "Fehler").TryExecute(action);

        public static async Task<bool> ExecuteAsync(Func<Task> action)
        {
            var executor = new SafeExecutor().OnOtherFaults("Die Aktion konnte nicht ausgeführt werden", "Fehler");
            return await executor.ExecuteAsync(async () =>
            {
                await action();
                return true;
            });
        }

        /// <summary>
        /// Reports the failure and returns true, or returns false when it is to be passed on.
        /// </summary>
        private bool Handle(Exception exception)
        {
            if (exception is OperationCanceledException)
                return false;
            string instructionText, caption, footer = null;
            if (exception is FaultException)
            {
                var registered = faults.Find(f => f.FaultType.IsInstanceOfType(exception));
                if (registered.FaultType != null)
                {
                    (instructionText, caption) = (registered.InstructionText, registered.Caption);
                }
                else if (otherFaults.HasValue)
                {
                    (instructionText, caption, footer) = otherFaults.Value;
                }
                else
                {
                    return false;
                }
            }
            else if (exception is CommunicationException || exception is TimeoutException)
            {
                (instructionText, caption) = ("Die Verbindung zum Server ist fehlgeschlagen", "Verbindungsfehler");
            }
            else
            {
                ExceptionStore.Save(exception);
                (instructionText, caption) = ("Es ist ein unerwarteter Fehler aufgetreten", "Fehler");
            }
            var dialog = new TaskDialog
            {
                Caption = caption,
                Icon = TaskDialogStandardIcon.Error,
                InstructionText = instructionText,
                Text = exception.Message,
                FooterText = footer
            };
            if (owner != null)
                dialog.OwnerWindowHandle = new WindowInteropHelper(owner).Handle;
            dialog.Show();
            return true;
        }
    }
}
