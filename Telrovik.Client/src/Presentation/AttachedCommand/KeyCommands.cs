/*
 * Attached properties that let markup bind a command to a UIElement's key release. Setting
 * KeyUpCommand hooks one KeyUp handler on the element. At each release, that handler reads the
 * command, the fixed parameter and two flags from the element. It then calls CanExecute and, if
 * that returns true, Execute. Because every value is read at event time, the parameter and flags
 * may be set before or after the command.
 */
using System.Windows;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.AttachedCommand
{
    /// <summary>
    /// Runs a command on key release, optionally passing the key event arguments instead of the
    /// fixed parameter.
    /// </summary>
    public class KeyCommands
    {
        /// <summary>
        /// Defaults to null. Every change to this value runs OnCommandChanged, which is the only
        /// place the KeyUp handler is attached.
        /// </summary>
        public static readonly DependencyProperty KeyUpCommandProperty = DependencyProperty.RegisterAttached("KeyUpCommand",
            typeof(ICommand),
            typeof(KeyCommands),
            new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetKeyUpCommand(DependencyObject d) => (ICommand)d.GetValue(KeyUpCommandProperty);

        public static void SetKeyUpCommand(DependencyObject d, ICommand value) => d.SetValue(KeyUpCommandProperty, value);

        /// <summary>
        /// The fixed argument passed to the command whenever the matching flag is false. With no
        /// value set it is null.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter",
            typeof(object),
            typeof(KeyCommands),
            new PropertyMetadata());

        public static object GetCommandParameter(DependencyObject d) => d.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(DependencyObject d, object value) => d.SetValue(CommandParameterProperty, value);

        /// <summary>
        /// When true, Execute receives the KeyEventArgs instead of the fixed parameter. Defaults to
        /// false.
        /// </summary>
        public static readonly DependencyProperty CommandParameterOnExecuteIsEventArgsProperty = DependencyProperty.RegisterAttached("CommandParameterOnExecuteIsEventArgs",
            typeof(bool),
            typeof(KeyCommands),
            new PropertyMetadata(false));

        public static object GetCommandParameterOnExecuteIsEventArgs(DependencyObject d) => d.GetValue(CommandParameterOnExecuteIsEventArgsProperty);

        public static void SetCommandParameterOnExecuteIsEventArgs(DependencyObject d, bool value) => d.SetValue(CommandParameterOnExecuteIsEventArgsProperty, value);

        /// <summary>
        /// When true, CanExecute receives the KeyEventArgs instead of the fixed parameter. Defaults
        /// to false.
        /// </summary>
        public static readonly DependencyProperty CommandParameterOnCanExecuteIsEventArgsProperty = DependencyProperty.RegisterAttached("CommandParameterOnCanExecuteIsEventArgs",
            typeof(bool),
            typeof(KeyCommands),
            new PropertyMetadata(false));

        public static object GetCommandParameterOnCanExecuteIsEventArgs(DependencyObject d) => d.GetValue(CommandParameterOnCanExecuteIsEventArgsProperty);

        public static void SetCommandParameterOnCanExecuteIsEventArgs(DependencyObject d, bool value) => d.SetValue(CommandParameterOnCanExecuteIsEventArgsProperty, value);


        /// <summary>
        /// Removes then adds so repeated changes leave one handler; true also catches keys already
        /// handled.
        /// </summary>
        public static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A target that is not a UIElement gets no handler, so the command never runs on it.
            if (d is UIElement element)
            {
                element.RemoveHandler(UIElement.KeyUpEvent, new KeyEventHandler(element_KeyUp));
                element.AddHandler(UIElement.KeyUpEvent, new KeyEventHandler(element_KeyUp), true);
            }
        }

        /// <summary>
        /// The two flags choose the argument separately for the check and for the run.
        /// </summary>
        private static void element_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender is UIElement element)
            {
                // If the command was later cleared to null, the handler stays attached but stops
                // here and does nothing.
                if (element.GetValue(KeyUpCommandProperty) is ICommand command)
                {
                    // Read on every release, so changing the parameter takes effect without
                    // re-hooking the handler.
                    var parameter = element.GetValue(CommandParameterProperty);
                    // Example: with the CanExecute flag true and the Execute flag false,
                    // CanExecute receives the KeyEventArgs while Execute receives the fixed
                    // parameter.
                    bool isEventArgsComandExecute = (bool)element.GetValue(CommandParameterOnCanExecuteIsEventArgsProperty);
                    bool isEventArgsCommandTo = (bool)element.GetValue(CommandParameterOnExecuteIsEventArgsProperty);
                    if (command != null)
                    {
                        // With the flag set, the command receives the KeyEventArgs and can inspect
                        // the key itself.
                        if (command.CanExecute(isEventArgsComandExecute ? e : parameter))
                        {
                            // Runs only on the same release whose CanExecute check returned true.
                            command.Execute(isEventArgsCommandTo ? e : parameter);
                        }
                    }
                }
            }
        }
    }
}
