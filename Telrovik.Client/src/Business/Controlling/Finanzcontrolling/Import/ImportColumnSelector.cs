/*
 * Lets the user map the columns of a chosen worksheet to import properties, and publishes that
 * mapping when the dialog is confirmed. The constructor registers the properties and their
 * aliases, then selects the first worksheet, which builds the column items. Changing the worksheet
 * or the header row count rebuilds those items. Each column is pre-assigned a property by matching
 * its header text, and it shows up to three data rows as a preview. On confirm, duplicate
 * assignments are rejected; otherwise the property name to zero-based column index mapping is set
 * and the dialog closes.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
	using Telrovik.Client.Presentation;
	using Telrovik.Client.Presentation.Windows;
	using Microsoft.WindowsAPICodePack.Dialogs;

	[CorrespondingView(typeof(ImportColumnSelectorWindow))]
	[HelpPage("Excel-Import")]
	internal class ImportColumnSelector : DialogViewModel {
		/// <summary>
		/// Row count of the selected worksheet, used as the upper bound offered for the header row
		/// count.
		/// </summary>
		private int maximumNumberOfHeaderRows;
		private IReadOnlyDictionary<string, int> propertyNameToColumnIndexMapping;
		private readonly IList<ImportColumnSelectorProperty> properties = new List<ImportColumnSelectorProperty>();
		/// <summary>
		/// Maps an alias to a property name, compared case-insensitively under the current culture;
		/// Dictionary.Add throws if two properties share an alias.
		/// </summary>
		private readonly IDictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
		private int numberOfHeaderRows;
		private IEnumerable<ColumnMappingItem> columnMappingItems;
		private WorksheetItem selectedWorksheetItem;

		/// <summary>
		/// Properties must be added before the first worksheet is selected, because selecting it
		/// builds the column items, and their auto-assignment reads the aliases and properties.
		/// First throws when no worksheets are passed.
		/// </summary>
		public ImportColumnSelector(IEnumerable<Worksheet> worksheets, IEnumerable<ImportColumnSelectorProperty> properties) {
			foreach (ImportColumnSelectorProperty property in properties) {
				this.AddProperty(property);
			}

			this.WorksheetItems = worksheets.Select(worksheet => new WorksheetItem(worksheet.Name, worksheet.Rows)).ToArray();
			this.SelectedWorksheetItem = this.WorksheetItems.First();
		}

		private void AddProperty(ImportColumnSelectorProperty property) {
			this.properties.Add(property);
			foreach (string alias in property.Aliases) {
				this.aliases.Add(alias, property.PropertyName);
			}
		}

		/// <summary>
		/// Each property may be assigned to one column at most, and only the first duplicate is
		/// reported. Ignored columns have a null property name and are left out of both the check
		/// and the mapping, so the check also keeps ToDictionary from throwing.
		/// </summary>
		protected override void DefaultAction(object parameter) {
			string[] duplicates = ColumnMappingItems.Where(i => i.PropertyName != null).GroupBy(i => i.PropertyName)
				.Where(g => g.Count() > 1).Select(g => g.Key).ToArray();
			if (duplicates.Any()) {
				this.ShowDialog(new TaskDialog {
					Caption = "Falsche Auswahl",
					Icon = TaskDialogStandardIcon.Error,
					InstructionText = "Die Eigenschaft \"" + duplicates.First() + "\" wurde mehreren Spalten zugeordnet",
					Text = "Bitte ordnen Sie jede Eigenschaft nur einmal zu."
				});
			}
			else {
				this.PropertyNameToColumnIndexMapping =
					this.ColumnMappingItems.Where(i => i.PropertyName != null).ToDictionary(i => i.PropertyName, i => i.ColumnIndex);
				this.DialogResult = true;
				this.CloseAction();
			}
		}

		public IReadOnlyDictionary<string, int> PropertyNameToColumnIndexMapping {
			get => this.propertyNameToColumnIndexMapping;
			private set {
				if (Equals(this.propertyNameToColumnIndexMapping, value)) {
					return;
				}

				this.propertyNameToColumnIndexMapping = value;
				this.OnPropertyChanged(nameof(this.PropertyNameToColumnIndexMapping));
			}
		}

		public int NumberOfHeaderRows {
			get => this.numberOfHeaderRows;
			set {
				if (this.numberOfHeaderRows == value) {
					return;
				}

				this.numberOfHeaderRows = value;
				this.OnPropertyChanged(nameof(this.NumberOfHeaderRows));

				// Column names and previews depend on which row is the header, so every change
				// rebuilds the items and drops any assignments the user made by hand.
				this.ColumnMappingItems = this.CreateColumnMappingItems(this.selectedWorksheetItem.Rows).ToArray();
			}
		}

		public IEnumerable<WorksheetItem> WorksheetItems { get; }

		public WorksheetItem SelectedWorksheetItem {
			get => this.selectedWorksheetItem;
			set {
				if (Equals(this.selectedWorksheetItem, value)) {
					return;
				}

				this.selectedWorksheetItem = value;
				this.OnPropertyChanged(nameof(this.SelectedWorksheetItem));
				IEnumerable<Row> rows = this.selectedWorksheetItem.Rows;
				this.MaximumNumberOfHeaderRows = rows.Count();
				// An empty sheet gets 0 header rows; any other sheet starts with 1.
				this.NumberOfHeaderRows = Math.Min(this.MaximumNumberOfHeaderRows, 1);
				// Rebuilt here because the NumberOfHeaderRows setter only rebuilds when the count
				// changes, for example not when both the old and the new sheet get 1.
				this.ColumnMappingItems = this.CreateColumnMappingItems(rows).ToArray();
			}
		}

		public int MaximumNumberOfHeaderRows {
			get => this.maximumNumberOfHeaderRows;
			private set {
				if (this.maximumNumberOfHeaderRows == value) {
					return;
				}

				this.maximumNumberOfHeaderRows = value;
				this.OnPropertyChanged(nameof(this.MaximumNumberOfHeaderRows));
			}
		}

		public IEnumerable<ColumnMappingItem> ColumnMappingItems {
			get => this.columnMappingItems;
			private set {
				if (Equals(this.columnMappingItems, value)) {
					return;
				}

				this.columnMappingItems = value;
				this.OnPropertyChanged(nameof(this.ColumnMappingItems));
			}
		}

		public IEnumerable<PropertyNameItem> PropertyNameItems {
			get {
				// The null entry lets a column stay unmapped; the real properties follow it,
				// ordered by display name.
				yield return new PropertyNameItem(null, "(Ignorieren)");
				foreach (ImportColumnSelectorProperty property in this.properties.OrderBy(p => p.DisplayName)) {
					yield return new PropertyNameItem(property.PropertyName, property.DisplayName);
				}
			}
		}

		/// <summary>
		/// Each column is numbered by its position among the header cells, and that number indexes
		/// each preview row's cells. Example: with 2 header rows, names come from row 2 and
		/// previews from rows 3 to 5.
		/// </summary>
		private IEnumerable<ColumnMappingItem> CreateColumnMappingItems(IEnumerable<Row> rows) {
			IEnumerable<string> columnNames = GetColumnNames(rows, this.numberOfHeaderRows);
			Row[] previewRows = rows.Skip(this.NumberOfHeaderRows).Take(3).ToArray();
			int columnIndex = 0;
			foreach (string columnName in columnNames) {
				string propertyName = this.GetPropertyNameForColumnName(columnName);

				string[] previewValues = previewRows.Select(row => this.GetPreviewValue(row.Cells[columnIndex])).ToArray();

				yield return new ColumnMappingItem(columnName, columnIndex, propertyName, previewValues);

				columnIndex++;
			}
		}

		private string GetPreviewValue(Cell cell) {
			if (cell.Value == null) {
				return string.Empty;
			}

			return cell.Value.ToString();
		}

		private static IEnumerable<string> GetColumnNames(IEnumerable<Row> rows, int numberOfHeaderRows) {
			// With no header row, each cell of the first row gets a generated column name.
			if (numberOfHeaderRows == 0) {
				Row firstRow = rows.FirstOrDefault();
				if (firstRow == null) {
					return Enumerable.Empty<string>();
				}

				return GetExcelColumnNames(firstRow.Cells.Count);
			}

			// The last header row supplies the names: with 3 header rows this is the third row. No
			// columns result when the sheet has fewer rows than that.
			Row headerRow = rows.Skip(numberOfHeaderRows - 1).FirstOrDefault();
			if (headerRow == null) {
				return Enumerable.Empty<string>();
			}

			return headerRow.Cells.Select(GetColumnName);
		}

		/// <summary>
		/// Blank or missing header text falls back to the generated name for that position, so
		/// every column still gets a name.
		/// </summary>
		private static string GetColumnName(Cell headerRowCell, int columnIndex) {
			string value = headerRowCell.Value?.ToString();
			if (string.IsNullOrWhiteSpace(value)) {
				return GetExcelColumnName(columnIndex);
			}

			return value;
		}

		private static IEnumerable<string> GetExcelColumnNames(int numberOfColumns) {
			for (int i = 0; i < numberOfColumns; i++) {
				yield return GetExcelColumnName(i);
			}
		}

		private static string GetExcelColumnName(int columnIndex) {
			// The zero-based index is shifted to one-based before it is formatted.
			return $"Spalte {Presentation.Export.ExcelCell.GetColumnIndex(columnIndex + 1)}";
		}

		/// <summary>
		/// Matching tries the alias first, then the display name, then the property name, each
		/// ignoring case. The first hit wins, and null leaves the column unassigned.
		/// </summary>
		private string GetPropertyNameForColumnName(string columnName) {
			if (this.aliases.TryGetValue(columnName, out string propertyName)) {
				return propertyName;
			}

			ImportColumnSelectorProperty property = this.properties.FirstOrDefault(p => string.Equals(p.DisplayName, columnName, StringComparison.CurrentCultureIgnoreCase));
			if (!property.IsEmpty) {
				return property.PropertyName;
			}

			property = this.properties.FirstOrDefault(p => string.Equals(p.PropertyName, columnName, StringComparison.CurrentCultureIgnoreCase));
			if (!property.IsEmpty) {
				return property.PropertyName;
			}

			return null;
		}
	}

	internal class WorksheetItem : ViewModel {
		public WorksheetItem(string name, IEnumerable<Row> rows) {
			this.Name = name;
			this.Rows = rows;
		}

		public string Name { get; }
		public IEnumerable<Row> Rows { get; }
	}

	/// <summary>
	/// One row of the mapping grid; only PropertyName changes after construction, as the user
	/// reassigns the column.
	/// </summary>
	internal class ColumnMappingItem : ViewModel {
		private string propertyName;

		public ColumnMappingItem(string columnName, int columnIndex, string propertyName, IEnumerable<string> previewValues) {
			this.ColumnName = columnName;
			this.ColumnIndex = columnIndex;
			this.PropertyName = propertyName;
			this.PreviewValues = previewValues;
		}

		public string ColumnName { get; }
		public int ColumnIndex { get; }

		public string PropertyName {
			get => this.propertyName;
			set {
				if (string.Equals(this.propertyName, value, StringComparison.Ordinal)) {
					return;
				}

				this.propertyName = value;
				this.OnPropertyChanged(nameof(this.PropertyName));
			}
		}

		public IEnumerable<string> PreviewValues { get; }
	}

	internal class PropertyNameItem : ViewModel {
		public PropertyNameItem(string propertyName, string displayName) {
			this.PropertyName = propertyName;
			this.DisplayName = displayName;
		}

		public string PropertyName { get; }
		public string DisplayName { get; }
	}
}
