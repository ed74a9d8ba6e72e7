/*
 * Builds the controlling overview grid in code from its ControllingViewModel. It rebuilds all
 * columns whenever the view model changes, or when its rows or its thousands setting change. The
 * columns are the Kostenart column, one column per column definition bound to the row's
 * ColumnValues by index, then delta and row sum columns. Each column gets a header view model with
 * its total and edit and delete commands. Hyperlink clicks in cells are traced back to their
 * column to open the bookings behind a value. Printing delegates to
 * ControllingFlowDocumentProvider, and the converters below format header totals and row sums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// The controlling overview: a grid column per column definition of the
    /// <see cref="ControllingViewModel"/>, then its delta and row sum columns, built again whenever
    /// its rows are loaded.
    /// </summary>
    public partial class ControllingView : Presentation.Windows.UserControl, IPrintable
    {
        public ControllingView()
        {
            InitializeComponent();
            // The old view model is unsubscribed, or it would keep rebuilding this grid after
            // being replaced.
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
            // Converters and header totals take IsThousand and the column sums as fixed values at
            // build time. That is why new rows or a changed thousands setting require new columns.
            if (e.PropertyName == nameof(ControllingViewModel.Rows) || e.PropertyName == nameof(ControllingViewModel.IsThousand))
                BuildColumns();
        }

        private void BuildColumns()
        {
            // Without a view model the grid stays empty.
            Grid.Columns.Clear();
            if (ViewModel == null)
                return;
            Grid.Columns.Add(new DataGridKostenartColumn { Header = "Kostenart", CellTemplate = (DataTemplate)FindResource("RowObjectTemplate") });
            var columnDefinitions = ViewModel.ColumnDefinitions.ToArray();
            // The loop index i doubles as the index into each row's ColumnValues, so columns must
            // be created in the definitions' order.
            for (var i = 0; i < columnDefinitions.Length; i++)
                Grid.Columns.Add(CreateColumn(columnDefinitions[i], i));
            // Delta columns name their source columns by id. The mapping turns those ids into
            // value indices.
            var indices = ViewModel.CreateColumnDefinitionIdToColumnIndexMapping();
            foreach (var delta in ViewModel.DeltaColumnDefinitions)
                Grid.Columns.Add(CreateDeltaColumn(delta, indices[delta.FromColumnDefinitionId], indices[delta.ToColumnDefinitionId]));
            foreach (var rowSum in ViewModel.RowSumColumnDefinitions)
                Grid.Columns.Add(CreateRowSumColumn(rowSum));
        }

        /// <summary>
        /// Builds the binding path to a row's value. For example, index 2 gives
        /// "ColumnValues[2].Value".
        /// </summary>
        private static string ValuePath(int index) => $"{nameof(Row.ColumnValues)}[{index}].{nameof(RowColumnValue.Value)}";

        private DataGridColumn CreateColumn(ColumnDefinition definition, int index)
        {
            var value = $"{nameof(Row.ColumnValues)}[{index}]";
            // The cell's link comes from ColumnValueUris at the same index.
            var link = new Binding($"{nameof(Row.ColumnValueUris)}[{index}]");
            DataGridColumn column;
            ColumnHeaderViewModel header;
            switch (definition)
            {
                case KommentarColumnDefinition kommentar:
                    // For example, index 3 with IsBemerkung gives
                    // "ColumnValues[3].Kommentar.Bemerkung". The same binding serves for display
                    // and for editing the comment.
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
                    // Increase values are shown with two decimals.
                    column = new DataGridSteigerungColumn { ColumnDefinitionViewModel = definition, ColumnDefinitionIndex = index, Binding = link, ContentBinding = new Binding($"{value}.Value") { StringFormat = "N2" } };
                    header = new SteigerungColumnHeaderViewModel();
                    break;
                case KapazitätColumn.ColumnDefinition kapazität:
                    // The capacities are full-time equivalents; in hours they count the hours of a full-time position.
                    column = new DataGridKapazitätColumn
                    {
                        ColumnDefinitionViewModel = definition,
                        ColumnDefinitionIndex = index,
                        Binding = link,
                        ContentBinding = new Binding($"{value}.Value") { Converter = new KapazitätValueConverter(ViewModel.KapazitätHours), ConverterParameter = kapazität.Unit }
                    };
                    // Capacity headers carry the hours as well, so their total can be shown in the
                    // column's unit.
                    header = new ColumnHeader { Sum = ViewModel.GetColumnSum(index), Hours = ViewModel.KapazitätHours };
                    break;
                default:
                    // The thousands flag is passed as a fixed converter parameter, which is why
                    // the grid is rebuilt when it changes.
                    column = new DataGridSumColumn { ColumnDefinitionViewModel = definition, ColumnDefinitionIndex = index, Binding = link, ContentBinding = new Binding($"{value}.Value") { Converter = new CurrencyConverter(), ConverterParameter = ViewModel.IsThousand } };
                    header = new SumColumnHeaderViewModel { Sum = ViewModel.GetColumnSum(index) };
                    break;
            }

            // The header text has its placeholders filled for the current system year.
            return SetHeader(column, header, definition, definition.GetFormattedHeader(ViewModel.SystemYear, ViewModel.HeaderData));
        }

        private DataGridColumn SetHeader(DataGridColumn column, ColumnHeaderViewModel header, object definition, string formattedHeader)
        {
            header.Column = column;
            header.IsThousand = ViewModel.IsThousand;
            header.FormattedHeader = formattedHeader;
            // Editing from the header and opening the column selector run the same command, so
            // both edit this definition.
            header.EditColumnCommand = header.OpenColumnSelectorCommand = new RelayCommand(_ => ViewModel.EditColumn(definition));
            header.DeleteColumnCommand = new RelayCommand(_ => ViewModel.DeleteColumn(definition));
            column.Header = header;
            return column;
        }

        /// <summary>
        /// The difference of two columns, red outside the definition's limits (as printed); a
        /// delta of capacities is given in the unit of the first column.
        /// </summary>
        private DataGridColumn CreateDeltaColumn(DeltaColumnDefinition definition, int fromIndex, int toIndex)
        {
            // fromIndex and toIndex are value indices into ColumnDefinitions, not grid column
            // positions.
            var from = ViewModel.ColumnDefinitions[fromIndex];
            var fromKapazität = from as KapazitätColumn.ColumnDefinition;
            // The delta definition learns its source column before the range check reads it.
            definition.FromColumnDefinition = from;

            // For capacities, a delta with one missing side stays empty instead of treating the
            // missing side as zero.
            var binding = new MultiBinding { Converter = fromKapazität == null ? new CurrencyDeltaConverter() : new KapazitätDeltaConverter { NullWhenOneSideNull = true } };
            binding.Bindings.Add(new Binding(ValuePath(fromIndex)));
            binding.Bindings.Add(new Binding(ValuePath(toIndex)));
            // The converter reads the values by position: the from value, the to value and the
            // delta type, then either the thousands flag or the capacity unit, and for capacities
            // also the hours.
            binding.Bindings.Add(new Binding { Source = definition.DeltaType });
            binding.Bindings.Add(fromKapazität == null ? new Binding { Source = ViewModel.IsThousand } : new Binding { Source = fromKapazität.Unit });
            if (fromKapazität != null)
                binding.Bindings.Add(new Binding { Source = ViewModel.KapazitätHours });

            var inRange = new MultiBinding { Converter = new InRangeConverter() };
            inRange.Bindings.Add(new Binding { Source = definition });
            inRange.Bindings.Add(new Binding(ValuePath(fromIndex)));
            inRange.Bindings.Add(new Binding(ValuePath(toIndex)));
            // The range check gets the definition and both values, and only an explicit false
            // turns the text red.
            var outOfRange = new DataTrigger { Binding = inRange, Value = false };
            outOfRange.Setters.Add(new Setter(TextBlock.ForegroundProperty, Brushes.Red));
            var style = new Style(typeof(TextBlock));
            style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));
            style.Triggers.Add(outOfRange);

            // The units diverge when the target column is not a capacity column or uses another
            // unit. Then HeaderSumConverter shows no total.
            var header = fromKapazität == null
                ? new DeltaColumnHeaderViewModel()
                : new KapazitätDeltaColumnHeaderViewModel { Unit = fromKapazität.Unit, HasDivergentUnits = (ViewModel.ColumnDefinitions[toIndex] as KapazitätColumn.ColumnDefinition)?.Unit != fromKapazität.Unit };
            header.FromSum = ViewModel.GetColumnSum(fromIndex);
            header.ToSum = ViewModel.GetColumnSum(toIndex);
            header.DeltaType = definition.DeltaType;
            // Delta headers use the definition's header as is, without placeholder replacement.
            return SetHeader(new DataGridDeltaColumn { Definition = definition, Binding = binding, ElementStyle = style }, header, definition, definition.Header);
        }

        /// <summary>
        /// The sum of a row's booking columns, or with a unit of its capacity columns.
        /// </summary>
        private DataGridColumn CreateRowSumColumn(RowSumColumn.ColumnDefinition definition)
        {
            var columns = ViewModel.ColumnDefinitions;
            // A row sum with a unit adds the capacity columns. One without a unit adds the booking
            // columns, meaning the sum column definitions.
            var indices = Enumerable.Range(0, columns.Count)
                .Where(i => definition.Unit.HasValue ? columns[i] is KapazitätColumn.ColumnDefinition : columns[i] is SumColumnDefinition)
                .ToArray();
            var binding = new MultiBinding { Converter = new RowSumConverter(definition.Unit, ViewModel.KapazitätHours, ViewModel.IsThousand) };
            foreach (var i in indices)
                binding.Bindings.Add(new Binding(ValuePath(i)));

            // Null column totals are skipped. Totals 100, null and 50 give 150, and only all-null
            // totals give null.
            var sum = indices.Select(ViewModel.GetColumnSum).Aggregate((decimal?)null, (s, v) => v.HasValue ? (s ?? 0) + v : s);
            ColumnHeaderViewModel header = definition.Unit.HasValue
                ? new ColumnHeader { Sum = sum, Hours = ViewModel.KapazitätHours }
                : new SumColumnHeaderViewModel { Sum = sum };
            var style = new Style(typeof(TextBlock));
            style.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));
            return SetHeader(new DataGridRowSumColumn { Definition = definition, Binding = binding, ElementStyle = style }, header, definition, definition.Header);
        }

        private void OnBilanzgruppeFilterClick(object sender, RoutedEventArgs e)
        {
            // The chosen filter comes from the data context of the clicked menu item.
            if ((sender as FrameworkElement)?.DataContext is BilanzgruppeFilterMenuItem item)
                ViewModel.SelectedBilanzgruppeFilter = item.BilanzgruppeFilter;
        }

        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is Hyperlink hyperlink) || !(hyperlink.DataContext is Row row))
                return;
            // A hyperlink is not part of the visual tree. The search starts at its parent and
            // climbs visual parents to the cell, whose column knows the definition.
            DependencyObject element = hyperlink.Parent;
            while (element != null && !(element is DataGridCell))
                element = VisualTreeHelper.GetParent(element);
            if ((element as DataGridCell)?.Column is IHasColumnDefinition column)
                ViewModel.OpenCell(row, column.ColumnDefinitionViewModel);
        }

        /// <summary>
        /// Column headers repeat on every printed page.
        /// </summary>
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
            // No separate page header is drawn. A height of zero leaves the full page to the
            // document.
            headerHeight = 0;
            return null;
        }
    }

    /// <summary>
    /// A header's total as the printout's sum row gives it (ControllingFlowDocumentProvider):
    /// amounts, differences of two columns' totals, capacities in the column's unit.
    /// </summary>
    internal class HeaderSumConverter : IValueConverter
    {
        /// <summary>
        /// The sum header case comes first, so row sums without a unit, which use that header type,
        /// are formatted as amounts.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case SumColumnHeaderViewModel sum:
                    return CurrencyConverter.Format(sum.Sum, sum.IsThousand, culture);
                // Capacity deltas are checked before plain deltas, so they are not formatted as
                // amounts. Divergent units give no total.
                case KapazitätDeltaColumnHeaderViewModel kapazitätDelta:
                    return kapazitätDelta.HasDivergentUnits ? null : new KapazitätDeltaConverter().Convert(new object[] { kapazitätDelta.FromSum, kapazitätDelta.ToSum, kapazitätDelta.DeltaType, kapazitätDelta.Unit }, targetType, null, culture);
                case DeltaColumnHeaderViewModel delta:
                    return new CurrencyDeltaConverter().Convert(new object[] { delta.FromSum, delta.ToSum, delta.DeltaType, delta.IsThousand }, targetType, null, culture);
                case ColumnHeader kapazität:
                    // A capacity total takes its unit from the row sum definition, or else from
                    // the capacity column the header belongs to.
                    var unit = kapazität.Column is DataGridRowSumColumn rowSum ? rowSum.Definition.Unit : ((KapazitätColumn.ColumnDefinition)((DataGridControllingBaseColumn)kapazität.Column).ColumnDefinitionViewModel).Unit;
                    return new KapazitätValueConverter().Convert(new object[] { kapazität.Sum, kapazität.Hours }, targetType, unit, culture);
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Sums the bound values of a row; a row without any gives no text.
    /// </summary>
    internal class RowSumConverter : IMultiValueConverter
    {
        private readonly KapazitätUnit? unit;
        private readonly decimal hours;
        private readonly bool isThousand;

        public RowSumConverter(KapazitätUnit? unit, decimal hours, bool isThousand)
        {
            this.unit = unit;
            this.hours = hours;
            this.isThousand = isThousand;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only decimal values count. Empty cells and unset bindings are skipped, and a row
            // with no decimals shows nothing instead of zero.
            var amounts = values.OfType<decimal>().ToArray();
            if (!amounts.Any())
                return null;
            // Unit, hours and thousands flag were fixed when the column was built.
            return unit.HasValue
                ? new KapazitätValueConverter(hours).Convert(amounts.Sum(), targetType, unit.Value, culture)
                : CurrencyConverter.Format(amounts.Sum(), isThousand, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
