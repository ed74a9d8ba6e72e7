/*
 * Builds a printable flow document from the rows and columns of the controlling overview grid,
 * with optional numbered plan comments. AddTableColumn sizes the table and records which sum
 * columns hold comments. CreatePrintItems copies the visible rows into PrintRow objects, links
 * each row to the one before it, numbers the comments, and narrows those recorded columns so that
 * each gets a comment-number column beside it. The header rows, AddCell and the last-page footer
 * each add a matching extra cell or list entry for those comment columns. kommentareWithNumbers is
 * assigned only in CreatePrintItems, so the footer depends on that method having run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal class ControllingFlowDocumentProvider : ControllingBaseFlowDocumentProvider
    {
        /// <summary>
        /// Table column indices of sum columns where at least one row has a comment. The
        /// comment-number column is always the next index, so CreatePrintItems resizes the pair at
        /// index and index + 1.
        /// </summary>
        private readonly List<int> columnsWithCommentsIndices = new List<int>();
        private readonly ControllingViewModel controllingViewModel;
        /// <summary>
        /// Maps a column definition id to its index in a row's ColumnValues. Delta cells use it to
        /// find the values they compare.
        /// </summary>
        private readonly Dictionary<Guid, int> columnDefinitionIdToColumnIndexMapping;
        private readonly object itemsSource;
        private readonly Size pageSize;
        private readonly bool printComments;
        /// <summary>
        /// Stays null unless comments are printed and CreatePrintItems has run. Maps each distinct
        /// comment to the number shown in its cells and in the footer.
        /// </summary>
        private Dictionary<PlankommentarDto, int> kommentareWithNumbers;

        public ControllingFlowDocumentProvider(ControllingViewModel controllingViewModel, IEnumerable<DataGridColumn> columns, object itemsSource, IEnumerable<PrintOption> printOptions, Size pageSize) : base(columns, itemsSource, controllingViewModel.PrintTitle)
        {
            this.controllingViewModel = controllingViewModel;
            this.itemsSource = itemsSource;
            this.pageSize = pageSize;
            // Defaults to false when no PlankommentarePrintOption is present. SingleOrDefault
            // throws if more than one is present.
            printComments = printOptions.OfType<PlankommentarePrintOption>().SingleOrDefault()?.IsChecked ?? false;
            columnDefinitionIdToColumnIndexMapping = controllingViewModel.CreateColumnDefinitionIdToColumnIndexMapping();
        }

        protected override void AddTableColumn(IEnumerable<DataGridColumn> printColumns, Table table, DataGridColumn column)
        {
            var columns = table.Columns;

            var tableColumn = new TableColumn
            {
                Width = new GridLength(pageSize.Width * column.ActualWidth / printColumns.Sum(x => x.ActualWidth))
            };

            columns.Add(tableColumn);

            // When comments are printed, every sum column gets an extra column after it, even if
            // no row has a comment. Every header, sum and data row must therefore add a matching
            // cell.
            if (column is DataGridSumColumn sumColumn && printComments)
            {
                // Count - 1 is the index of the value column just added. Its comment column will
                // be Count after the next Add.
                if (((IEnumerable<Row>)itemsSource).Any(e => e.ColumnValues[sumColumn.ColumnDefinitionIndex].Kommentar != null))
                {
                    columnsWithCommentsIndices.Add(table.Columns.Count - 1);
                }

                // This column has no width here. CreatePrintItems sets one only when the column
                // index was recorded above and some comment exists.
                table.Columns.Add(new TableColumn());
            }
        }

        /// <summary>
        /// Yields the title row and then the totals row. Each must contain exactly one cell per
        /// table column, including the blank cells under the comment-number columns.
        /// </summary>
        protected override IEnumerable<TableRow> GetHeaderRows(IEnumerable<DataGridColumn> printColumns)
        {
            var headerRow = CreateHeaderRow();
            foreach (var column in printColumns)
            {
                // Comment column headers are left aligned, while other view-model headers are
                // right aligned like their numbers.
                if (column.Header is KommentarColumnHeaderViewModel kommentarHeader)
                {
                    AddTextBlockToHeaderRow(kommentarHeader.FormattedHeader, headerRow);
                }
                else if (column.Header is ColumnHeaderViewModel header)
                {
                    AddTextBlockToHeaderRow(header.FormattedHeader, headerRow, textAlignment: TextAlignment.Right);
                    if (column is DataGridSumColumn && printComments)
                    {
                        // Blank header cell above the comment-number column of this sum column.
                        headerRow.Cells.Add(new TableCell());
                    }
                }
                else
                {
                    headerRow.Cells.Add(CreateTableHeaderCell(column.Header?.ToString()));
                }
            }

            yield return headerRow;

            var sumRow = CreateHeaderRow();
            foreach (var column in printColumns)
            {
                if (column.Header is SumColumnHeaderViewModel sumColumnHeader)
                {
                    // Only sum columns pass true, so only they get the blank cell beneath their
                    // comment-number column.
                    AddTextBlockToSumRow(column is DataGridSumColumn, new CurrencyConverter(), null, sumColumnHeader.Sum, sumColumnHeader.IsThousand);
                }
                else if (column.Header is DeltaColumnHeaderViewModel deltaColumnHeader)
                {
                    if (deltaColumnHeader is KapazitätDeltaColumnHeaderViewModel deltaHeader)
                    {
                        // When the compared capacities use divergent units, no total delta is
                        // shown and an empty cell keeps the column count right.
                        if (!deltaHeader.HasDivergentUnits)
                        {
                            AddTextBlockToSumRow(false, new KapazitätDeltaConverter(), null, deltaColumnHeader.FromSum, deltaColumnHeader.ToSum, deltaColumnHeader.DeltaType, deltaHeader.Unit);
                        }
                        else
                        {
                            sumRow.Cells.Add(new TableCell());
                        }
                    }
                    else
                    {
                        AddTextBlockToSumRow(false, new CurrencyDeltaConverter(), null, deltaColumnHeader.FromSum, deltaColumnHeader.ToSum, deltaColumnHeader.DeltaType, deltaColumnHeader.IsThousand);
                    }
                }
                else if (column.Header is ColumnHeader controllingHeader)
                {
                    // The unit passed to the converter comes from the row-sum definition or from
                    // the capacity column definition. The cast throws for any other column whose
                    // header is a ColumnHeader.
                    AddTextBlockToSumRow(false, new KapazitätValueConverter(), column is DataGridRowSumColumn dataGridRowSumColumn ? (object)dataGridRowSumColumn.Definition.Unit : ((KapazitätColumn.ColumnDefinition)((DataGridControllingBaseColumn)column).ColumnDefinitionViewModel).Unit, controllingHeader.Sum, controllingHeader.Hours);
                }
                else
                {
                    sumRow.Cells.Add(new TableCell());
                }
            }

            yield return sumRow;

            // Captures sumRow. It formats the values through the multi-value converter using the
            // current UI culture, then appends a totals cell, plus a blank comment cell when
            // needed.
            void AddTextBlockToSumRow(bool supportsComments, IMultiValueConverter converter, object parameter, params object[] values)
            {
                var text = (string)converter.Convert(values, typeof(string), parameter, CultureInfo.CurrentUICulture);
                sumRow.Cells.Add(CreateSumTableHeaderCell(text));

                if (supportsComments && printComments)
                {
                    sumRow.Cells.Add(new TableCell());
                }
            }
        }

        /// <summary>
        /// A separator line over the right-aligned total, so the totals read as a line beneath the
        /// column header.
        /// </summary>
        private TableCell CreateSumTableHeaderCell(string sumString)
        {
            var stackPanel = new StackPanel();
            stackPanel.Children.Add(new Separator());
            stackPanel.Children.Add(new TextBlock
            {
                Text = sumString,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Right
            });

            return CreateTableHeaderCell(new BlockUIContainer(stackPanel));
        }

        private void AddTextBlockToHeaderRow(string text, TableRow row, TextAlignment textAlignment = TextAlignment.Left)
        {
            var textblock = new TextBlock
            {
                Text = text,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = textAlignment,
            };

            var cell = CreateTableHeaderCell(new BlockUIContainer(textblock));

            row.Cells.Add(cell);
        }

        /// <summary>
        /// Builds one header line per header title object. The label comes from the object type's
        /// EntityDisplayAttribute and the value from ToString.
        /// </summary>
        protected override Block GenerateFirstPageHeaderBlock()
        {
            var headerGridRowItems = new List<ListFlowDocumentProvider.HeaderGridRowItem>();

            foreach (var headerTitleObject in controllingViewModel.HeaderTitleBaseObjects)
            {
                var attribute = headerTitleObject.GetType().GetAttribute<EntityDisplayAttribute>();

                headerGridRowItems.Add(new ListFlowDocumentProvider.HeaderGridRowItem(attribute.Name, headerTitleObject.ToString()));
            }

            // The Bilanzgruppe line appears only when a sum column exists and the filter is not
            // PlanlagerhandelUndBestand.
            if (controllingViewModel.HasSumColumn && controllingViewModel.SelectedBilanzgruppeFilter != BusinessBaseControllingBilanzgruppeFilter.PlanlagerhandelUndBestand)
            {
                headerGridRowItems.Add(new ListFlowDocumentProvider.HeaderGridRowItem("Bilanzgruppe", controllingViewModel.SelectedBilanzgruppeFiltersText));
            }

            var headerGrid = GenerateHeaderGrid(headerGridRowItems);
            if (string.IsNullOrEmpty(controllingViewModel.PrintTitleRight))
            {
                return headerGrid;
            }

            // The title right of the printout's own stands above the header lines.
            return new Section(new Paragraph(new Run(controllingViewModel.PrintTitleRight)) { TextAlignment = TextAlignment.Right, FontSize = 16, FontWeight = FontWeights.Bold })
            {
                Blocks = { headerGrid }
            };
        }

        /// <summary>
        /// Returns null when comments are not printed. Otherwise it returns a list of the numbered
        /// comment descriptions for the last page.
        /// </summary>
        protected override Block GenerateLastPageFooterBlock(IEnumerable<PrintOption> printOptions, IEnumerable<DataGridColumn> printColumns)
        {
            if (!printComments)
            {
                return null;
            }

            var view = CollectionViewSource.GetDefaultView(itemsSource);
            var items = new List<Row>();
            items.AddRange(view.Cast<Row>());

            // Sorts by the assigned number so that the running counter below matches the
            // superscripts. SetKommentarNumbers hands out 1, 2, 3… without gaps, so position n
            // holds the comment numbered n.
            var kommentare = kommentareWithNumbers
                .OrderBy(p => p.Value)
                .Select(p => p.Key)
                .ToArray();

            var number = 1;

            var footerBlock = new System.Windows.Documents.List
            {
                MarkerStyle = TextMarkerStyle.None,
                FontFamily = Printer.TableFontFamily,
                FontSize = 10.0,
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0)
            };
            foreach (var kommentar in kommentare)
            {
                var para = new Paragraph();
                // Superscript number followed by the comment's description.
                para.Inlines.Add(new Run
                {
                    Text = $"{number} ",
                    BaselineAlignment = BaselineAlignment.Superscript
                });
                para.Inlines.Add(new Run
                {
                    Text = kommentar.Beschreibung
                });
                footerBlock.ListItems.Add(new ListItem(para));
                number++;
            }

            return footerBlock;
        }

        /// <summary>
        /// The items are the PrintRow objects from CreatePrintItems. The first matching case wins,
        /// so a delta or row-sum column that also implements IHasColumnDefinition takes the
        /// controlling-base path. Unmatched columns get null.
        /// </summary>
        protected override UIElement GetColumnElement(DataGridColumn column, object item)
        {
            var row = (PrintRow)item;

            switch (column)
            {
                case DataGridKostenartColumn _:
                    return GetKostenartColumnElement(row);
                case IHasColumnDefinition controllingBaseColumn:
                    return GetControllingBaseColumnElement(controllingBaseColumn, row);
                case DataGridDeltaColumn deltaColumn:
                    return GetDeltaColumnElement(deltaColumn, row);
                case DataGridRowSumColumn rowSumColumn:
                    return GetRowSumColumnElement(rowSumColumn, row);
            }

            return null;
        }

        protected override IEnumerable<object> CreatePrintItems(IEnumerable<object> items, IEnumerable<PrintOption> printOptions,
            IEnumerable<DataGridColumn> printColumns, Table table)
        {
            // Copies only visible rows, together with their values and comments, into PrintRow
            // objects. Comment numbers can then be stored on the copies without touching the
            // grid's rows.
            var allRows = items.Cast<Row>().Where(r => r.Visibility == Visibility.Visible).Select(row => new PrintRow
            {
                ParentPathItems = row.ParentPathItems,
                RowObject = row.RowObject,
                IsFooterSum = row.IsFooterSum,
                CannotHaveKapazitäten = row is ICannotHaveKapazitäten,
                ColumnValues = row.ColumnValues.Select(columnValue =>
                    new PrintRowColumnValue
                    {
                        Value = columnValue.Value,
                        Plankommentar = columnValue.Kommentar
                    })
                    .ToArray()
            }).ToArray();

            // The first row keeps a null PreviousRow. The Kostenart cell passes the previous row's
            // parent path along with its own.
            for (var i = 1; i < allRows.Length; i++)
            {
                allRows[i].PreviousRow = allRows[i - 1];
            }

            if (printComments)
            {
                SetKommentarNumbers(allRows, printColumns, out kommentareWithNumbers);
                if (kommentareWithNumbers.Any())
                {
                    // The width of the largest number in 8 pt header type, plus 3, rounded up. For
                    // example, a measured 10.2 becomes 14.
                    var max = kommentareWithNumbers.Values.Max();
                    var formatedText = new FormattedText(max.ToString(), CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, Printer.HeaderTypeface, 8, Brushes.Black);
                    var kommentarCellWidth = Math.Ceiling(formatedText.Width + 3);

                    // Only the recorded columns are resized. Comment columns of sum columns
                    // without comments keep their default width.
                    foreach (var columnsWithCommentsIndex in columnsWithCommentsIndices)
                    {
                        var width = table.Columns[columnsWithCommentsIndex].Width.Value;

                        // Takes the number width out of the value column, but never below 0. For
                        // example, 120 with a comment width of 14 becomes 106 and 14. This reads
                        // Width.Value as the absolute width set in AddTableColumn.
                        table.Columns[columnsWithCommentsIndex].Width = new GridLength(width > kommentarCellWidth ? width - kommentarCellWidth : 0);
                        table.Columns[columnsWithCommentsIndex + 1].Width = new GridLength(kommentarCellWidth);
                    }
                }
            }

            return allRows;
        }

        /// <summary>
        /// Numbers comments in row order, then in the order of the print columns. A comment already
        /// in the dictionary reuses its number. For example, row 1 has X in A and Y in B, and row 2
        /// has X in A: X gets 1, Y gets 2, and row 2 shows 1 again.
        /// </summary>
        private static void SetKommentarNumbers(IEnumerable<PrintRow> printRows, IEnumerable<DataGridColumn> printColumns, out Dictionary<PlankommentarDto, int> kommentare)
        {
            kommentare = new Dictionary<PlankommentarDto, int>();
            var n = 1;
            var hasColumnDefinitions = printColumns.OfType<IHasColumnDefinition>().ToArray();
            foreach (var printRow in printRows)
            {
                foreach (var hasColumnDefinition in hasColumnDefinitions)
                {
                    var printRowColumnValue = printRow.ColumnValues[hasColumnDefinition.ColumnDefinitionIndex];

                    // Values of comment columns are skipped, because those cells show the comment
                    // text itself rather than a number.
                    if (printRowColumnValue.Plankommentar != null && !(hasColumnDefinition is DataGridKommentarColumn))
                    {
                        if (kommentare.TryGetValue(printRowColumnValue.Plankommentar, out var nr))
                        {
                            printRowColumnValue.CommentNumber = nr;
                        }
                        else
                        {
                            kommentare.Add(printRowColumnValue.Plankommentar, n);
                            printRowColumnValue.CommentNumber = n;
                            n++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After the base adds the value cell, a sum column gets a small top-aligned cell with its
        /// comment number. A null CommentNumber gives an empty text.
        /// </summary>
        protected override void AddCell(object item, TableRow row, DataGridColumn column)
        {
            base.AddCell(item, row, column);

            if (column is DataGridSumColumn sumColumn && printComments)
            {
                var e = (PrintRow)item;
                var kommentarNr = e.ColumnValues[sumColumn.ColumnDefinitionIndex].CommentNumber;
                var run = new Run
                {
                    DataContext = row,
                    FontSize = 8,
                    BaselineAlignment = BaselineAlignment.TextTop,
                    Text = kommentarNr.ToString()
                };
                // Thickness is a struct, so zeroing Left changes only this copy. The neighbouring
                // value cell keeps its padding while the number sits close to it.
                var thickness = row.Cells.Last().Padding;

                thickness.Left = 0;

                row.Cells.Add(new TableCell(new Paragraph(run))
                {
                    Padding = thickness
                });
            }
        }

        /// <summary>
        /// Lays out the parent-path grid, a 16 wide spacer and the cost type name in three grid
        /// columns. Only the name column stretches.
        /// </summary>
        private UIElement GetKostenartColumnElement(PrintRow row)
        {
            var parentItemsControl = GetParentPathItemsGrid(row.ParentPathItems, row.PreviousRow?.ParentPathItems);

            var border = new Border
            {
                Height = 1.0,
                Width = 16.0,
                Visibility = row.IsFooterSum ? Visibility.Collapsed : Visibility.Visible
            };

            var kostenart = (string)new BaseObjectDisplayNameConverter().Convert(row.RowObject, typeof(string), null, null);
            var control = new TextBlock
            {
                Text = kostenart,
                TextWrapping = TextWrapping.Wrap,
            };

            if (row.IsFooterSum)
            {
                control.FontWeight = FontWeights.Bold;
            }

            parentItemsControl.SetValue(Grid.ColumnProperty, 0);
            border.SetValue(Grid.ColumnProperty, 1);
            control.SetValue(Grid.ColumnProperty, 2);

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new System.Windows.Controls.ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new System.Windows.Controls.ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new System.Windows.Controls.ColumnDefinition
                    {
                        Width = new GridLength(1.0, GridUnitType.Star)
                    }
                },
                Children =
                {
                    parentItemsControl,
                    border,
                    control
                }
            };

            return grid;
        }

        /// <summary>
        /// Builds a right-aligned run bound to the PrintRow. Capacity columns stay empty for rows
        /// that cannot have capacities.
        /// </summary>
        private static UIElement GetControllingBaseColumnElement(IHasColumnDefinition controllingBaseColumn, PrintRow row)
        {
            var run = new Run
            {
                DataContext = row
            };

            if (controllingBaseColumn is DataGridKapazitätColumn kapazitätColumn)
            {
                if (!row.CannotHaveKapazitäten)
                {
                    run.SetBinding(Run.TextProperty, kapazitätColumn.ContentBinding);
                }
            }
            else if (controllingBaseColumn is DataGridHyperlinkColumnLight hyperlinkColumn)
            {
                run.SetBinding(Run.TextProperty, hyperlinkColumn.ContentBinding);
            }
            else if (controllingBaseColumn is DataGridKommentarColumn kommentarColumn)
            {
                var isBemerkung = ((KommentarColumnDefinition)kommentarColumn.ColumnDefinitionViewModel).IsBemerkung;
                // For example, index 3 with isBemerkung false binds to
                // "ColumnValues[3].Plankommentar.Beschreibung".
                var path = $"{nameof(PrintRow.ColumnValues)}[{controllingBaseColumn.ColumnDefinitionIndex}].{nameof(PrintRowColumnValue.Plankommentar)}.{(isBemerkung ? nameof(PlankommentarDto.Bemerkung) : nameof(PlankommentarDto.Beschreibung))}";

                run.SetBinding(Run.TextProperty, path);
            }

            if (row.IsFooterSum)
            {
                run.FontWeight = FontWeights.Bold;
            }

            var cell = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Right,
            };
            // Comment text reads left to right, while all other values in this method stay right
            // aligned.
            if (controllingBaseColumn is DataGridKommentarColumn)
            {
                cell.TextAlignment = TextAlignment.Left;
            }
            cell.Inlines.Add(run);
            return cell;
        }

        private UIElement GetDeltaColumnElement(DataGridDeltaColumn deltaColumn, PrintRow row)
        {
            var cell = new TextBlock
            {
                DataContext = row,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Right
            };

            // && binds tighter than ||. The cell stays empty when the column has no binding, or
            // when a capacity-based delta meets a row that cannot have capacities.
            if (deltaColumn.Binding == null || deltaColumn.Definition.FromColumnDefinition is Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn.ColumnDefinition && row.CannotHaveKapazitäten)
            {
                return cell;
            }

            if (row.IsFooterSum)
            {
                cell.FontWeight = FontWeights.Bold;
            }

            cell.SetBinding(TextBlock.TextProperty, deltaColumn.Binding);

            // InRangeConverter receives the delta definition plus the from and to values of this
            // row. When it returns false, the trigger paints the text red.
            var multiBinding = new MultiBinding
            {
                Converter = new InRangeConverter()
            };

            var typedDefinition = deltaColumn.Definition;
            // The indexer throws if a definition id is missing from the mapping built in the
            // constructor.
            var fromColumnIndex = columnDefinitionIdToColumnIndexMapping[typedDefinition.FromColumnDefinitionId];
            var toColumnIndex = columnDefinitionIdToColumnIndexMapping[typedDefinition.ToColumnDefinitionId];
            var fromBinding = new Binding($"{nameof(row.ColumnValues)}[{fromColumnIndex}].{nameof(PrintRowColumnValue.Value)}");
            var toBinding = new Binding($"{nameof(row.ColumnValues)}[{toColumnIndex}].{nameof(PrintRowColumnValue.Value)}");

            multiBinding.Bindings.Add(new Binding
            {
                Source = deltaColumn.Definition
            });
            multiBinding.Bindings.Add(fromBinding);
            multiBinding.Bindings.Add(toBinding);

            var dataTrigger = new DataTrigger
            {
                Binding = multiBinding,
                Value = false
            };
            dataTrigger.Setters.Add(new Setter
            {
                Property = Control.ForegroundProperty,
                Value = new SolidColorBrush(Colors.Red)
            });

            var style = new Style();
            style.Triggers.Add(dataTrigger);

            cell.Style = style;

            return cell;
        }

        private static UIElement GetRowSumColumnElement(DataGridRowSumColumn rowSumColumn, PrintRow row)
        {
            var cell = new TextBlock
            {
                DataContext = row,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Right,
            };

            if (row.IsFooterSum)
            {
                cell.FontWeight = FontWeights.Bold;
            }

            // The value is bound unless this is a unit-based row sum on a row that cannot have
            // capacities.
            if (!rowSumColumn.Definition.Unit.HasValue || !row.CannotHaveKapazitäten)
            {
                cell.SetBinding(TextBlock.TextProperty, rowSumColumn.Binding);
            }

            return cell;
        }

        /// <summary>
        /// Snapshot of one visible grid row for printing. It carries the extra comment numbers and
        /// a link to the previous row.
        /// </summary>
        private class PrintRow
        {
            public ParentPathItems ParentPathItems { get; set; }
            public MinimalDto RowObject { get; set; }
            public PrintRowColumnValue[] ColumnValues { get; set; }
            public bool IsFooterSum { get; set; }
            public bool CannotHaveKapazitäten { get; set; }
            public PrintRow PreviousRow { get; set; }
        }

        private class PrintRowColumnValue
        {
            public decimal? Value { get; set; }
            public PlankommentarDto Plankommentar { get; set; }
            /// <summary>
            /// Stays null for values without a comment, and for values in comment columns.
            /// </summary>
            public int? CommentNumber { get; set; }
        }
    }
}
