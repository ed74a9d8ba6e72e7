/*
 * Pastes clipboard CSV data into a list of rows whose cells hold SearchableComboBox and text box
 * editors. Paste first calls addCommand once for each clipboard line after the first. It then
 * waits for the dispatcher to go idle so the new rows get containers. After that it parses the
 * rows, writing each one from the row that owns the given combo box and moving to later cells in
 * tab order. GetNextTab drives WPF's internal KeyboardNavigation through reflection, briefly
 * switching its navigation property to tab navigation and restoring it afterwards.
 */
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.WpfHelpers;
using Microsoft.VisualBasic.FileIO;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Telrovik.Client.Common {
    internal static class PasteHandler {
        /// <summary>
        /// e is marked handled only when the clipboard holds CSV data; otherwise nothing is
        /// changed. availableColumnCount decides, for each row, whether its fields spread across
        /// cells or are joined into one.
        /// </summary>
        public static void Paste(SearchableComboBox searchableComboBox, int availableColumnCount, ExecutedRoutedEventArgs e, Action<object> addCommand) {
            if (Clipboard.ContainsData(DataFormats.CommaSeparatedValue)) {
                string clipboardText = Clipboard.GetData(DataFormats.CommaSeparatedValue).ToString();
                bool isHeaderRow = true;
                StringReader tr = new StringReader(clipboardText);

                ItemsControl dataTemplateItemsControl = VisualHelper.FindUpVisualTree<ItemsControl>(searchableComboBox);
                ContentPresenter contentPresenter = VisualHelper.FindUpVisualTree<ContentPresenter>(searchableComboBox);
                // Index of the row holding the starting combo box; each later parsed row
                // increments it to reach the next container.
                int currentItemIndex = dataTemplateItemsControl.ItemContainerGenerator.IndexFromContainer(contentPresenter);
                FrameworkElement currentElement = searchableComboBox;

                using (TextFieldParser parser = new TextFieldParser(tr)) {
                    parser.TextFieldType = FieldType.Delimited;
                    // Splits on the current culture's list separator, for example ',' under en-US
                    // or ';' under de-DE.
                    parser.SetDelimiters(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    parser.HasFieldsEnclosedInQuotes = true;
                    parser.TrimWhiteSpace = true;

                    // A second reader over the same text only counts lines. With three clipboard
                    // lines the first is skipped and addCommand runs twice, adding one row for
                    // each clipboard row after the first.
                    StringReader reader = new StringReader(clipboardText);
                    reader.ReadLine();
                    while (reader.ReadLine() != null) {
                        addCommand.Invoke(searchableComboBox.DataContext);
                    }

                    // For the UI to actually process the added DocumentItem beforehand, the following code has to run in the dispatcher thread
                    // asynchronously at a low priority to let waiting dispatcher tasks like UI updates run first.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => { })).Wait();

                    while (!parser.EndOfData) {
                        // The first parsed row goes into the row that already holds
                        // searchableComboBox. Every later row moves to the next item container and
                        // starts at its first SearchableComboBox.
                        if (isHeaderRow) {
                            isHeaderRow = false;
                        }
                        else {
                            currentItemIndex++;
                            // Relies on the idle wait above having let the containers of the newly
                            // added rows be generated.
                            currentElement = ((ContentPresenter)dataTemplateItemsControl.ItemContainerGenerator.ContainerFromIndex(currentItemIndex)).FindVisualChildren<SearchableComboBox>().First();                            
                        }
                        string[] fields = parser.ReadFields();
                        // Fill the fields into the corresponding grid cells if they fit. Otherwise paste them into the current cell.
                        if (fields.Length <= availableColumnCount) {
                            // Example: with availableColumnCount 4 and the row a;b;c, the three
                            // values go to the start element and the next two tab stops. A row
                            // with five fields would instead be joined as "a b c d e" into the
                            // current element.
                            for (int i = 0; i < fields.Length; i++) {
                                if (i > 0) {
                                    // Determine the next element before editing the connected property to make sure the binding can update the target.
                                    // Determining the previous element with GetNextTab(currentElement, false) always results in null.
                                    currentElement = (FrameworkElement)GetNextTab(currentElement);
                                }
                                SearchableComboBox searchableComboBoxElement = currentElement as SearchableComboBox;
                                if (searchableComboBoxElement != null) {
                                    searchableComboBoxElement.SetText(fields[i]);
                                }
                                else {
                                    // Empty fields leave text boxes untouched, whereas combo boxes
                                    // always receive SetText, even with an empty value.
                                    if (fields[i] != string.Empty) {
                                        currentElement.SetValue(TextBox.TextProperty, fields[i]);
                                        // Pushes the value to the bound source right away instead
                                        // of waiting for the binding's own update trigger.
                                        currentElement.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                                    }
                                }
                            }
                        }
                        else {
                            ((TextBox)currentElement).Text = string.Join(" ", fields);
                        }
                    }
                    // After focusing on the SearchableComboBox of the last line, the cell drops out of edit mode and the cell content is messed up.
                    // To prevent this, it is focused on the last cell instead.
                    currentElement.Focus();
                }
                e.Handled = true;
            }
        }


        /// <summary>
        /// Resolves the non-public GetGroupParent overload taking (DependencyObject, bool) once;
        /// this handle and the two below are shared by every call.
        /// </summary>
        private static readonly MethodInfo getGroupParentMethod = typeof(KeyboardNavigation).GetMethod("GetGroupParent",
                                                                                                       BindingFlags.NonPublic | BindingFlags.Instance,
                                                                                                       null,
                                                                                                       new Type[] { typeof(DependencyObject), typeof(bool) },
                                                                                                       new ParameterModifier[0]);

        private static readonly MethodInfo getNextTabMethod = typeof(KeyboardNavigation).GetMethod("GetNextTab", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// The field whose value GetNextTab swaps so the traversal follows tab navigation.
        /// </summary>
        private static readonly FieldInfo navigationPropertyField = typeof(KeyboardNavigation).GetField("_navigationProperty", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Fetched through reflection from FrameworkElement's non-public static property on every
        /// access.
        /// </summary>
        private static KeyboardNavigation KeyboardNavigation =>
            (KeyboardNavigation)typeof(FrameworkElement).GetProperty("KeyboardNavigation", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        private static DependencyObject GetGroupParent(DependencyObject e, bool includeCurrent) {
            return getGroupParentMethod.Invoke(KeyboardNavigation, new object[] { e, includeCurrent }) as DependencyObject;
        }

        public static DependencyObject GetNextTab(DependencyObject currentElement) {
            object navigationProperty = navigationPropertyField.GetValue(KeyboardNavigation);
            try {
                // Pointing the traversal at TabNavigationProperty makes the internal GetNextTab
                // follow tab order. The finally block restores the saved value even if the invoke
                // throws.
                navigationPropertyField.SetValue(KeyboardNavigation, KeyboardNavigation.TabNavigationProperty);

                // The group parent is looked up with includeCurrent set to true, so the element
                // itself can count as the group parent.
                return (DependencyObject)getNextTabMethod.Invoke(KeyboardNavigation, new object[] { currentElement, GetGroupParent(currentElement, true), false });
            }
            finally {
                navigationPropertyField.SetValue(KeyboardNavigation, navigationProperty);
            }
        }
    }
}
