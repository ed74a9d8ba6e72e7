/*
 * Adds attached properties that extend WPF DataGrids and their rows with behaviour set from XAML.
 * Setting CanUserHideColumns builds a per-grid ColumnItem list stored in ColumnItemCollection,
 * either on load or at once if the grid is already loaded. Every column header then gets a context
 * menu of those items plus an entry that opens the ColumnSelector dialog, and both paths write
 * visibility through DataGridColumnExtender flags and refuse to leave no column checked.
 * BindableColumns replaces the grid's columns and reruns that setup. Other properties start
 * editing on cell change, supply new rows, and map Left, Right and Enter on rows to expanding,
 * parent navigation and the double-click command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.AttachedCommand;
using Telrovik.Client.Presentation.WpfHelpers;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Presentation.AttachedProperties
{
    using System.Windows.Threading;
    using List;

    public static class DataGridExtender
    {
        /// <summary>
        /// Gets or sets the maximum initial column with.
        /// </summary>
        /// <value>The maximum initial column width.</value>
        public static readonly DependencyProperty MaxInitialColumnWidthProperty = DependencyProperty.RegisterAttached(nameof(GetMaxInitialColumnWidth).Substring(3), typeof(double?), typeof(DataGridExtender));

        /// <summary>
        /// Gets the maximum initial column width.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>System.Nullable&lt;System.Double&gt;.</returns>
        public static double? GetMaxInitialColumnWidth(DataGrid obj)
        {
            return (double?)obj.GetValue(MaxInitialColumnWidthProperty);
        }

        /// <summary>
        /// Sets the maximum initial column width.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="value">The value.</param>
        public static void SetMaxInitialColumnWidth(DataGrid obj, double? value)
        {
            obj.SetValue(MaxInitialColumnWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the column configurations.
        /// </summary>
        /// <value>The column configurations.</value>
        public static readonly DependencyProperty ColumnConfigurationsProperty = DependencyProperty.RegisterAttached(nameof(GetColumnConfigurations).Substring(3), typeof(IDictionary<string, ColumnConfiguration>), typeof(DataGridExtender));

        /// <summary>
        /// Gets the column configurations.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>IDictionary&lt;System.String, ColumnConfiguration&gt;.</returns>
        public static IDictionary<string, ColumnConfiguration> GetColumnConfigurations(DataGrid obj)
        {
            return (IDictionary<string, ColumnConfiguration>)obj.GetValue(ColumnConfigurationsProperty);
        }

        /// <summary>
        /// Sets the column configurations.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="value">The value.</param>
        public static void SetColumnConfigurations(DataGrid obj, IDictionary<string, ColumnConfiguration> value)
        {
            obj.SetValue(ColumnConfigurationsProperty, value);
        }

        /// <summary>
        /// The can user hide columns property
        /// </summary>
        public static readonly DependencyProperty CanUserHideColumnsProperty = DependencyProperty.RegisterAttached(nameof(GetCanUserHideColumns).Substring(3), typeof(bool), typeof(DataGridExtender), new UIPropertyMetadata(false, OnCanUserHideColumnsChanged));

        /// <summary>
        /// Returns whether the datagrid can hide columns
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        public static bool GetCanUserHideColumns(DataGrid obj)
        {
            return (bool)obj.GetValue(CanUserHideColumnsProperty);
        }

        /// <summary>
        /// Sets whether the datagrid can hide columns
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="value">True if columns can be hidden, false if not.</param>
        public static void SetCanUserHideColumns(DataGrid obj, bool value)
        {
            obj.SetValue(CanUserHideColumnsProperty, value);
        }

        /// <summary>
        /// The column item collection property
        /// </summary>
        /// <remarks>To get or set the collection, use GetColumnItemCollection() and SetColumnItemCollection() methods respectively.</remarks>
        public static readonly DependencyProperty ColumnItemCollectionProperty = DependencyProperty.RegisterAttached("ColumnItemCollection", typeof(ObservableCollection<ColumnItem>), typeof(DataGridExtender), new PropertyMetadata());

        private static ObservableCollection<ColumnItem> GetColumnItemCollection(DataGrid obj)
        {
            return (ObservableCollection<ColumnItem>)obj.GetValue(ColumnItemCollectionProperty);
        }

        private static void SetColumnItemCollection(DataGrid obj, ObservableCollection<ColumnItem> value)
        {
            obj.SetValue(ColumnItemCollectionProperty, value);
        }

        private static void OnCanUserHideColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGrid dataGrid)
            {
                // Turning the feature off only detaches the Loaded hook.
                if ((bool)e.NewValue == false)
                {
                    dataGrid.Loaded -= DataGrid_Loaded;
                }
                else
                {
                    if (!dataGrid.IsLoaded)
                    {
                        // Removing the handler before adding it means it is never attached twice
                        // to the same grid.
                        dataGrid.Loaded -= DataGrid_Loaded;
                        dataGrid.Loaded += DataGrid_Loaded;
                    }
                    else
                    {
                        // A grid that is already loaded will not raise Loaded for this change, so
                        // the setup runs at once.
                        SetupColumnHeaders(dataGrid);
                    }
                }
            }
        }

        /// <summary>
        /// The handler stays attached, so a grid that is loaded again redoes the setup.
        /// SetupColumnHeaders reuses existing items, so repeated runs add no duplicates.
        /// </summary>
        private static void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                SetupColumnHeaders(dataGrid);
            }
        }

        /// <summary>
        /// Set up column headers with context menu for toggling column visibility
        /// </summary>
        /// <param name="dataGrid"></param>
        public static void SetupColumnHeaders(DataGrid dataGrid)
        {
            // This method is also reached from BindableColumns changes, so the guard leaves grids
            // without the feature untouched.
            if (GetCanUserHideColumns(dataGrid) == false)
            {
                return;
            }

            // Reusing the stored collection keeps the existing ColumnItem objects across calls.
            var columnItems = GetColumnItemCollection(dataGrid) ?? new ObservableCollection<ColumnItem>();

            foreach (var column in dataGrid.Columns)
            {
                if (!columnItems.Any(i => i.Column == column))
                {
                    // Each new item gets a callback closed over this grid, so its menu toggles
                    // reach ChangeColumnVisibility for the right grid.
                    columnItems.Add(new ColumnItem(column, (dataGridColumn, isChecked) => ChangeColumnVisibility(dataGrid, dataGridColumn, isChecked)));
                }
            }

            // Items whose column has left the grid are dropped. ToList copies the matches first,
            // because removing from the collection while the Where query still enumerates it would
            // throw.
            foreach (var columnItem in columnItems.Where(i => !dataGrid.Columns.Contains(i.Column)).ToList())
            {
                columnItems.Remove(columnItem);
            }

            SetColumnItemCollection(dataGrid, columnItems);

            // A new menu and header style are built on every call and shared by all listed
            // columns, replacing whatever HeaderStyle each column had before.
            var columnHeaderStyle = CreateColumnHeaderStyle(CreateColumnContextMenu(dataGrid));

            foreach (var column in columnItems.Select(c => c.Column))
            {
                column.HeaderStyle = columnHeaderStyle;
            }
        }

        private static void ChangeColumnVisibility(DataGrid dataGrid, DataGridColumn dataGridColumn, bool isChecked)
        {
            var columnItems = GetColumnItemCollection(dataGrid);

            if (isChecked == false)
            {
                // Unchecking is refused while exactly one item is checked. IsChecked reads
                // Column.Visibility, so with A visible and B and C hidden, unchecking A counts 1,
                // shows the error and leaves the flag unchanged.
                if (columnItems.Count(i => i.IsChecked) == 1)
                {
                    var taskDialog = new TaskDialog
                    {
                        Caption = "Spalten bearbeiten",
                        Icon = TaskDialogStandardIcon.Error,
                        InstructionText = "Die Spalte konnte nicht abgewählt werden",
                        Text = "Es muss mindestens eine Spalte angewählt sein."
                    };
                    taskDialog.ShowModal();
                    return;
                }
            }

            // Only the attached flag is written here; Column.Visibility is not set directly.
            DataGridColumnExtender.SetIsColumnVisibleByDataGridLayoutInfo(dataGridColumn, isChecked);
        }

        private static ContextMenu CreateColumnContextMenu(DataGrid dataGrid)
        {
            var menuItem = new MenuItem
            {
                Header = "Spalten bearbeiten…",
                IsCheckable = false,
                Style = (Style)Application.Current.Resources[typeof(MenuItem)]
            };
            menuItem.Click += (_, __) =>
            {
                ShowColumnSelector(dataGrid);
            };

            // Items are ordered by DisplayIndex. The OrderBy result is a plain sequence without
            // change notifications, so the menu is not told about later edits to the collection.
            var columnItems = GetColumnItemCollection(dataGrid).OrderBy(c => c.Column.DisplayIndex);

            var compositeCollection =
                          new CompositeCollection
                          {
                              new CollectionContainer { Collection = columnItems },
                              new Separator(),
                              menuItem
                          };

            var menu = new ContextMenu { ItemsSource = compositeCollection };
            // A resource reference is resolved by key at runtime and follows later changes to that
            // resource.
            menu.SetResourceReference(FrameworkElement.StyleProperty, "DataGridColumnSelectorContextMenu");

            return menu;
        }

        /// <summary>
        /// Creates a custom header style that uses a custom context menu.
        /// </summary>
        /// <returns>The custom header style.</returns>
        private static Style CreateColumnHeaderStyle(ContextMenu contextMenu)
        {
            // The style sets only ContextMenu and has no BasedOn, so every header using it shares
            // the same menu instance.
            return new Style
            {
                TargetType = typeof(System.Windows.Controls.Primitives.DataGridColumnHeader),
                Setters =
                        {
                            new Setter(FrameworkElement.ContextMenuProperty, contextMenu)
                        }
            };
        }

        /// <summary>
        /// View model for one column in the menu. IsChecked and IsEnabled are computed from the
        /// column on each read, and MenuCommand passes the requested check state to the visibility
        /// callback.
        /// </summary>
        public class ColumnItem : ViewModel
        {
            private ICommand menuCommand;
            private readonly Action<DataGridColumn, bool> changeColumnVisibilityAction;

            public ColumnItem(DataGridColumn column, Action<DataGridColumn, bool> changeColumnVisibilityAction = null)
            {
                this.changeColumnVisibilityAction = changeColumnVisibilityAction;
                this.Column = column;

                this.MenuCommand = new RelayCommand(this.MenuAction);
            }

            private void MenuAction(object parameter)
            {
                // The command parameter must be a bool, since any other value, including null,
                // makes the cast throw. The callback is optional in the constructor but is invoked
                // here, so items built without one must not receive menu commands.
                var isChecked = (bool)parameter;
                this.changeColumnVisibilityAction(this.Column, isChecked);
                // This notification is raised even when the change was refused, so a bound check
                // box re-reads Column.Visibility and returns to the real state.
                this.UpdateIsChecked();
            }

            public void UpdateIsChecked()
            {
                this.OnPropertyChanged("IsChecked");
            }

            public DataGridColumn Column { get; }

            public ICommand MenuCommand
            {
                get => this.menuCommand;
                set
                {
                    if (Equals(this.menuCommand, value))
                    {
                        return;
                    }
                    this.menuCommand = value;
                    this.OnPropertyChanged();
                }
            }

            /// <summary>
            /// Frozen columns report false here.
            /// </summary>
            public bool IsEnabled => !this.Column.IsFrozen;

            public bool IsChecked => this.Column.Visibility == Visibility.Visible;
        }

        private static void ShowColumnSelector(DataGrid dataGrid)
        {
            // Only columns flagged as available are offered. ShowDialog returning null or false
            // counts as cancel and changes nothing.
            var columnSelector = new ColumnSelector(GetColumnItemCollection(dataGrid).Where(columnItem => DataGridColumnExtender.GetIsColumnAvailable(columnItem.Column)));
            if (columnSelector.ShowDialog().GetValueOrDefault())
            {
                // All returns true on an empty list, so confirming a selector with no items also
                // shows this error.
                if (columnSelector.Items.All(i => !i.IsChecked))
                {
                    var taskDialog = new TaskDialog
                    {
                        Caption = "Spalten bearbeiten",
                        Icon = TaskDialogStandardIcon.Error,
                        InstructionText = "Die Spalten konnten nicht abgewählt werden",
                        Text = "Es muss mindestens eine Spalte angewählt sein."
                    };
                    taskDialog.ShowModal();
                    return;
                }

                // The selector's item order becomes the display order: for items B, A, C, B gets
                // DisplayIndex 0, A gets 1 and C gets 2. Columns that were not offered get no
                // index here, so their positions move as the others are placed.
                var index = 0;
                foreach (var item in columnSelector.Items)
                {
                    DataGridColumnExtender.SetIsColumnVisibleByDataGridLayoutInfo(item.ColumnItem.Column, item.IsChecked);
                    // Makes the menu item re-read its check state after the flag changes.
                    item.ColumnItem.UpdateIsChecked();
                    item.ColumnItem.Column.DisplayIndex = index++;
                }
            }
        }

        /// <summary>
        /// Replaces all columns with the contents of the new collection. Only a new property value
        /// triggers this, so items later added to the same collection are not copied.
        /// </summary>
        private static void BindableColumnsPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is DataGrid dataGrid)
            {
                // When the grid is the project's Controls.DataGrid subclass, clearing and
                // re-adding the columns is bracketed by BeginColumnChanges and EndColumnChanges.
                var bindableDataGrid = source as Controls.DataGrid;
                bindableDataGrid?.BeginColumnChanges();
                dataGrid.Columns.Clear();

                // When the new value is null, columns are only cleared.
                if (e.NewValue is ObservableCollection<DataGridColumn> collection)
                {
                    foreach (var column in collection)
                    {
                        dataGrid.Columns.Add(column);
                    }

                    // Reruns the header setup so new columns get menu items and removed ones are
                    // dropped; it does nothing unless CanUserHideColumns is true.
                    SetupColumnHeaders(dataGrid);
                }

                bindableDataGrid?.EndColumnChanges();
            }
        }

        public static readonly DependencyProperty BindableColumnsProperty =
            DependencyProperty.RegisterAttached(nameof(GetBindableColumns).Substring(3),
                                                typeof(ObservableCollection<DataGridColumn>),
                                                typeof(DataGridExtender),
                                                new UIPropertyMetadata(null, BindableColumnsPropertyChanged));

        public static void SetBindableColumns(DataGrid element, ObservableCollection<DataGridColumn> value)
        {
            element.SetValue(BindableColumnsProperty, value);
        }

        public static ObservableCollection<DataGridColumn> GetBindableColumns(DataGrid element)
        {
            return (ObservableCollection<DataGridColumn>)element.GetValue(BindableColumnsProperty);
        }

        private static void StartEditOnSelectPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is DataGrid dataGrid)
            {
                // Detaching first keeps at most one subscription, and the handler is reattached
                // only when the new value is true.
                dataGrid.CurrentCellChanged -= CurrentCellChanged;
                if ((bool)e.NewValue)
                {
                    dataGrid.CurrentCellChanged += CurrentCellChanged;
                }
            }
        }

        /// <summary>
        /// Commits any edit in the previous cell and starts editing the new current cell, so moving
        /// between cells enters edit mode directly.
        /// </summary>
        private static void CurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            dataGrid.CommitEdit();
            dataGrid.BeginEdit();
        }

        public static readonly DependencyProperty StartEditOnSelectProperty = DependencyProperty.RegisterAttached(nameof(GetStartEditOnSelect).Substring(3), typeof(bool), typeof(DataGridExtender), new UIPropertyMetadata(false, StartEditOnSelectPropertyChanged));

        public static void SetStartEditOnSelect(DataGrid element, bool value)
        {
            element.SetValue(StartEditOnSelectProperty, value);
        }

        public static bool GetStartEditOnSelect(DataGrid element)
        {
            return (bool)element.GetValue(StartEditOnSelectProperty);
        }

        /// <summary>
        /// Supplies one fixed object for every new row; the same instance is returned until the
        /// property changes.
        /// </summary>
        public static readonly DependencyProperty NewEntityProperty = DependencyProperty.RegisterAttached(nameof(GetNewEntity).Substring(3), typeof(object), typeof(DataGridExtender), new UIPropertyMetadata(null, NewEntityPropertyChanged));

        public static object GetNewEntity(DataGrid grid)
        {
            return grid.GetValue(NewEntityProperty);
        }

        public static void SetNewEntity(DataGrid grid, object value)
        {
            grid.SetValue(NewEntityProperty, value);
        }

        private static void NewEntityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGrid grid)
            {
                // The handler is removed and then added so it is attached only once. It stays
                // attached when the value becomes null, and then assigns null to e.NewItem.
                grid.AddingNewItem -= OnAddingNewItem;
                grid.AddingNewItem += OnAddingNewItem;
            }
        }

        private static void OnAddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            e.NewItem = GetNewEntity((DataGrid)sender);
        }

        /// <summary>
        /// A factory invoked once for each new row, unlike NewEntity's single object. If both
        /// properties are set, both handlers write e.NewItem, and the one attached last wins
        /// because handlers run in subscription order.
        /// </summary>
        public static readonly DependencyProperty NewEntityActionProperty = DependencyProperty.RegisterAttached(nameof(GetNewEntityAction).Substring(3), typeof(Func<object>), typeof(DataGridExtender), new UIPropertyMetadata(null, NewEntityActionPropertyChanged));

        public static Func<object> GetNewEntityAction(DataGrid obj)
        {
            return (Func<object>)obj.GetValue(NewEntityActionProperty);
        }

        public static void SetNewEntityAction(DataGrid obj, Func<object> value)
        {
            obj.SetValue(NewEntityActionProperty, value);
        }

        /// <summary>
        /// The handler is detached when the action is cleared, so it only runs while an action is
        /// set.
        /// </summary>
        private static void NewEntityActionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGrid grid)
            {
                grid.AddingNewItem -= Datagrid_AddingNewItem;
                if (e.NewValue != null)
                {
                    grid.AddingNewItem += Datagrid_AddingNewItem;
                }
            }
        }

        private static void Datagrid_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
            e.NewItem = GetNewEntityAction((DataGrid)sender)();
        }

        // ExpandableWrapper Extension

        public static readonly DependencyProperty ExpandByKeyboardProperty = DependencyProperty.RegisterAttached(nameof(GetExpandByKeyboard).Substring(3), typeof(bool), typeof(DataGridExtender), new UIPropertyMetadata(false, OnExpandByKeyboardPropertyChanged));

        public static bool GetExpandByKeyboard(DataGridRow row)
        {
            return (bool)row.GetValue(ExpandByKeyboardProperty);
        }

        public static void SetExpandByKeyboard(DataGridRow row, bool value)
        {
            row.SetValue(ExpandByKeyboardProperty, value);
        }

        /// <summary>
        /// The callback runs only when the value actually changes, so a plain add or remove keeps
        /// exactly one KeyDown handler per row.
        /// </summary>
        private static void OnExpandByKeyboardPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGridRow row)
            {
                if ((bool)e.NewValue)
                {
                    row.KeyDown += OnRowKeyDownExpandableWrapper;
                }
                else
                {
                    row.KeyDown -= OnRowKeyDownExpandableWrapper;
                }
            }
        }

        /// <summary>
        /// Left on a row that is collapsed or cannot expand moves the selection, scroll position
        /// and current cell to its parent row. Otherwise Left collapses and Right expands an
        /// expandable row, and keys on rows that cannot expand pass through unhandled.
        /// </summary>
        private static void OnRowKeyDownExpandableWrapper(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                if (sender is DataGridRow row)
                {
                    if (row.DataContext is ExpandableWrapper expandableWrapper)
                    {
                        if (e.Key == Key.Left)
                        {
                            // For example, Left on a collapsed child selects its parent. Left on
                            // an expanded child skips this block and is collapsed below, and Left
                            // on a collapsed root falls through, is collapsed again and the key is
                            // marked handled.
                            if (!expandableWrapper.IsExpandable || !expandableWrapper.IsExpanded)
                            {
                                if (expandableWrapper.Parent != null)
                                {
                                    var dataGrid = row.FindUpVisualTree<DataGrid>();
                                    dataGrid.SelectedItems.Clear();
                                    dataGrid.SelectedItems.Add(expandableWrapper.Parent);
                                    dataGrid.ScrollIntoView(expandableWrapper.Parent);
                                    // The current cell is placed in the first column, so the grid
                                    // needs at least one column.
                                    dataGrid.CurrentCell = new DataGridCellInfo(expandableWrapper.Parent, dataGrid.Columns[0]);
                                    e.Handled = true;
                                    return;
                                }
                            }
                        }

                        if (expandableWrapper.IsExpandable)
                        {
                            expandableWrapper.IsExpanded = e.Key == Key.Right;
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets Enter on a row run the row's double-click command taken from ClickCommands.
        /// </summary>
        public static readonly DependencyProperty EnterAsDoubleClickProperty = DependencyProperty.RegisterAttached(nameof(GetEnterAsDoubleClick).Substring(3), typeof(bool), typeof(DataGridExtender), new UIPropertyMetadata(false, OnEnterAsDoubleClickPropertyChanged));

        public static bool GetEnterAsDoubleClick(DataGridRow row)
        {
            return (bool)row.GetValue(EnterAsDoubleClickProperty);
        }

        public static void SetEnterAsDoubleClick(DataGridRow row, bool value)
        {
            row.SetValue(EnterAsDoubleClickProperty, value);
        }

        private static void OnEnterAsDoubleClickPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DataGridRow row)
            {
                if ((bool)e.NewValue)
                {
                    row.KeyDown += OnRowKeyDownEnterDoubleClick;
                }
                else
                {
                    row.KeyDown -= OnRowKeyDownEnterDoubleClick;
                }
            }
        }

        private static void OnRowKeyDownEnterDoubleClick(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (sender is DataGridRow row)
                {
                    var doubleClickCommand = ClickCommands.GetDoubleClickCommand(row);
                    if (doubleClickCommand != null)
                    {
                        var dataGrid = row.FindUpVisualTree<DataGrid>();
                        // With several rows selected, Enter is swallowed and no command runs.
                        if (dataGrid != null && dataGrid.SelectedItems.Count > 1)
                        {
                            e.Handled = true;
                            return;
                        }

                        var parameter = ClickCommands.GetDoubleClickCommandParameter(row);
                        // When CanExecute is false the key stays unhandled, so the grid's own
                        // Enter handling proceeds.
                        if (doubleClickCommand.CanExecute(parameter))
                        {
                            doubleClickCommand.Execute(parameter);
                            e.Handled = true;
                        }
                    }
                }
            }
        }
    }
}
