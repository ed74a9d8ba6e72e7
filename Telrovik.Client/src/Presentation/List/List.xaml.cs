/*
 * A WPF user control that wraps a data grid named FilterDataGridItems and adds hostable header,
 * empty-state and annotation content, toolbar and context-menu items, printing and Excel export.
 * Printing and export both read from the grid: its columns and items source become a flow
 * document, and its rows become a data table. Selection changes are copied into the DataContext's
 * SelectedObjects property through reflection. Mouse-wheel scrolling inside a ScrollViewer is
 * converted to a smaller pixel step.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Telrovik.Client.Presentation.AttachedProperties;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.Export;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.List
{
    /// <summary>
    /// Interaction logic for List.xaml
    /// </summary>
    
    [SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "XAML")]
    public partial class List : UserControl, IPrintable, IExcelExportable
    {
        /// <summary>
        /// This property, EmptyContent and PreviewAnnotationContent hold any object, start null and
        /// bind one way by default.
        /// </summary>
        public static readonly DependencyProperty HeaderContentProperty =
            DependencyProperty.Register(nameof(HeaderContent), typeof(object), typeof(List),
                                        new FrameworkPropertyMetadata { BindsTwoWayByDefault = false, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        public static readonly DependencyProperty EmptyContentProperty =
            DependencyProperty.Register(nameof(EmptyContent), typeof(object), typeof(List),
                                        new FrameworkPropertyMetadata { BindsTwoWayByDefault = false, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        public static readonly DependencyProperty PreviewAnnotationContentProperty =
            DependencyProperty.Register(nameof(PreviewAnnotationContent), typeof(object), typeof(List),
                                        new FrameworkPropertyMetadata { BindsTwoWayByDefault = false, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        /// <summary>
        /// The metadata default is one collection object created once for the registration, so
        /// every List reading the default would share it; the constructor gives each instance its
        /// own.
        /// </summary>
        public static readonly DependencyProperty ContextMenuItemsProperty =
            DependencyProperty.Register("ContextMenuItems", typeof(ObservableCollection<FrameworkElement>), typeof(List),
                                        new FrameworkPropertyMetadata(new ObservableCollection<FrameworkElement>()) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        /// <summary>
        /// Same shared-default rule as ContextMenuItems; the constructor replaces it per instance.
        /// </summary>
        public static readonly DependencyProperty ToolBarItemsProperty =
            DependencyProperty.Register("ToolBarItems", typeof(ObservableCollection<FrameworkElement>), typeof(List),
                                        new FrameworkPropertyMetadata(new ObservableCollection<FrameworkElement>()) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        /// <summary>
        /// Defaults to Visible, so the toolbar shows unless the host hides it.
        /// </summary>
        public static readonly DependencyProperty ToolBarVisibilityProperty =
            DependencyProperty.Register("ToolBarVisibility", typeof(Visibility), typeof(List),
                                        new FrameworkPropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty IsListEnabledProperty =
            DependencyProperty.Register("IsListEnabled", typeof(bool), typeof(List), new FrameworkPropertyMetadata(true) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        /// <summary>
        /// Defaults to true, unlike HideErrorsInList, which has no metadata and therefore defaults
        /// to false.
        /// </summary>
        public static readonly DependencyProperty IsSearchVisibleProperty =
            DependencyProperty.Register("IsSearchVisible", typeof(bool), typeof(List) ,new FrameworkPropertyMetadata { DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, DefaultValue = true } );
        /// <summary>
        /// The default is a boxed double of 500, which fits the nullable double type; setting null
        /// is also allowed.
        /// </summary>
        public static readonly DependencyProperty MaxInitialColumnWidthProperty =
            DependencyProperty.Register("MaxInitialColumnWidth", typeof(double?), typeof(List), new FrameworkPropertyMetadata(500.0));

        public static readonly DependencyProperty HideErrorsInListProperty =
            DependencyProperty.Register("HideErrorsInList", typeof(bool), typeof(List));

        public List()
        {
            // Must run before anything touches FilterDataGridItems, which the XAML creates.
            InitializeComponent();
            
            // Replaces the shared registration defaults with collections owned by this instance.
            ToolBarItems = new ObservableCollection<FrameworkElement>();
            ContextMenuItems = new ObservableCollection<FrameworkElement>();
        }
        
        public object HeaderContent
        {
            get { return GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }
       
        public object EmptyContent
        {
            get { return GetValue(EmptyContentProperty); }
            set { SetValue(EmptyContentProperty, value); }
        }
        
        public object PreviewAnnotationContent
        {
            get { return GetValue(PreviewAnnotationContentProperty); }
            set { SetValue(PreviewAnnotationContentProperty, value); }
        }

        public ObservableCollection<FrameworkElement> ContextMenuItems
        {
            get { return (ObservableCollection<FrameworkElement>)GetValue(ContextMenuItemsProperty); }
            set { SetValue(ContextMenuItemsProperty, value); }
        }
        
        public ObservableCollection<FrameworkElement> ToolBarItems
        {
            get { return (ObservableCollection<FrameworkElement>)GetValue(ToolBarItemsProperty); }
            set { SetValue(ToolBarItemsProperty, value); }
        }
        
        public Visibility ToolBarVisibility
        {
            get { return (Visibility)GetValue(ToolBarVisibilityProperty); }
            set { SetValue(ToolBarVisibilityProperty, value); }
        }
        
        public bool IsListEnabled
        {
            get { return (bool)GetValue(IsListEnabledProperty); }
            set { SetValue(IsListEnabledProperty, value); }
        }

        /// <summary>
        /// True if search results to be shown. Otherwise false
        /// </summary>
        public bool IsSearchVisible
        {
            get { return (bool)GetValue(IsSearchVisibleProperty); }
            set { SetValue(IsSearchVisibleProperty, value); }
        }
        
        public double? MaxInitialColumnWidth
        {
            get { return (double?)GetValue(MaxInitialColumnWidthProperty); }
            set { SetValue(MaxInitialColumnWidthProperty, value); }
        }

        public bool HideErrorsInList
        {
            get { return (bool)GetValue(HideErrorsInListProperty); }
            set { SetValue(HideErrorsInListProperty, value); }
        }

        /// <summary>
        /// Returns the grid's own column collection rather than a copy, so adding or removing here
        /// changes the grid directly.
        /// </summary>
        public ObservableCollection<System.Windows.Controls.DataGridColumn> Columns
        {
            get { return FilterDataGridItems.Columns; }
        }

        public bool RepeatTableHeaders => true;

        FlowDocument IPrintable.GetFlowDocument(System.Collections.Generic.IEnumerable<PrintOption> printOptions, Size pageSize, System.Printing.PageOrientation pageOrientation)
        {
            // Requires DataContext to be a DocumentViewModel; any other type, or null, throws here
            // before printing starts.
            string title = ((DocumentViewModel)DataContext).Title;
            // The document is built from the grid's columns and current items source, not from the
            // rows currently displayed.
            var provider = new ListFlowDocumentProvider(FilterDataGridItems.Columns, FilterDataGridItems.ItemsSource, title);
            // Only the chosen print options are used; the page size and orientation arguments are
            // not passed on.
            return provider.GetFlowDocument(printOptions);
        }

        System.Collections.Generic.IEnumerable<PrintOption> IPrintable.GetPrintOptions()
        {
            // Only columns that report themselves available appear, sorted by DisplayIndex, the
            // on-screen order. For example, columns declared A, B, C with display indexes 2, 0, 1
            // give options B, C, A. Each option starts checked only if its column is visible now.
            return Columns.Where(c => c.GetIsColumnAvailable()).OrderBy(c => c.DisplayIndex)
                .Select(c => new ColumnPrintOption(c.Header.ToString()) { IsChecked = c.Visibility == Visibility.Visible});
        }

        Action<DrawingContext, Rect, int, int> IPrintable.GetPrintHeader(FlowDocument document, double maxWidth, out double headerHeight)
        {
            // No page header is drawn: the height is zero and no drawing callback is returned.
            headerHeight = 0;
            return null;
        }

        async Task IExcelExportable.ExportToExcel()
        {
            // The grid is converted to a DataTable first, and that table is what the export helper
            // writes while showing progress.
            await ExcelExportHelper.ExportWithProgress(FilterDataGridItems.ToDataTable());
        }
        
        private void ToolbarButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Returns keyboard focus to the list after a toolbar button takes it.
            Focus();
        }

        /// <summary>
        /// The grid's SelectedItems can't be bound, so the list's view model gets a copy of them
        /// here (its SelectedObjects, read when several rows are deleted or duplicated).
        /// </summary>
        private void FilterDataGridItems_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Does nothing if DataContext is null or has no public SelectedObjects property.
            // ToArray makes a separate array, so later selection changes don't alter what the view
            // model already holds.
            DataContext?.GetType().GetProperty("SelectedObjects")?.SetValue(DataContext, FilterDataGridItems.SelectedItems.Cast<object>().ToArray());
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is System.Windows.Controls.ScrollViewer scv)
            {
                // Delta is an int, so dividing by 3 is integer division: one standard wheel notch
                // of 120 moves 40 pixels. A positive delta (wheel forward) lowers the offset and
                // scrolls up.
                scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta / 3);
            }
        }
    }
}
