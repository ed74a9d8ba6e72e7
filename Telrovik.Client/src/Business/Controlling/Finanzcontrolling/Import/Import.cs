/*
 * Holds the import list of one basis type and the commands that fill, take over and clear it.
 * OnImport offers one file filter per server parser plus local Excel filters. Files matching a
 * parser filter are uploaded to the server. Excel files are read locally with XlsxReader or
 * ExcelXmlReader, mapped to booking properties through an ImportColumnSelector dialog, and sent as
 * new bookings. Single bookings are saved and deleted through the list's base class. Every path
 * ends in RefreshLists, and the changed list reports IsImportActive again, so the commands
 * re-evaluate whether they may run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Import;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    /// <summary>
    /// Import list of one basis type: files are read into the list, the bookings can be corrected
    /// there and are then taken over into the bookings of the basis.
    /// </summary>
    internal abstract class Import<TImportbuchungDto> : EditableListViewModel<TImportbuchungDto>
        where TImportbuchungDto : ImportbuchungDto, new()
    {
        protected Import()
        {
            // Taking over and clearing both need a finished server import and at least one booking
            // in the list. Import only depends on CanImport.
            ImportCommand = new UICommand("Datei importieren", _ => OnImport(), _ => CanImport);
            WriteCommand = new UICommand("Buchungen übernehmen", _ => OnWrite(), _ => !IsImportActive && SourceDtos.Any());
            ClearCommand = new UICommand("Importliste leeren", _ => OnClear(), _ => !IsImportActive && SourceDtos.Any());
        }

        /// <summary>
        /// The basis the imported bookings are written to.
        /// </summary>
        protected abstract BasisDto.BasisType BasisType { get; }

        /// <summary>
        /// Null while no list is loaded or the list is of another type, in which case
        /// IsImportActive is false.
        /// </summary>
        protected ImportbuchungListDto Dto => ListDto as ImportbuchungListDto;

        /// <summary>
        /// True while a server parser still fills the import list.
        /// </summary>
        public bool IsImportActive => Dto?.IsActive == true;

        /// <summary>
        /// The base only blocks while a server parser still fills the list. Subtypes may add
        /// further conditions.
        /// </summary>
        protected virtual bool CanImport => !IsImportActive;

        public UICommand ImportCommand { get; }

        public UICommand WriteCommand { get; }

        public UICommand ClearCommand { get; }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // Scoped by BasisType, so each subtype sees only the import bookings of its own basis.
            return await Service.Instance.Client.GetImportbuchungListAsync(false, BasisType, cancellationToken);
        }

        protected override void OnListDtoChanged()
        {
            base.OnListDtoChanged();
            // IsImportActive is computed from the list DTO and has no setter, so a new list must
            // announce it here or the bound commands and indicators keep the old state.
            OnPropertyChanged(nameof(IsImportActive));
        }

        protected override int InternalSave(TImportbuchungDto sourceObject)
        {
            return Service.Instance.Client.SaveImportbuchung(sourceObject, BasisType);
        }

        protected override void DeleteItem(int id)
        {
            Service.Instance.Client.DeleteImportbuchungen(new[] { id }, BasisType);
        }

        protected abstract IEnumerable<ImportFileFilter> GetFileFilters();

        protected ImportFileFilter GetExcelFileFilter() => new ImportFileFilter("Excel-Dateien", "*.xlsx;*.xml");

        /// <summary>
        /// One filter per parser of the server, e.g. for the export files of a finance system.
        /// </summary>
        protected IEnumerable<ImportFileFilter> GetServerFileFilters()
        {
            // Extensions without a leading star get one, so ".csv" becomes "*.csv". A parser
            // without extensions accepts "*". Several are joined with ";", as in "*.csv;*.txt".
            // The parser name is passed as the filter's third argument.
            return Service.Instance.Client.GetImportParserInfos()
                .Select(p => new ImportFileFilter(p.Name, string.Join(";", (p.FileExtensions ?? new[] { "*" }).Select(e => e.StartsWith("*") ? e : "*" + e)), p.Name))
                .ToArray();
        }

        /// <summary>
        /// The columns an Excel file can be mapped to; the aliases are header names found in
        /// common exports.
        /// </summary>
        protected virtual IEnumerable<ImportColumnSelectorProperty> ExcelImportProperties => new[]
        {
            new ImportColumnSelectorProperty(nameof(ImportbuchungDto.ImportKArtNr), "Kostenart", "Kostenartnummer", "KArt"),
            new ImportColumnSelectorProperty(nameof(ImportbuchungDto.ImportKStNr), "Kostenstelle", "Kostenstellennummer", "KSt"),
            new ImportColumnSelectorProperty(nameof(ImportbuchungDto.ImportKTrNr), "Kostenträger", "Kostenträgernummer", "KTr"),
            new ImportColumnSelectorProperty(nameof(ImportbuchungDto.ImportProjektNr), "Projekt", "Projektnummer"),
            new ImportColumnSelectorProperty(nameof(ImportbuchungDto.Periode)),
            new ImportColumnSelectorProperty(nameof(ImportbuchungDto.Betrag)),
            new ImportColumnSelectorProperty(nameof(ImportbuchungDto.Text))
        };

        private void OnImport()
        {
            // Materialised once, so the dialog's filter string and the FilterIndex lookup below
            // index the same sequence.
            var filters = GetFileFilters().ToArray();
            var dialog = new OpenFileDialog { Filter = string.Join("|", filters.Select(f => f.Filter)) };
            if (dialog.ShowDialog() != true)
                return;

            // OpenFileDialog.FilterIndex counts from 1, so choosing the second filter picks
            // filters[1].
            var filter = filters[dialog.FilterIndex - 1];
            // Only filters that carry a parser name go to the server. Every other filter is read
            // locally as an Excel file.
            var imported = filter.ParserName != null
                ? UploadFileWithServerParser(filter.ParserName, dialog.FileName)
                : ImportExcelFile(dialog.FileName);
            // A cancelled column dialog or an unreadable file returns false and leaves the list as
            // it is.
            if (imported)
                RefreshLists();
        }

        /// <summary>
        /// Sends the file to the server parser, which fills the import list.
        /// </summary>
        protected virtual bool UploadFileWithServerParser(string parserName, string path)
        {
            // The file stream stays open until Wait returns, so the upload has been read in full
            // before it is closed. Wait blocks the caller, and a failing upload surfaces as an
            // exception rather than as a false result.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                Service.Instance.Client.ReadImportAsync(new ImportUpload(parserName, stream)).Wait();
            return true;
        }

        private bool ImportExcelFile(string path)
        {
            IEnumerable<Worksheet> worksheets;
            try
            {
                // The extension is compared case-insensitively, so ".XML" also uses the XML
                // reader. Every other extension, including ".xlsx", goes to XlsxReader.
                worksheets = string.Equals(Path.GetExtension(path), ".xml", StringComparison.OrdinalIgnoreCase)
                    ? new ExcelXmlReader(path).ReadWorksheets()
                    : XlsxReader.ReadWorksheets(path);
            }
            catch (Exception exc) when (exc is IOException || exc is System.Xml.XmlException || exc is InvalidOperationException)
            {
                // Only I/O, XML and invalid-operation errors are reported in this dialog. Any
                // other exception propagates to the caller.
                ShowDialog(new TaskDialog
                {
                    Caption = "Importdatei konnte nicht geöffnet werden",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = "Öffnen der Importdatei ist fehlgeschlagen",
                    Text = exc.Message
                });
                return false;
            }

            // A workbook without worksheets imports nothing and returns false.
            if (!worksheets.Any())
                return false;

            var selector = new ImportColumnSelector(worksheets, ExcelImportProperties);
            if (selector.ShowDialog(this) != true)
                return false;

            // The chosen header rows are skipped, and every remaining row becomes one booking. All
            // bookings reach the server in a single AddImportbuchungen call.
            var buchungen = selector.SelectedWorksheetItem.Rows
                .Skip(selector.NumberOfHeaderRows)
                .Select(row => CreateImportbuchung(row, selector.PropertyNameToColumnIndexMapping))
                .ToArray();
            Service.Instance.Client.AddImportbuchungen(buchungen, BasisType);
            return true;
        }

        private static TImportbuchungDto CreateImportbuchung(Row row, IReadOnlyDictionary<string, int> propertyNameToColumnIndex)
        {
            var buchung = new TImportbuchungDto();
            foreach (var mapping in propertyNameToColumnIndex)
            {
                // XlsxReader leaves trailing empty cells out of a row, so a mapped column past the
                // row's end counts as an empty cell.
                var value = mapping.Value < row.Cells.Count ? row.Cells[mapping.Value].Value : null;
                var property = typeof(TImportbuchungDto).GetProperty(mapping.Key);
                // An empty cell or a mapping to a property the DTO type lacks leaves that property
                // at its default.
                if (value == null || property == null)
                    continue;
                property.SetValue(buchung, ConvertValue(value, property.PropertyType));
            }
            return buchung;
        }

        /// <summary>
        /// Texts are read in German notation; Excel serial numbers become dates.
        /// </summary>
        private static object ConvertValue(object value, Type type)
        {
            // Nullable targets are converted to their underlying type, so a decimal? property is
            // filled like a decimal.
            var targetType = Nullable.GetUnderlyingType(type) ?? type;
            var culture = CultureInfo.GetCultureInfo("de-DE");
            if (targetType == typeof(string))
                return Convert.ToString(value, culture);
            // XlsxReader keeps dates as decimal serial numbers, and FromOADate turns them into
            // DateTime values here.
            if (targetType == typeof(DateTime) && value is decimal serial)
                return DateTime.FromOADate((double)serial);
            if (targetType == typeof(DateTime))
                return Convert.ToDateTime(value, culture);
            // A blank text for a number or other non-text property yields null instead of a
            // conversion error.
            if (value is string text && string.IsNullOrWhiteSpace(text))
                return null;
            // Texts use German notation, so "1.234,50" converts to 1234.50 for a decimal property.
            return Convert.ChangeType(value, targetType, culture);
        }

        private async void OnWrite()
        {
            // The server checks the whole list first. A single invalid booking stops the takeover,
            // and nothing is written.
            if (!await Service.Instance.Client.AreAllImportbuchungenValidAsync(BasisType))
            {
                ShowDialog(new TaskDialog
                {
                    Caption = Title,
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = "Die Importliste enthält fehlerhafte Buchungen",
                    Text = "Bitte korrigieren oder entfernen Sie die fehlerhaften Buchungen."
                });
                return;
            }

            // The takeover runs on the server for the whole list of this basis type. Both lists
            // are refreshed afterwards.
            await Service.Instance.Client.WriteImportAsync(BasisType);
            RefreshLists();
        }

        private async void OnClear()
        {
            var dialog = new TaskDialog
            {
                Caption = Title,
                Icon = TaskDialogStandardIcon.Warning,
                InstructionText = "Möchten Sie die Importliste wirklich leeren?",
                StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No
            };
            // Only an explicit Yes clears the list. No or closing the dialog keeps it.
            if (ShowDialog(dialog) != TaskDialogResult.Yes)
                return;

            await Service.Instance.Client.ClearImportListAsync(BasisType);
            RefreshLists();
        }
    }
}
