/*
 * Code-behind of the key-values editor. Pasting into a SearchableComboBox hands the input to
 * PasteHandler, which adds entries through the row collection's AddCommand. Pressing Up or Down in
 * a row field moves focus to the matching field of the neighbouring item. That field is found by
 * name for "Wert" and by grid column for every other field.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Interaction logic for VerteilungsschlüsselEditorControl.xaml
    /// </summary>
    public partial class VerteilungsschlüsselEditorControl : UserControl
    {
        public VerteilungsschlüsselEditorControl()
        {
            InitializeComponent();
        }

        private void PasteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (sender is SearchableComboBox combo)
            {
                // The nearest ItemsControl above the combo carries the
                // SchlüsselwerteCollectionItem whose AddCommand receives each pasted value.
                var items = combo.FindUpVisualTree<ItemsControl>();
                var data = (SchlüsselwerteCollectionItem)items.DataContext;
                ICommand cmd = data.AddCommand;
                PasteHandler.Paste(combo
                    , 3
                    , e
                    , s => cmd.Execute(s)
                );
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Each "is var" pattern always matches, so the condition only tests the key and that
            // the sender is a FrameworkElement. The later clauses just name values.
            if ((e.Key == Key.Down || e.Key == Key.Up)
                && sender is FrameworkElement tb
                && tb.FindUpVisualTree<ItemsControl>() is var itemsControl
                && itemsControl.ItemContainerGenerator.Items.IndexOf(tb.DataContext)
               is var index
                && (e.Key == Key.Up ? -1 : 1)
               is var direction
                && index + direction
               is var otherIndex)
            {
                // Keeps focus inside the list. From index 0, Up gives -1; from index 4 of 5 items,
                // Down gives 5, which equals Count. Both cases return.
                if (otherIndex == itemsControl.Items.Count || otherIndex < 0)
                    return;
                // Assumes the row template's root visual is a Grid.
                var container = (Grid)VisualTreeHelper.GetChild(itemsControl.ItemContainerGenerator.ContainerFromIndex(otherIndex), 0);
                UIElement newEle = null;
                // "Wert" fields sit in a nested Grid, so they are matched by name there. Other
                // fields are matched by Grid.Column in the row's root Grid.
                if (tb.Name == "Wert")
                {
                    newEle = container.Children.OfType<Grid>().FirstOrDefault()
                                              .Children.OfType<UIElement>()
                                              .FirstOrDefault(c => c.GetValue(FrameworkElement.NameProperty)
                                                                    .Equals(tb.Name));
                }
                else
                {
                    newEle = container.Children.OfType<UIElement>()
                                              .FirstOrDefault(c => c.GetValue(Grid.ColumnProperty)
                                                                    .Equals((int)tb.GetValue(Grid.ColumnProperty)));
                }

                newEle?.Focus();

                // Only a TextBox target gets its text selected and the key marked handled. For
                // other targets the key keeps its default handling.
                if (newEle is TextBox textBox)
                {
                    textBox.SelectAll();
                    e.Handled = true;
                }
            }
        }
    }
}
