/*
 * A WPF user control that shows a pivot analysis in a data grid and can print it. Once the data
 * context is a PivotAnalysis, every change of its Rows property rebuilds the grid columns. For
 * printing, the non-frozen columns become print options, a provider builds the flow document from
 * the grid's columns and items, and the page header draws the analysis title above its selected
 * tag names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

using Telrovik.BusinessObjects.Business;

using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    public partial class PivotAnalysisControl : UserControl, IPrintable
    {
        private const double tagFontSize = 12;

        public PivotAnalysisControl()
        {
            InitializeComponent();
            DataContextChanged += (_, e) =>
            {
                // Only a PivotAnalysis data context is wired up; any other value leaves the
                // columns as they are.
                if (e.NewValue is PivotAnalysis pivotAnalysis)
                    pivotAnalysis.PropertyChanged += (__, p) =>
                    {
                        if (p.PropertyName == nameof(PivotAnalysis.Rows))
                            BuildColumns(pivotAnalysis);
                    };
            };
        }

        /// <summary>
        /// The Kostenart column, frozen, then one column per column object of the analysis.
        /// </summary>
        private void BuildColumns(PivotAnalysis pivotAnalysis)
        {
            PivotDataGrid.Columns.Clear();
            PivotDataGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn { Header = "Kostenart", Binding = new Binding(nameof(PivotRow.RowObject)) });
            PivotDataGrid.FrozenColumnCount = 1;
            // Column i binds to ColumnValues[i].Value, so each row's values must follow the order
            // of pivotAnalysis.Columns; with three columns the paths run from
            // ColumnValues[0].Value to ColumnValues[2].Value, shown as currency.
            for (var i = 0; i < pivotAnalysis.Columns.Length; i++)
                PivotDataGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn { Header = pivotAnalysis.Columns[i].ToString(), Binding = new Binding($"{nameof(PivotRow.ColumnValues)}[{i}].Value") { StringFormat = "C2" } });
        }

        private void ToolbarButton_OnClick(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        public bool RepeatTableHeaders => true;

        public FlowDocument GetFlowDocument(IEnumerable<PrintOption> printOptions, Size pageSize, PageOrientation pageOrientation)
        {
            // The data context is cast without a check, so printing needs a PivotAnalysis;
            // pageSize and pageOrientation are not passed on.
            var provider = new PivotFlowDocumentProvider((PivotAnalysis)DataContext, PivotDataGrid.Columns, PivotDataGrid.ItemsSource);
            return provider.GetFlowDocument(printOptions);
        }

        /// <summary>
        /// Skipping the frozen Kostenart column leaves only value columns, in on-screen order, all
        /// checked by default.
        /// </summary>
        IEnumerable<PrintOption> IPrintable.GetPrintOptions() => PivotDataGrid.Columns.Where(c => !c.IsFrozen).OrderBy(c => c.DisplayIndex)
                                                                                         .Select(c => new ColumnPrintOption(c.Header.ToString()) { IsChecked = true });

        Action<DrawingContext, Rect, int, int> IPrintable.GetPrintHeader(FlowDocument document, double maxWidth, out double headerHeight)
        {
            var pivotAnalysis = (PivotAnalysis)DataContext;

            var headerText = GetFormattedTextForHeaderText(pivotAnalysis.Title, 32);
            headerText.MaxTextWidth = maxWidth;

            // No drawing context is passed here; the result is used only as the height the tags
            // need.
            double tagHeightsMax = TagPrintHelper.DrawTags(
                from e in pivotAnalysis.SelectedTags
                select e.Name,
                new Rect(0, 0, maxWidth, 0), 0, tagFontSize);

            // This must match the layout in InternalGetPrintHeader: title, the same 20-unit gap,
            // then tags, so a 40-high title with 30-high tags reserves 90.
            headerHeight = headerText.Height + 20 + tagHeightsMax;

            // The page arguments are ignored, so every page gets the same header.
            return (context, bounds, _, __) =>
            {
                InternalGetPrintHeader(context, bounds);
            };
        }

        private void InternalGetPrintHeader(DrawingContext context, Rect bounds)
        {
            var pivotAnalysis = (PivotAnalysis)DataContext;

            var top = bounds.Top;

            var headerText = GetFormattedTextForHeaderText(pivotAnalysis.Title, 32);
            headerText.MaxTextWidth = bounds.Width;
            context.DrawText(headerText, new Point(bounds.Left, top));

            top += headerText.Height + 20;

            // The tag area starts below the title and gap and reaches down to bounds.Bottom.
            TagPrintHelper.DrawTags(
                from e in pivotAnalysis.SelectedTags
                select e.Name,
                new Rect(bounds.Left, top, bounds.Width, bounds.Height + bounds.Top - top), bounds.Left, tagFontSize, context);
        }

        private FormattedText GetFormattedTextForHeaderText(string text, int fontSize)
        {
            // The last argument, 2.0, is the pixels-per-dip value.
            var formattedText = new FormattedText(text,
                                                  System.Globalization.CultureInfo.CurrentUICulture,
                                                  FlowDirection.LeftToRight,
                                                  Printer.HeaderTypeface, fontSize, Brushes.DarkSlateGray, 2.0);
            return formattedText;
        }
    }
}
