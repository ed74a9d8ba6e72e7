using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// The controlling overview: a grid column per column definition of the
    /// <see cref="ControllingViewModel"/>, built again whenever its rows are loaded.
    /// </summary>
    public partial class ControllingView : Presentation.Windows.UserControl, IPrintable
    {
        public ControllingView()
        {
            InitializeComponent();
            DataContextChanged += (_, e) =>
            {
                if (e.OldValue is ControllingViewModel oldViewModel)
                    oldViewModel.PropertyChanged -= OnViewModelPropertyChanged;
                if (e.NewValue is ControllingViewModel newViewModel)
                    newViewModel.PropertyChanged += OnViewModelPropertyChanged;
                BuildColumns();
            };
            // A click on a value's link opens what is behind it.
            Grid.AddHandler(Hyperlink.ClickEvent, new RoutedEventHandler(OnHyperlinkClick));
        }

        private ControllingViewModel ViewModel => DataContext as ControllingViewModel;

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ControllingViewModel.Rows))
                BuildColumns();
        }

        private void BuildColumns()
        {
            Grid.Columns.Clear();
            if (ViewModel == null)
                return;
            Grid.Columns.Add(new DataGridKostenartColumn { Header = "Kostenart", CellTemplate = (DataTemplate)FindResource("RowObjectTemplate") });
            var columnDefinitions = ViewModel.ColumnDefinitions.ToArray();
            for (var i = 0; i < columnDefinitions.Length; i++)
                Grid.Columns.Add(CreateColumn(columnDefinitions[i], i));
        }

        private DataGridColumn CreateColumn(ColumnDefinition definition, int index)
        {
            var value = $"{nameof(Row.ColumnValues)}[{index}]";
            var link = new Binding($"{nameof(Row.ColumnValueUris)}[{index}]");
            DataGridColumn column;
            ColumnHeaderViewModel header;
            switch (definition)
            {
                case KommentarColumnDefinition kommentar:
                    var text = new Binding($"{value}.Kommentar.{(kommentar.IsBemerkung ? "Bemerkung" : "Beschreibung")}");
                    column = new DataGridKommentarColumn
                    {
                        ColumnDefinitionViewModel = definition,
                        ColumnDefinitionIndex = index,
                        Binding = text,
                        KommentarBinding = text,
                        TagBinding = new Binding($"{value}.Kommentar"),
                        ShowContextMenu = true,
                        SetKommentarCommand = ViewModel.SetKommentarCommand,
                        RemoveKommentarCommand = ViewModel.RemoveKommentarCommand,
                        CellStyle = (Style)FindResource("KommentarCellStyle")
                    };
                    header = new KommentarColumnHeaderViewModel();
                    break;
                case SteigerungColumnDefinition _:
                    column = new DataGridSteigerungColumn { ColumnDefinitionViewModel = definition, ColumnDefinitionIndex = index, Binding = link, ContentBinding = new Binding($"{value}.Value") { StringFormat = "N2" } };
                    header = new SteigerungColumnHeaderViewModel();
                    break;
                default:
                    column = new DataGridSumColumn { ColumnDefinitionViewModel = definition, ColumnDefinitionIndex = index, Binding = link, ContentBinding = new Binding($"{value}.Value") { StringFormat = "C2" } };
                    header = new SumColumnHeaderViewModel { Sum = ViewModel.GetColumnSum(index) };
                    break;
            }

            header.Column = column;
            header.FormattedHeader = definition.GetFormattedHeader(ViewModel.SystemYear, null);
            header.EditColumnCommand = new RelayCommand(_ => ViewModel.EditColumn(definition));
            column.Header = header;
            return column;
        }

        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is Hyperlink hyperlink) || !(hyperlink.DataContext is Row row))
                return;
            DependencyObject element = hyperlink.Parent;
            while (element != null && !(element is DataGridCell))
                element = VisualTreeHelper.GetParent(element);
            if ((element as DataGridCell)?.Column is IHasColumnDefinition column)
                ViewModel.OpenCell(row, column.ColumnDefinitionViewModel);
        }

        public bool RepeatTableHeaders => true;

        public FlowDocument GetFlowDocument(IEnumerable<PrintOption> printOptions, Size pageSize, PageOrientation pageOrientation)
            => new ControllingFlowDocumentProvider(ViewModel, Grid.Columns, Grid.ItemsSource, printOptions, pageSize).GetFlowDocument(printOptions);

        public IEnumerable<PrintOption> GetPrintOptions()
            => Grid.Columns.Select(c => (PrintOption)new ColumnPrintOption(c.Header.ToString()) { IsChecked = true })
                .Concat(new[] { new PlankommentarePrintOption() });

        /// <summary>
        /// The document's first page carries the header (see ControllingFlowDocumentProvider).
        /// </summary>
        public Action<DrawingContext, Rect, int, int> GetPrintHeader(FlowDocument document, double maxWidth, out double headerHeight)
        {
            headerHeight = 0;
            return null;
        }
    }
}
