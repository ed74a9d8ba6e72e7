/*
 * Separates a single click from a double click on any UIElement, using one DispatcherTimer per
 * element that is kept in a private attached property. The first left-button release starts the
 * timer, set to the system double-click time. If a second release comes while the timer still
 * runs, the timer stops and the double-click command runs instead. Otherwise the Tick handler
 * stops the timer and runs the click command, so single clicks always run one interval late. Both
 * command properties share OnCommandChanged, which attaches the release handler and creates the
 * timer once.
 */
using System.Windows;
using System.Windows.Input;
using Telrovik.Client.Extensions;

namespace Telrovik.Client.Presentation.AttachedCommand
{
    static class CombinedClickCommands
    {
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.RegisterAttached("ClickCommand",
            typeof(ICommand),
            typeof(CombinedClickCommands),
            new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetClickCommand(DependencyObject d) => (ICommand)d.GetValue(ClickCommandProperty);

        public static void SetClickCommand(DependencyObject d, ICommand value) => d.SetValue(ClickCommandProperty, value);

        public static readonly DependencyProperty ClickCommandParameterProperty = DependencyProperty.RegisterAttached("ClickCommandParameter",
            typeof(object),
            typeof(CombinedClickCommands));

        public static object GetClickCommandParameter(DependencyObject d) => d.GetValue(ClickCommandParameterProperty);

        public static void SetClickCommandParameter(DependencyObject d, object value) => d.SetValue(ClickCommandParameterProperty, value);

        public static readonly DependencyProperty DoubleClickCommandProperty = DependencyProperty.RegisterAttached("DoubleClickCommand",
            typeof(ICommand),
            typeof(CombinedClickCommands),
            new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetDoubleClickCommand(DependencyObject d) => (ICommand)d.GetValue(DoubleClickCommandProperty);

        public static void SetDoubleClickCommand(DependencyObject d, ICommand value) => d.SetValue(DoubleClickCommandProperty, value);

        public static readonly DependencyProperty DoubleClickCommandParameterProperty = DependencyProperty.RegisterAttached("DoubleClickCommandParameter",
            typeof(object),
            typeof(CombinedClickCommands));

        public static object GetDoubleClickCommandParameter(DependencyObject d) => d.GetValue(DoubleClickCommandParameterProperty);

        public static void SetDoubleClickCommandParameter(DependencyObject d, object value) => d.SetValue(DoubleClickCommandParameterProperty, value);

        /// <summary>
        /// This serves both command properties. Setting either one is enough to enable the delayed
        /// handling for the element.
        /// </summary>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement uiElement)
            {
                // Removing before adding keeps at most one handler even when both properties are
                // set, because the two changes call this twice.
                uiElement.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Element_DelayedMouseLeftButtonUp));
                uiElement.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Element_DelayedMouseLeftButtonUp), true);

                // The timer is built only the first time. Later changes reuse it, and the Tick
                // lambda reads ClickCommandProperty at tick time, so a replaced command is still
                // found.
                var timer = uiElement.GetClickWaitTimer();
                if (timer == null)
                {
                    // IsEnabled false keeps the timer idle until the first release starts it.
                    timer = new System.Windows.Threading.DispatcherTimer() { IsEnabled = false };
                    // GetDoubleClickTime gives the system double-click interval in milliseconds.
                    // For example, 500 becomes an interval of half a second.
                    timer.Interval = new System.TimeSpan(0, 0, 0, 0, (int)NativeMethods.GetDoubleClickTime());
                    timer.Tick += (s, args) =>
                    {
                        // Stopping first makes each started wait produce at most one tick, and
                        // therefore one click command.
                        timer.Stop();
                        if (uiElement.GetValue(ClickCommandProperty) is ICommand command)
                        {
                            var parameter = uiElement.GetValue(ClickCommandParameterProperty);
                            if (command.CanExecute(parameter))
                            {
                                command.Execute(parameter);
                            }
                        }
                    };
                    uiElement.SetClickWaitTimer(timer);
                }
            }
        }

        /// <summary>
        /// This is registered under the name "Timer" and is reached only through the private
        /// extension helpers below. It is not exposed to XAML.
        /// </summary>
        private static readonly DependencyProperty ClickWaitTimer = DependencyProperty.RegisterAttached("Timer", typeof(System.Windows.Threading.DispatcherTimer), typeof(CombinedClickCommands));

        private static void Element_DelayedMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is UIElement element)
            {
                // The timer is never null here, because this handler is attached only in
                // OnCommandChanged, which stores a timer before returning.
                var timer = element.GetClickWaitTimer();
                // A running timer means an earlier release fell within the interval. With a 500 ms
                // interval, releases at 0 and 300 ms run the double-click command. Releases at 0
                // and 700 ms run the click command at 500 ms, and the second release then starts a
                // new wait.
                if (timer.IsEnabled)
                {
                    timer.Stop();
                    if (element.GetValue(DoubleClickCommandProperty) is ICommand command)
                    {
                        var parameter = element.GetValue(DoubleClickCommandParameterProperty);
                        if (command.CanExecute(parameter))
                        {
                            command.Execute(parameter);
                        }
                    }
                }
                else
                {
                    // After a double click the timer is stopped, so a third quick release starts a
                    // fresh wait. A triple click therefore gives a double click followed by a
                    // single click.
                    timer.Start();
                }
            }
        }

        private static System.Windows.Threading.DispatcherTimer GetClickWaitTimer(this DependencyObject obj)
        {
            return (System.Windows.Threading.DispatcherTimer)obj.GetValue(ClickWaitTimer);
        }

        private static void SetClickWaitTimer(this DependencyObject obj, System.Windows.Threading.DispatcherTimer timer)
        {
            obj.SetValue(ClickWaitTimer, timer);
        }
    }
}
