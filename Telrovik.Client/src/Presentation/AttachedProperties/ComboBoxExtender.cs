/*
 * Attached Brush that recolours a ComboBox by reaching into its template's visual tree. It sets
 * the Border named "templateRoot" to the brush and makes the one named "border" transparent.
 * Before the combo box has loaded, its template visuals cannot be searched yet, so the change
 * waits for the Loaded event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.AttachedProperties
{
    public class ComboBoxExtender
    {
        public static DependencyProperty BorderBackgroundProperty = DependencyProperty.RegisterAttached(
            "BorderBackground",
            typeof(Brush),
            typeof(ComboBoxExtender),
            new PropertyMetadata(OnBorderBackgroundChanged)
            );

        private static void OnBorderBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ComboBox comboBox)
            {
                // A null value casts to a null brush and is applied as such.
                Brush newBrush = (Brush)e.NewValue;
                if (!comboBox.IsLoaded)
                {
                    // The handler is declared before it is assigned so that the lambda can
                    // unsubscribe itself, which makes it run once per set. If the value is set
                    // twice before load, both handlers run in order and the last brush wins.
                    RoutedEventHandler handler = null;
                    handler = (object s, RoutedEventArgs ev) =>
                    {
                        comboBox.Loaded -= handler;
                        OnComboBoxLoaded(s, ev, newBrush);
                    };
                    comboBox.Loaded += handler;
                }
                else
                {
                    ChangeBackgroundOfBorders(comboBox, newBrush);
                }
            }
        }

        public static Brush GetBorderBackground(ComboBox obj)
        {
            return (Brush)obj.GetValue(BorderBackgroundProperty);
        }

        public static void SetBorderBackground(ComboBox obj, Brush value)
        {
            obj.SetValue(BorderBackgroundProperty, value);
        }

        private static void OnComboBoxLoaded(object sender, RoutedEventArgs e, Brush newBrush)
        {
            var comboBox = (ComboBox)sender;
            comboBox.Loaded -= (object s, RoutedEventArgs ev) => OnComboBoxLoaded(s, ev, newBrush);

            ChangeBackgroundOfBorders(comboBox, newBrush);
        }

        private static void ChangeBackgroundOfBorders(ComboBox comboBox, Brush brush)
        {
            // Both borders must exist, or nothing changes. Single throws if more than one Border
            // with the same name is found in the tree.
            var borders = comboBox.FindVisualChildren<Border>();
            if (borders.Any(b => b.Name == "border"))
            {
                if (borders.Any(b => b.Name == "templateRoot"))
                {
                    borders.Single(b => b.Name == "border").Background = Brushes.Transparent;
                    borders.Single(b => b.Name == "templateRoot").Background = brush;
                }
            }
        }
    }
}
