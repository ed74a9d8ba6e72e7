/*
 * Attached property that lets a click on a TextBlock label focus the input beside it in the same
 * Grid. While true, a PreviewMouseLeftButtonDown handler takes the label's parent Grid and walks
 * its children, unwrapping ContentPresenters and recursing into nested Grids. It then focuses and
 * selects text boxes, date pickers and editable combo boxes, or toggles check boxes.
 */
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.WpfHelpers;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.Behaviors
{
    public class SelectTextOnLabelClick : DependencyObject
    {
        public static readonly DependencyProperty ActiveProperty =
        DependencyProperty.RegisterAttached("Active", typeof(bool), typeof(SelectTextOnLabelClick), new PropertyMetadata(false, ActivePropertyChanged));
        
        private static void ActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                if (e.NewValue is bool active ? active : false)
                {
                    element.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
                }
                else
                {
                    element.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
                }
            }
        }

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a TextBlock whose logical Parent is a Grid starts the search; other senders are
            // ignored, even though the property can be set on any UIElement.
            if ((sender as TextBlock)?.Parent is Grid grid)
            {
                SelectContent(e, grid);
            }
        }

        private static void SelectContent(MouseButtonEventArgs e, Grid grid)
        {
            // The loop does not stop at a match, so every input it finds is acted on in turn, and
            // the last one focused keeps focus.
            foreach (UIElement child in grid?.Children)
            {
                object visual =  child;
                if (visual is ContentPresenter contentPresenter)
                {
                    // A SearchableComboBox in the presenter's visual tree takes precedence;
                    // otherwise the presenter's Content is examined.
                    visual = contentPresenter.FindVisualChildren<SearchableComboBox>().FirstOrDefault() ?? contentPresenter.Content;
                }

                if (visual is Grid g)
                {
                    SelectContent(e, g);
                }
                else
                {
                    if (visual is TextBox textBox)
                    {
                        textBox.Focus();
                        textBox.SelectAll();
                        e.Handled = true;
                    }
                    else if (visual is DatePicker datePicker)
                    {
                        // A DatePicker's editable text lives in its template, so the first
                        // DatePickerTextBox in its visual tree is used; the null checks cover a
                        // picker without one.
                        DatePickerTextBox datePickerTextBox = datePicker.FindVisualChildren<DatePickerTextBox>().FirstOrDefault();
                        datePickerTextBox?.Focus();
                        datePickerTextBox?.SelectAll();
                        e.Handled = true;
                    }
                    else if(visual is CheckBox checkBox)
                    {
                        if(checkBox.IsEnabled)
                        {
                            checkBox.Focus();
                            // IsChecked is a nullable bool: true and false swap, and null stays
                            // null. A disabled box is left alone, but the click is still handled.
                            checkBox.IsChecked = !checkBox.IsChecked;
                        }
                        e.Handled = true;
                    }
                    else if(visual is ComboBox comboBox)
                    {
                        comboBox.Focus();
                        // PART_EditableTextBox exists only in an editable template, so a
                        // non-editable combo box is focused but the click is not marked handled.
                        if (comboBox.Template.FindName("PART_EditableTextBox", comboBox) is TextBox box)
                        {
                            box.Focus();
                            box.SelectAll();
                            e.Handled = true;
                        }
                    }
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
