/*
 * Attached properties that let XAML bind an ICommand and a parameter to a left-button release or a
 * left double click on any Control. Setting a command property attaches a static handler to the
 * control. At event time the handler reads the command and parameter from that control, checks
 * CanExecute and then executes. Handlers are added with handledEventsToo true, so they still run
 * when the control itself marks the mouse event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.AttachedCommand
{
    static class ClickCommands
    {
        /// <summary>
        /// Only a change of this value attaches the handler, and the attachment only happens when
        /// the target is a Control. Clearing the command back to null leaves the handler in place,
        /// and it then finds no command and does nothing.
        /// </summary>
        public static readonly DependencyProperty LeftClickCommandProperty = DependencyProperty.RegisterAttached("LeftClickCommand",
            typeof(ICommand),
            typeof(ClickCommands),
            new PropertyMetadata(null, OnClickCommandChanged));


        public static ICommand GetLeftClickCommand(DependencyObject d) => (ICommand)d.GetValue(LeftClickCommandProperty);

        public static void SetLeftClickCommand(DependencyObject d, ICommand value) => d.SetValue(LeftClickCommandProperty, value);

        /// <summary>
        /// This property has no change callback, so setting only the parameter attaches nothing. It
        /// is read fresh on each release, so a bound parameter that changes later is picked up.
        /// </summary>
        public static readonly DependencyProperty LeftClickCommandParameterProperty = DependencyProperty.RegisterAttached("LeftClickCommandParameter",
            typeof(object),
            typeof(ClickCommands));

        public static object GetLeftClickCommandParameter(DependencyObject d) => d.GetValue(LeftClickCommandParameterProperty);

        public static void SetLeftClickCommandParameter(DependencyObject d, object value) => d.SetValue(LeftClickCommandParameterProperty, value);

        /// <summary>
        /// Delegates built from the same static method compare equal, so RemoveHandler drops any
        /// earlier subscription before AddHandler. Without it, setting the command three times
        /// would run it three times per click.
        /// </summary>
        public static void OnClickCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control control)
            {
                control.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Element_MouseLeftButtonUp));
                control.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Element_MouseLeftButtonUp), true);
            }
        }

        /// <summary>
        /// This fires on every left-button release, including both releases of a double click. A
        /// control that carries both commands therefore also runs the click command twice on a
        /// double click.
        /// </summary>
        private static void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Control control)
            {
                if (control.GetValue(LeftClickCommandProperty) is ICommand command)
                {
                    var parameter = control.GetValue(LeftClickCommandParameterProperty);
                    if (command.CanExecute(parameter))
                    {
                        command.Execute(parameter);
                    }
                }
            }
        }


        public static readonly DependencyProperty DoubleClickCommandProperty = DependencyProperty.RegisterAttached("DoubleClickCommand",
            typeof(ICommand),
            typeof(ClickCommands),
            new PropertyMetadata(null, OnDoubleClickCommandChanged));

        public static ICommand GetDoubleClickCommand(DependencyObject d) => (ICommand)d.GetValue(DoubleClickCommandProperty);

        public static void SetDoubleClickCommand(DependencyObject d, ICommand value) => d.SetValue(DoubleClickCommandProperty, value);

        public static readonly DependencyProperty DoubleClickCommandParameterProperty = DependencyProperty.RegisterAttached("DoubleClickCommandParameter",
            typeof(object),
            typeof(ClickCommands));

        public static object GetDoubleClickCommandParameter(DependencyObject d) => d.GetValue(DoubleClickCommandParameterProperty);

        public static void SetDoubleClickCommandParameter(DependencyObject d, object value) => d.SetValue(DoubleClickCommandParameterProperty, value);

        /// <summary>
        /// This mirrors OnClickCommandChanged, with the same remove-then-add step to keep one
        /// subscription per control.
        /// </summary>
        private static void OnDoubleClickCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control control)
            {
                control.RemoveHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(Element_MouseDoubleClick));
                control.AddHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(Element_MouseDoubleClick), true);
            }
        }

        private static void Element_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // MouseDoubleClick is raised for any mouse button. For example, a right double click
            // has ChangedButton Right and is ignored here.
            if (sender is Control control && e.ChangedButton == MouseButton.Left)
            {
                if (control.GetValue(DoubleClickCommandProperty) is ICommand command)
                {
                    var parameter = control.GetValue(DoubleClickCommandParameterProperty);
                    if (command.CanExecute(parameter))
                    {
                        command.Execute(parameter);
                    }
                }
            }
        }




    }
}
