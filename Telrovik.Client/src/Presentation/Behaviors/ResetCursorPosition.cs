/*
 * Attached property that, when switched to true on a ScrollViewer whose templated parent is a
 * TextBox, moves the caret to the start and clears any selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.Behaviors
{
    public class ResetCursorPosition : DependencyObject
    {
        public static readonly DependencyProperty ActiveProperty =
        DependencyProperty.RegisterAttached("Active", typeof(bool), typeof(ResetCursorPosition), new PropertyMetadata(false, ActivePropertyChanged));

        private static void ActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to true acts, and setting false does nothing. WPF raises no change
            // callback for a repeated true, so each reset needs a false-to-true transition.
            if (e.NewValue is bool isEnabled && isEnabled)
            {
                DependencyObject parent = (d as ScrollViewer)?.TemplatedParent;
                if (parent is TextBox textBox)
                {
                    textBox.SelectionStart = 0;
                    textBox.SelectionLength = 0;
                }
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
