/*
 * Forwards key down and key up events from the whole window that hosts a UserControl to the
 * control's DataContext, when that context implements IWatchesKeyUpDown. The handlers are added to
 * the window on Loaded and removed on Unloaded. The window is kept in a field between those two
 * calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Telrovik.Client.Presentation.Behaviors
{
    internal class DataContextWatchesKeyUpDownBehavior : Behavior<UserControl>
    {
        private DependencyObject keyHandlerElement;

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += OnLoaded;
            this.AssociatedObject.Unloaded += OnUnloaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Handlers go on the hosting window rather than the control, so keys are seen wherever
            // focus sits inside that window.
            keyHandlerElement = Window.GetWindow(AssociatedObject);
            Keyboard.AddKeyDownHandler(keyHandlerElement, KeyDownHandler);
            Keyboard.AddKeyUpHandler(keyHandlerElement, KeyUpHandler);
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Keyboard.RemoveKeyDownHandler(keyHandlerElement, KeyDownHandler);
            Keyboard.RemoveKeyUpHandler(keyHandlerElement, KeyUpHandler);
        }

        void KeyDownHandler(object sender, KeyEventArgs e)
        {
            // The DataContext is read on every key event, so a replaced DataContext takes effect
            // at once. A context without the interface just ignores keys.
            var watcher = this.AssociatedObject.DataContext as IWatchesKeyUpDown;
            watcher?.OnKeyDown(sender, e);
        }

        void KeyUpHandler(object sender, KeyEventArgs e)
        {
            var watcher = this.AssociatedObject.DataContext as IWatchesKeyUpDown;
            watcher?.OnKeyUp(sender, e);
        }
    }
}
