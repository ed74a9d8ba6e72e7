/*
 * Attached property that makes a control select all the text of a TextBox or PasswordBox whenever
 * keyboard focus lands in it. It subscribes to GotKeyboardFocus while true and unsubscribes when
 * false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.Behaviors
{
    public class SelectTextOnKeyboardFocus : DependencyObject
    {
        public static readonly DependencyProperty ActiveProperty =
            DependencyProperty.RegisterAttached("Active", typeof(bool), typeof(SelectTextOnKeyboardFocus), new PropertyMetadata(false, ActivePropertyChanged));
        
        private static void ActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control control)
            {
                // A non-bool or false value takes the unsubscribe branch; removing a handler that
                // was never added has no effect.
                if (e.NewValue is bool active ? active : false)
                {
                    control.GotKeyboardFocus += OnKeyboardFocusSelectText;
                }
                else
                {
                    control.GotKeyboardFocus -= OnKeyboardFocusSelectText;
                }
            }
        }

        private static void OnKeyboardFocusSelectText(object sender, KeyboardFocusChangedEventArgs e)
        {
            // OriginalSource is checked rather than sender because GotKeyboardFocus bubbles: set
            // on a container, the handler also runs when focus enters any descendant text box.
            if (e.OriginalSource is TextBox textBox)
            {
                textBox?.SelectAll();
            }
            else if(e.OriginalSource is PasswordBox passwordBox)
            {
                passwordBox?.SelectAll();
            }
        }

        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static bool GetActive(DependencyObject @object)
        {
            return (bool)@object.GetValue(ActiveProperty);
        }

        public static void SetActive(DependencyObject @object, bool value)
        {
            @object.SetValue(ActiveProperty, value);
        }
    }
}
