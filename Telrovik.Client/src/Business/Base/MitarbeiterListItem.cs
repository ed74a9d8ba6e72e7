/*
 * Collection editor item for employees. The bound value is a sequence of (PersonListDto, active
 * flag) pairs, which CollectionValues wraps as MitarbeiterItem and orders with active entries
 * first, then by person. The nested printer, selected through the ControlItemPrinter attribute,
 * renders the same values as a three-column flow-document table. Active people come first, and
 * inactive ones follow under a bold caption.
 */
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.ObjectContextActions;
using Telrovik.Client.Presentation.Print;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Telrovik.Client.Business.Base
{
	[ControlItemPrinter(typeof(MitarbeiterListItem.MitarbeiterPrinter))]
	internal class MitarbeiterListItem : CollectionItem
	{
		public MitarbeiterListItem(object sourceObject, string property, ControlItemConfiguration configuration, ItemsSource itemsSource) : base(sourceObject, property, configuration, itemsSource)
		{
		}
		public static IEnumerable<ObjectContextAction> ContextActions => ObjectContextActionProvider.GetActions<PersonListDto>();

		/// <summary>
		/// A Value that is not a sequence of such pairs yields an empty sequence. Descending order
		/// on IsActive puts true before false.
		/// </summary>
		protected override IEnumerable<object> CollectionValues => (Value as IEnumerable<(PersonListDto, bool)>)?.Select(e => new MitarbeiterItem(e.Item1, e.Item2)).OrderByDescending(e => e.IsActive).ThenBy(e => e.Person)?.Cast<object>() ?? Enumerable.Empty<object>();

		private class MitarbeiterPrinter : IControlItemPrinter<MitarbeiterListItem>
		{
			public string Caption { get; }
			public bool HasLabel { get; }

			public Block GetContent(MitarbeiterListItem controlItem, IEnumerable<PrintOption> printOptions, System.Printing.PageOrientation orientation)
			{
				var table = new Table { Padding = new Thickness(0), Margin = new Thickness(0), CellSpacing = 5 };
				for (int i = 0; i < 3; i++)
					table.Columns.Add(new TableColumn { Width = new GridLength(1, GridUnitType.Star) });
				var rowGroup = new TableRowGroup { FontSize = 13 };
				// Active people get no caption row. Because they are added first, the inactive
				// caption can tell from existing rows whether it needs a top gap.
				AddRows(null, controlItem.CollectionValues.Cast<MitarbeiterItem>().Where(i => i.IsActive));
				AddRows("Inaktive Mitarbeiter", controlItem.CollectionValues.Cast<MitarbeiterItem>().Where(i => !i.IsActive));

				void AddRows(string caption, IEnumerable<MitarbeiterItem> items)
				{
					// An empty group adds nothing, not even its caption.
					if (items.Any())
					{
						TableRow rowItem = new TableRow();
						if (!string.IsNullOrEmpty(caption))
						{
							// A 10-unit top margin is used only when rows already exist, which
							// separates the inactive block from the active one.
							var topMargin = rowGroup.Rows.Any() ? 10d : 0;
							rowItem.Cells.Add(new TableCell(new Paragraph(new Bold(new Run(caption)))) { ColumnSpan = 3, Padding = new Thickness(0, topMargin, 0, 0) });
							rowGroup.Rows.Add(rowItem);
							rowItem = new TableRow();
						}

						foreach (MitarbeiterItem item in items)
						{
							rowItem.Cells.Add(new TableCell(new Paragraph(new Run(item.Person.ToString()))));        // Nächste Zelle
							// Cells fill left to right, and a full row of three is committed
							// before a new one starts. For example, five people give one full row
							// plus a trailing row of two, which is added below.
							if (rowItem.Cells.Count() == 3)
							{
								rowGroup.Rows.Add(rowItem);
								rowItem = new TableRow();
							}
						}
						if (rowItem.Cells.Any())
							rowGroup.Rows.Add(rowItem);
					}
				}

				table.RowGroups.Add(rowGroup);
				return table;
			}
		}
	}
}
