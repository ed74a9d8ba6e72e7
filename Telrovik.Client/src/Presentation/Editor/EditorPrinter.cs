/*
 * Lays out the editor's expanded groups as a printable FlowDocument in one outer single-column
 * table. Each expanded ExpanderItem adds a gray header row, followed by its items in two columns,
 * or at full width when there is a single item. Each item's content block comes from a custom
 * printer named by an attribute on its type, or otherwise from a type switch. It is then handed to
 * the caller's customAction before being placed. Caption widths are measured while captions are
 * built and applied to every recorded label column only after the whole table exists, so all
 * labels line up at the widest caption.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Print;
using Xceed.Wpf.Toolkit;
using ComboBoxItem = Telrovik.Client.Presentation.Editor.ControlItems.ComboBoxItem;
using RichTextBox = Xceed.Wpf.Toolkit.RichTextBox;
using Paragraph = System.Windows.Documents.Paragraph;
using Table = System.Windows.Documents.Table;
using TextAlignment = System.Windows.TextAlignment;

namespace Telrovik.Client.Presentation.Editor {
    internal class EditorPrinter {
        private const double                                    defaultFontSize = 13;
        /// <summary>
        /// Every label column created while building; the FlowDocument getter sets all of them to
        /// the widest measured caption plus 5 at the end.
        /// </summary>
        private readonly List<TableColumn>                      labelColumns    = new List<TableColumn>();
        private readonly IEnumerable<ContainerItem>             containers;
        /// <summary>
        /// Printer cache keyed by the metadata token of the item type; a null entry records that
        /// the type has no printer attribute.
        /// </summary>
        private readonly IDictionary<int, IControlItemPrinter>  customPrinters  = new Dictionary<int, IControlItemPrinter>();
        private readonly IEnumerable<PrintOption>               printOptions;
        private readonly PageOrientation                        pageOrientation;
        private readonly Action<ControlItem, Block>             customAction;

        /// <summary>
        /// Widest caption measured so far by GetCaption; it only grows.
        /// </summary>
        private          double                                 maxLabelWidth;

        public EditorPrinter(IEnumerable<ContainerItem> containers, IEnumerable<PrintOption> printOptions, PageOrientation pageOrientation, Action<ControlItem, Block> customAction) {
            this.containers      = containers;
            this.printOptions    = printOptions;
            this.pageOrientation = pageOrientation;
            this.customAction    = customAction;
        }

        /// <summary>
        /// Each call builds a new table, but labelColumns and maxLabelWidth live on the instance
        /// and are not reset between calls.
        /// </summary>
        public FlowDocument FlowDocument {
            get {
                var table = new Table {
                    CellSpacing  = 0,
                    TextAlignment = TextAlignment.Left,
                    FontFamily    = Printer.TableFontFamily
                };

                // The first row group holds a single bold row to which no cells are added.
                var tableRow = new TableRow {
                    FontSize   = defaultFontSize,
                    FontWeight = FontWeights.Bold,
                };

                table.Columns.Add(new TableColumn());

                var group = new TableRowGroup();
                group.Rows.Add(tableRow);
                table.RowGroups.Add(group);

                foreach (ContainerItem a in containers) {
                    // Other container kinds and collapsed expanders contribute nothing to the
                    // printout.
                    if (!(a is ExpanderItem expander)) {
                        continue;
                    }

                    if (!expander.IsExpanded) {
                        continue;
                    }

                    var row = new TableRow {
                        FontSize   = defaultFontSize,
                        FontWeight = FontWeights.Bold
                    };

                    row.Cells.Add(new TableCell(new Paragraph(new Run(expander.Header))) {
                        BorderBrush =Brushes.Transparent,
                        BorderThickness = new Thickness(0, 5, 0,0),
                        Padding    = new Thickness(3),
                        Foreground = Brushes.White,
                        Background = Brushes.Gray
                    });

                    // Single requires exactly one EmptyControlItemPrintOption among the print
                    // options and throws otherwise.
                    bool showEmptyValues = printOptions.OfType<EmptyControlItemPrintOption>().Single().IsChecked;
                    var  items           = expander.Items;
                    if (!showEmptyValues) {
                        items = items.Where(i => !i.IsValueEmpty).ToList();
                    }
                    
                    // The header row is only added together with group2, so an expander whose
                    // items are all filtered out prints no header either.
                    if (items.Any()) {
                        int count      = items.Count;
                        // Items split into a left half of breakCount items and a right half of the
                        // rest, read row by row: with count 5, breakCount is 3 and the rows pair
                        // items 0 and 3, 1 and 4, then 2 alone.
                        int breakCount = (int)Math.Ceiling(count / 2d);
                        var group2     = new TableRowGroup();
                        group2.Rows.Add(row);
                        for (int i = 0; i < breakCount; i++) {
                            var itemRow = new TableRow {
                                FontSize = defaultFontSize
                            };

                            // With one item breakCount is 1, so this runs once; the label is
                            // hidden for list, table and multiline items and for custom printers
                            // that report no label.
                            if (count == 1) {
                                var item = items[0];
                                
                                itemRow.Cells.Add(new TableCell(GetExpanderContentRowFullWidth(item,(!(item is IPrintableAsList || item is IPrintableAsTable || item is MultilineTextItem || (TryGetCustomPrinter(item, out var printer) && !printer.HasLabel))))));
                            }
                            else if (count == 2 && items.All(e => e is MultilineTextItem)) {
                                // Two multiline items also give breakCount 1; each gets its own
                                // full-width row instead of sitting side by side, the first added
                                // here and the second by the common add below.
                                itemRow.Cells.Add(new TableCell(GetExpanderContentRowFullWidth(items[0])));
                                group2.Rows.Add(itemRow);
                                itemRow = new TableRow() {FontSize = defaultFontSize};
                                itemRow.Cells.Add(new TableCell(GetExpanderContentRowFullWidth(items[1])));
                            }
                            else {
                                // The right partner exists only while breakCount + i is below
                                // count, so for an odd count the last row has only a left item.
                                itemRow.Cells.Add(new TableCell(GetExpanderContentRow(items[i], breakCount + i < count ? items[breakCount + i] : null)));
                            }

                            group2.Rows.Add(itemRow);
                        }

                        table.RowGroups.Add(group2);
                    }
                }

                // Runs after every caption is measured and replaces the star widths of full-width
                // label columns with one absolute width; a widest caption of 120 gives every label
                // column 125.
                labelColumns.ForEach(c => c.Width = new GridLength(this.maxLabelWidth + 5));
                return new FlowDocument(table);
            }
        }

        /// <summary>
        /// With showLabel set and a non-empty caption, the content is wrapped in a small table with
        /// its caption; otherwise the bare block is returned with padding, margin and font size
        /// set.
        /// </summary>
        private Block GetExpanderContentRowFullWidth(ControlItem item, bool showLabel = true) {
            Block content    = GetCustomizedContentBlock(item);

            if (showLabel && !string.IsNullOrEmpty(item.Caption)) {
                var table = new Table {
                    Padding = new Thickness(3),
                    Margin = new Thickness(0)
                };

                var rowGroup = new TableRowGroup();
                var row      = new TableRow {FontSize = defaultFontSize};

                // Multiline text puts its caption above the content, and that caption is not
                // measured, so it never widens the shared label columns.
                if (item is MultilineTextItem) {
                    row.Cells.Add(GetCaption(item, true));
                    rowGroup.Rows.Add(row);
                    row = new TableRow { FontSize = defaultFontSize };
                    row.Cells.Add(new TableCell(content) {Padding = new Thickness(5,0,0,0)});
                }
                else {
                    // The 25 to 75 star split holds only until the final pass in the FlowDocument
                    // getter overwrites the label column width.
                    var labelColumn = new TableColumn {Width = new GridLength(25, GridUnitType.Star)};
                    labelColumns.Add(labelColumn);
                    table.Columns.Add(labelColumn);
                    table.Columns.Add(new TableColumn {Width = new GridLength(75, GridUnitType.Star)});
                    row.Cells.Add(GetCaption(item));
                    row.Cells.Add(new TableCell(content));
                }

                rowGroup.Rows.Add(row);
                table.RowGroups.Add(rowGroup);

                return table;
            }

            content.Padding  = new Thickness(3);
            content.Margin   = new Thickness(0);
            content.FontSize = defaultFontSize;
            return content;
        }

        /// <summary>
        /// Builds a four-column table of label, value, label, value for one row pair; a null item
        /// leaves its half empty.
        /// </summary>
        private Table GetExpanderContentRow(ControlItem leftItem, ControlItem rightItem) {
            TableRow firstRow;
            TableRow secondRow;
            var table = new Table {
                Padding = new Thickness(3),
                Margin  = new Thickness(0)
            };

            // Registered so the final width pass aligns this column with all other label columns.
            void AddLabelColumn() {
                var column = new TableColumn();
                labelColumns.Add(column);
                table.Columns.Add(column);
            }

            // breakAfter makes a non-multiline item span both rows; it is set for the left item
            // when the right one puts its content on the second row.
            void AddItem(ControlItem item, bool breakAfter) {
                if (item == null) {
                    return;
                }

                Block content    = GetCustomizedContentBlock(item);

                // An item whose content block is null adds neither caption nor value cell.
                if (content != null) {
                    firstRow.Cells.Add(GetCaption(item));
                    // Multiline items leave their value cell empty and put the content on the
                    // second row across label and value columns, slightly indented.
                    if (item is MultilineTextItem) {
                        firstRow.Cells.Add(new TableCell());
                        secondRow.Cells.Add(new TableCell(content) {
                            ColumnSpan = 2,
                            Padding    = new Thickness(5, 0, 0, 0)
                        });
                    }
                    else {
                        firstRow.Cells.Add(new TableCell(content) { RowSpan = breakAfter ? 2 : 1 });
                    }
                }
            }

            AddLabelColumn();
            table.Columns.Add(new TableColumn());
            AddLabelColumn();
            table.Columns.Add(new TableColumn());

            var group     = new TableRowGroup();
            // Both rows must exist before AddItem runs, since the local function writes into them.
            firstRow  = new TableRow {FontSize = defaultFontSize};
            secondRow = new TableRow {FontSize = defaultFontSize};

            AddItem(leftItem, rightItem is MultilineTextItem);
            AddItem(rightItem, false);

            group.Rows.Add(firstRow);
            // The second row appears only when a multiline item placed content there, so ordinary
            // pairs print as one row.
            if (secondRow.Cells.Any()) {
                group.Rows.Add(secondRow);
            }

            table.RowGroups.Add(group);

            return table;
        }

        /// <summary>
        /// A custom printer's non-null caption overrides the item caption; the caption width is
        /// recorded unless ignoreWidth is set.
        /// </summary>
        private TableCell GetCaption(ControlItem item, bool ignoreWidth = false) {
            string caption;
            var    anyPrinter = TryGetCustomPrinter(item, out IControlItemPrinter printer);

            if (anyPrinter) {
                caption = printer.Caption ?? item.Caption;
            }
            else {
                caption = item.Caption;
            }
            
            if (!ignoreWidth && !string.IsNullOrEmpty(caption)) {
                // Measured in Arial at the default size with 2.0 pixels per dip, independent of
                // the table font used in the document.
                var formattedText = new FormattedText(
                    caption,
                    CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    new Typeface("Arial"),
                    defaultFontSize,
                    Brushes.Black, 2.0
                );

                if (formattedText.Width > maxLabelWidth) {
                    maxLabelWidth = formattedText.Width;
                }
            }

            return new TableCell(new Paragraph(new Run(caption))) { Foreground = Brushes.Gray};
        }

        /// <summary>
        /// customAction is invoked directly for every placed item, so the constructor argument must
        /// not be null; it may modify the block before layout.
        /// </summary>
        private Block GetCustomizedContentBlock(ControlItem item) {
            var content = GetContentBlock(item);
            customAction(item, content);
            return content;
        }

        /// <summary>
        /// A custom printer takes precedence; after that the first matching case wins, so an item
        /// printable both as table and as list prints as a table.
        /// </summary>
        private Block GetContentBlock(ControlItem item) {
            if (TryGetCustomPrinter(item, out IControlItemPrinter printer)) {
                return GetContentBlock(printer, item);
            }

            switch (item) {
                case ComboBoxItem _:
                    // Enum-typed properties print their string value, other combo boxes the
                    // ToString of the raw value.
                    return new Paragraph(new Run(item.PropertyInfo.PropertyType.IsEnum ? item.StringValue : item.Value?.ToString()));
                case SearchableComboBoxItem _:
                    return new Paragraph(new Run(item.Value?.ToString()));
                case IPrintableAsTable printableAsTable:
                    return GetTableContentBlock(printableAsTable);
                case IPrintableAsList printableAsList:
                    return GetListContentBlock(printableAsList.List);
                case CheckBoxItem checkBoxItem:
                    return GetCheckBoxContentBlock(checkBoxItem);
                case RichTextItem _:
                    // The rich text box parses the stored text into its Document; the loop relies
                    // on each Add moving the first block out of that document so the count falls
                    // to zero.
                    var section = new Section();
                    var rtb = new RichTextBox {
                        Text = item.StringValue,
                    };

                    while (rtb.Document.Blocks.Count > 0) {
                        section.Blocks.Add(rtb.Document.Blocks.FirstBlock);
                    }

                    return section;
                default:
                    return new Paragraph(new Run(item.StringValue));
            }
        }

        /// <summary>
        /// The printer type must expose a single public GetContent method accepting the item, the
        /// print options and the page orientation in that order, since it is found by name and
        /// invoked with those three arguments.
        /// </summary>
        private Block GetContentBlock(IControlItemPrinter printer, ControlItem item) {
            var getContent = printer.GetType().GetMethod("GetContent");
            return (Block)getContent.Invoke(printer, new object[] {item, printOptions, pageOrientation});
        }

        /// <summary>
        /// Value must be a boxed bool for the cast, and the CheckBoxEditorPrintStyle resource must
        /// be reachable or FindResource throws; the box is disabled so it prints as a fixed state.
        /// </summary>
        private static Block GetCheckBoxContentBlock(CheckBoxItem checkBoxItem) {
            var checkBox = new CheckBox {
                IsChecked = (bool)checkBoxItem.Value,
                IsEnabled = false,
                Content   = checkBoxItem.Description
            };

            checkBox.Style = (Style)checkBox.FindResource("CheckBoxEditorPrintStyle");

            return new BlockUIContainer(checkBox);
        }

        /// <summary>
        /// Each entry is rendered through the CollectionPrintTemplate resource inside its own
        /// unmarked list item.
        /// </summary>
        private static Block GetListContentBlock(IEnumerable items) {
            var list = new System.Windows.Documents.List {
                MarkerStyle = TextMarkerStyle.None,
                Margin      = new Thickness(0),
                Padding     = new Thickness(0)
            };
            
            foreach (object o in items) {
                var cc = new ContentControl {
                    Content = o
                };
                cc.ContentTemplate = (DataTemplate)cc.FindResource("CollectionPrintTemplate");

                var paragraph = new Paragraph();
                paragraph.Inlines.Add(cc);
                list.ListItems.Add(new ListItem(paragraph));
            }

            return list;
        }

        /// <summary>
        /// In landscape, items implementing the landscape interface supply their alternate title,
        /// columns and rows; everything else uses the default set in both orientations.
        /// </summary>
        private Block GetTableContentBlock(IPrintableAsTable printableAsTable) {
            if (pageOrientation == PageOrientation.Landscape) {
                if (printableAsTable is IPrintableAsTableInLandscapeFormat printableAsTableInLandscapeFormat) {
                    return GetTableContentBlock(
                        printableAsTableInLandscapeFormat.TableTitle,
                        printableAsTableInLandscapeFormat.Columns,
                        printableAsTableInLandscapeFormat.Rows);
                }
            }

            return GetTableContentBlock(
                printableAsTable.TableTitle,
                printableAsTable.Columns,
                printableAsTable.Rows);
        }

        /// <summary>
        /// Builds an equal-width table with a bold caption row, each cell aligned like its column,
        /// plus an optional title paragraph above.
        /// </summary>
        private static Block GetTableContentBlock(string title, IList<TablePrintColumn> columns, IEnumerable<IEnumerable<string>> rows) {
            var table = new Table {
                CellSpacing = 5,
                FontFamily  = Printer.TableFontFamily
            };

            for (int i = 0; i < columns.Count; i++) {
                table.Columns.Add(new TableColumn {Width = new GridLength(1, GridUnitType.Star)});
            }

            var rowGroup = new TableRowGroup {FontSize = 10};
            table.RowGroups.Add(rowGroup);

            {
                var row = new TableRow();

                foreach (TablePrintColumn column in columns) {
                    row.Cells.Add(new TableCell(new Paragraph(new Run(column.Caption))) {
                        FontWeight    = FontWeights.Bold,
                        TextAlignment = column.TextAlignment
                    });
                }

                rowGroup.Rows.Add(row);
            }

            foreach (IEnumerable<string> cells in rows) {
                var row  = new TableRow();
                int  cell = 0;

                foreach (string s in cells) {
                    // Cells map to columns by position, so a row may not have more cells than
                    // there are columns; shorter rows simply end early.
                    TablePrintColumn column = columns[cell];
                    row.Cells.Add(new TableCell(new Paragraph(new Run(s))) {TextAlignment = column.TextAlignment});
                    cell++;
                }

                rowGroup.Rows.Add(row);
            }

            var section = new Section();

            // A null title adds no paragraph; the title uses the default size while the table text
            // is size 10.
            if (title != null) {
                section.Blocks.Add(new Paragraph(new Run {
                    Text = title,
                    FontSize = defaultFontSize
                }));
            }

            section.Blocks.Add(table);
            return section;
        }
        
        /// <summary>
        /// Creates each type's printer once per instance from the ControlItemPrinterAttribute with
        /// a parameterless constructor; later calls reuse the cached printer or the cached null.
        /// </summary>
        private bool TryGetCustomPrinter(ControlItem item, out IControlItemPrinter printer) {
            int token = item.GetType().MetadataToken;

            if (!customPrinters.TryGetValue(token, out printer)) {
                var attribute = item.GetType().GetCustomAttribute<ControlItemPrinterAttribute>();

                if (attribute != null) {
                    printer             = (IControlItemPrinter) Activator.CreateInstance(attribute.CustomPrinterType);
                    customPrinters[token] = printer;
                    return true;
                }

                customPrinters[token] = null;
                return false;
            }

            return printer != null;
        }
    }
}
