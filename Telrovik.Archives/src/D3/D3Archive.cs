/*
 * Connects invoices and bookings to a D3 document archive through a remote API connector, turning
 * each operation into named API calls. GetData and TryGetArchiveData search by voucher number,
 * optionally within one calendar year, send GetDocumentList and wrap the returned doc_id values in
 * D3ArchiveData together with the configured connection settings. SetData finds the invoice's
 * document id, turns configured invoice and split fields into strings and sends UpdateAttributes.
 * ImportRechnungslauf sends a file with ImportDocument and then links it under the invoice's
 * document with LinkDocuments. All calls are built by CreateCall, and each response is checked by
 * a D3ErrorHandler before any result is read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Telrovik.Archives.Common;
using Telrovik.DataModels.Rechnung;
using weldavik.Common.D3.Remote;
using Rechnung = Telrovik.DataModels.Rechnung.Rechnung;

namespace Telrovik.Archives.D3
{
    public class D3Archive : Common.ArchiveClient<D3ArchiveConfiguration>, IDisposable
    {
        /// <summary>
        /// Remote function names that CreateCall assigns to IApiCall.Function.
        /// </summary>
        public const string GetDocumentListFunction = "GetDocumentList";
        public const string UpdateAttributesFunction = "UpdateAttributes";
        public const string ImportDocumentFunction = "ImportDocument";
        public const string LinkDocumentsFunction = "LinkDocuments";

        /// <summary>
        /// Used by every call of this instance; when built by GetApiConnector it is already
        /// connected, and Dispose releases it only if it is an ApiConnector.
        /// </summary>
        private readonly IApiConnector connector;

        /// <summary>
        /// The connector is built and connected while the arguments are evaluated, before the
        /// chained constructor runs, so a failing Connect makes construction throw.
        /// </summary>
        public D3Archive(D3ArchiveConfiguration configuration) : this(configuration, GetApiConnector(configuration))
        {
        }

        /// <summary>
        /// Copies the connection settings from the configuration onto a new ApiConnector and opens
        /// the connection, so the caller receives a ready connector.
        /// </summary>
        private static IApiConnector GetApiConnector(D3ArchiveConfiguration configuration)
        {
            var connector = new ApiConnector()
                {
                    Archive = configuration.Archive,
                    Encoding = configuration.Encoding,
                    Host = configuration.Host,
                    Language = configuration.Language,
                    Password = configuration.Password,
                    Port = configuration.Port,
                    User = configuration.User
                };
            connector.Connect();
            return connector;
        }

        /// <summary>
        /// Takes any IApiConnector as it is; this constructor never calls Connect, so the caller
        /// must pass one that is ready to execute calls.
        /// </summary>
        public D3Archive(D3ArchiveConfiguration configuration, IApiConnector connector): base(configuration)
        {
            this.connector = connector;
        }

        /// <summary>
        /// Finds the archived documents for a booking: the document type is chosen among the
        /// BelegDocumentType entries by the voucher number, and the search requires a hit, so no
        /// match ends in ArchiveDocumentNotFoundException from Search.
        /// </summary>
        public override BusinessObjects.Archive.ArchiveData GetData(Telrovik.DataModels.Controlling.Finanzcontrolling.Istbuchung buchung)
        {
            var documentType = Configuration.DocumentTypes.OfType<BelegDocumentType>().GetDocumentTypeByBelegnummer(buchung.Belegnummer);
            if (documentType == null)
                throw new Common.ArchiveDocumentTypeNotHandledException("Es konnte kein Dokumententyp anhand der Sequenznummer ermittelt werden.");

            var parameters = new Dictionary<SearchField, string>()
                {
                    { SearchField.Belegnummer, buchung.Belegnummer},
                };

            // With IncludeYear the search covers a whole calendar year taken from Belegdatum, or
            // from Periode when Belegdatum is null; a date in 2021 gives "01.01.2021-31.12.2021".
            if (Configuration.IncludeYear)
            {
                var date = buchung.Belegdatum ?? buchung.Periode;
                parameters[SearchField.Belegdatum] = $"01.01.{date.Year}-31.12.{date.Year}";
            }

            var result = Search(documentType, parameters);
            return CreateData(result.ToArray());
        }

        /// <summary>
        /// Writes invoice attributes back to its archived document. Nothing happens in read-only
        /// mode; exactly one RechnungDocumentType must be configured, because SingleOrDefault
        /// throws when there are several and the code below throws when there is none.
        /// </summary>
        public override void SetData(Rechnung rechnung)
        {
            if (Configuration.ReadOnly)
                return;

            var documentType = Configuration.DocumentTypes.OfType<RechnungDocumentType>().SingleOrDefault();
            if (documentType == null)
                throw new ArgumentException("Es wurde kein Objekt vom Typ RechnungDocumentType gefunden.", nameof(Configuration.DocumentTypes));

            // The id comes from stored archive data when present, otherwise from a search by
            // voucher number; in both cases only the first id is updated.
            string documentId;
            if (rechnung.ArchiveData != null)
                documentId = ((BusinessObjects.Archive.D3ArchiveData)Deserialize(rechnung.ArchiveData)).DocumentIds.First();
            else if (TryGetArchiveData(rechnung, out var archiveData) && archiveData is BusinessObjects.Archive.D3ArchiveData d3ArchiveData)
                documentId = d3ArchiveData.DocumentIds.First();
            else
            {
                // No document found means the update is skipped with a trace message, not an
                // exception.
                Trace.WriteLine($@"Archivdaten für Rechnung {rechnung.Id} wurde nicht geschrieben, da keine Archivdaten vorhanden sind und unter der Belegnummer '{rechnung.Sequenznummer}' keine Rechnung im Archiv gefunden wurde.");
                return;
            }

            // The document id tells UpdateAttributes which document to change; the configured
            // single-value fields are added to this same dictionary below.
            var parameters = new Dictionary<SearchField, string>()
                {
                    { SearchField.DokumentId, documentId},
                };

            // Array fields, each holding one value per current split.
            var multiParams = new Dictionary<SearchField, string[]>();

            // Adds one array field with one value per current split, ordered by split Id so that
            // position n in every array field refers to the same split; splits with Ids 7 and 3
            // put the values of split 3 first. Fields without a mapping here throw
            // ArgumentException.
            void AddAufteilungImportParameters(SearchField searchField, int fieldIndex)
            {
                Func<Aufteilung, object> by;
                switch (searchField)
                {
                    case SearchField.Beträge:
                        by = (a) => a.Betrag;
                        break;
                    case SearchField.Buchungstexte:
                        by = (a) => a.Buchungstext;
                        break;
                    case SearchField.Steuerschlüssel:
                        by = (a) => a.Steuerschlüssel;
                        break;
                    case SearchField.Notizen:
                        by = (a) => a.Notiz;
                        break;
                    case SearchField.Verantwortliche:
                        by = (a) => a.Verantwortlicher?.ToString();
                        break;
                    case SearchField.Kostenarten:
                        by = (a) => a.Kostenart;
                        break;
                    case SearchField.Kostenstellen:
                        by = (a) => a.Kostenstelle;
                        break;
                    case SearchField.Kostenträger:
                        by = (a) => a.Kostenträger;
                        break;
                    case SearchField.Projekte:
                        by = (a) => a.Projekt;
                        break;
                    default:
                        throw new ArgumentException($"Das Feld {searchField} wird aktuell nicht unterstützt.");
                }
                multiParams.Add(searchField, rechnung.CurrentAufteilungen.OrderBy(a => a.Id).Select(by).Select(value => GetStringValue(value, fieldIndex)).ToArray());
            }
            

            // The value of each configured field is its D3 field index; it decides the number and
            // date formatting in GetStringValue, and array fields are routed to the per-split
            // handling.
            foreach (var field in documentType.Fields)
            {
                if (DocumentTypeExtensions.IsArrayField(field.Key))
                    AddAufteilungImportParameters(field.Key, field.Value);
                else
                    parameters[field.Key] = GetFieldValue(rechnung, field);
            }

            // Runs after the loop so it overwrites the signed amount: for a negative amount, when
            // the type can express a credit note through Discriminator or IsGutschrift, the amount
            // is sent without sign, so -120.50 becomes "120.50" next to "Gutschrift" or "Ja".
            // Without either field the sign is kept.
            if (rechnung.Betrag < 0 && documentType.Fields.TryGetValue(SearchField.Betrag, out var index))
            {
                if (documentType.Fields.ContainsKey(SearchField.Discriminator) || documentType.Fields.ContainsKey(SearchField.IsGutschrift))
                {
                    parameters[SearchField.Betrag] = GetStringValue(Math.Abs(rechnung.Betrag.Value), index);
                }
            }

            var call = CreateCall(UpdateAttributesFunction, documentType, parameters, multiParams);
            // Requests the same "number" export parameter as Search; the response below is only
            // checked for errors.
            call.ExportParameters.Add("number");

            var result = connector.Execute(call);
            // No extra error code texts are registered here, unlike in Import and LinkDocuments.
            new D3ErrorHandler().CheckResult(result);
        }

        /// <summary>
        /// Formats one invoice value with the rules of the field's configured index.
        /// </summary>
        private static string GetFieldValue(Rechnung rechnung, KeyValuePair<SearchField, int> field)
        {
            return GetStringValue(GetFieldValue(rechnung, field.Key), field.Value);
        }

        /// <summary>
        /// Maps a single-value field to an invoice value or to a derived text. Credit note flags
        /// depend on the sign of Betrag, Wirtschaftsjahr takes the year of Buchungsdatum, else of
        /// Rechnungsdatum, else null. Fields without a case throw ArgumentException.
        /// </summary>
        private static object GetFieldValue(Rechnung rechnung, SearchField field)
        {
            switch (field)
            {
                case SearchField.Belegdatum:
                    return rechnung.Rechnungsdatum;
                case SearchField.Belegnummer:
                    return rechnung.Sequenznummer;
                case SearchField.Betrag:
                    return rechnung.Betrag;
                case SearchField.BIC:
                    return rechnung.BIC;
                case SearchField.Buchungstext:
                    return rechnung.Buchungstext;
                case SearchField.IBAN:
                    return rechnung.IBAN;
                case SearchField.KreditorName:
                    return rechnung.Name;
                case SearchField.KreditorNummer:
                    return rechnung.IdentNr;
                case SearchField.Notiz:
                    return rechnung.Notiz;
                case SearchField.RechnungId:
                    return rechnung.Id;
                case SearchField.Rechnungsnummer:
                    return rechnung.Rechnungsnummer;
                case SearchField.Verantwortlicher:
                    return rechnung.Verantwortlicher;
                case SearchField.Währung:
                    return rechnung.Währung;
                case SearchField.Zahlungsfrist:
                    return rechnung.Zahlungsfrist;
                case SearchField.IsGutschrift:
                    // A null Betrag compares as not negative, which gives "Nein" here and
                    // "Rechnung" below.
                    return rechnung.Betrag < 0 ? "Ja" : "Nein";
                case SearchField.Discriminator:
                    return rechnung.Betrag < 0 ? "Gutschrift" : "Rechnung";
                case SearchField.ExterneZahlung:
                    return rechnung.ExternerZahlungsdienstleister ? "Ja" : "Nein";
                case SearchField.Belegart:
                    return rechnung.IsNetto ? "netto" : "brutto";
                case SearchField.Wirtschaftsjahr:
                    return rechnung.Buchungsdatum?.Year ?? rechnung.Rechnungsdatum?.Year;
                default:
                    throw new ArgumentException($"Das Feld {field} wird aktuell nicht unterstützt.");
            }
        }

        /// <summary>
        /// Indices 50 to 59 format a DateTime as dd.MM.yyyy, and indices 70 to 89 format decimal,
        /// double, float and int with the invariant culture, so 1234.5m gives "1234.5". Every other
        /// case, including a date at another index, uses the culture-dependent ToString, and null
        /// stays null.
        /// </summary>
        private static string GetStringValue(object value, int fieldIndex)
        {
            if (fieldIndex >= 50 && fieldIndex < 60 && value is DateTime dateTime)
                return dateTime.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            else if (fieldIndex >= 70 && fieldIndex < 90)
            {
                if (value is decimal decimalValue)
                    return decimalValue.ToString(CultureInfo.InvariantCulture);
                else if (value is double doubleValue)
                    return doubleValue.ToString(CultureInfo.InvariantCulture);
                else if (value is float floatValue)
                    return floatValue.ToString(CultureInfo.InvariantCulture);
                else if (value is int intValue)
                    return intValue.ToString(CultureInfo.InvariantCulture);
            }

            return value?.ToString();
        }
        /// <summary>
        /// Searches by voucher number without requiring a hit. data is always set, with an empty id
        /// list when nothing is found, and the return value says whether any id was found. Throws
        /// when no RechnungDocumentType is configured, and SingleOrDefault throws when several are.
        /// </summary>
        public override bool TryGetArchiveData(Rechnung rechnung, out BusinessObjects.Archive.ArchiveData data)
        {
            var documentType = Configuration.DocumentTypes.OfType<RechnungDocumentType>().SingleOrDefault();
            if (documentType == null)
                throw new Common.ArchiveDocumentTypeNotHandledException("Es konnte kein Dokument vom Typ RechnungDocumentType gefunden werden.");

            var parameters = new Dictionary<SearchField, string>()
                {
                   { SearchField.Belegnummer, rechnung.Sequenznummer},
                };

            if (Configuration.IncludeYear)
            {
                // Rechnungsdatum must have a value when IncludeYear is set, since Value throws on
                // null.
                parameters[SearchField.Belegdatum] = $"01.01.{rechnung.Rechnungsdatum.Value.Year}-31.12.{rechnung.Rechnungsdatum.Value.Year}";
            }

            var result = Search(documentType, parameters, false);

            data = CreateData(result.ToArray());
            // The ids are produced lazily from the result table, so this is a second pass over the
            // same rows.
            return result.Any();
        }

        /// <summary>
        /// Sends GetDocumentList in attribute name/value form and yields the doc_id column of each
        /// row. Zero rows throw ArchiveDocumentNotFoundException unless requireResult is false, in
        /// which case an empty array is returned.
        /// </summary>
        private IEnumerable<string> Search(DocumentType documentType, IDictionary<SearchField, string> parameters, bool requireResult = true)
        {
            if (documentType == null)
                throw new ArgumentNullException(nameof(documentType));

            var call = CreateCall(GetDocumentListFunction, documentType, parameters, keyValue: true);
            call.ExportParameters.Add("number");

            var result = connector.Execute(call);
            new D3ErrorHandler().CheckResult(result);

            if (result.Table.RowCount == 0)
            {
                if (requireResult)
                    throw new Common.ArchiveDocumentNotFoundException();
                else
                    return new string[0];
            }
            
            return result.Table.Select(r => r["doc_id"]);
        }

        /// <summary>
        /// Imports the file at path as a Rechnungslauf document and links it under the invoice's
        /// document. The invoice must already carry archive data with exactly one document id,
        /// since Single throws otherwise; read-only mode skips everything.
        /// </summary>
        public override void ImportRechnungslauf(Rechnung rechnung, string path)
        {
            if (Configuration.ReadOnly)
                return;

            if (rechnung.ArchiveData == null)
                throw new ArgumentException("Die Rechnung enthält keine D3-Archivdaten. Der Rechnungslauf kann daher nicht archiviert werden, da er nicht mit dem Rechnungsdokument verknüpft werden kann.", nameof(rechnung));

            var documentId = ((BusinessObjects.Archive.D3ArchiveData)Deserialize(rechnung.ArchiveData)).DocumentIds.Single();

            // The first configured RechnungslaufDocumentType is used; if there is none,
            // D3ArchiveException is thrown.
            var documentType = Configuration.DocumentTypes.OfType<RechnungslaufDocumentType>().FirstOrDefault() ?? throw new D3ArchiveException("Der Dokumententyp für den Rechnungslauf ist nicht konfiguriert.");
            // Fields are optional for this type; without them only the file parameters that Import
            // adds are sent.
            var parameters = documentType.Fields?.ToDictionary(f => f.Key, f => GetFieldValue(rechnung, f)) ?? new Dictionary<SearchField, string>();

            // The stored file name is fixed to "Rechnungslauf" instead of the name taken from the
            // path.
            var importedDocumentId = Import(path, documentType, parameters, "Rechnungslauf");
            // Linking needs the new id, so it must follow the import; the invoice's document
            // becomes the parent.
            LinkDocuments(documentId, importedDocumentId);
        }

        /// <summary>
        /// Copies the parameters so the caller's dictionary stays unchanged, then sets file name,
        /// extension and the configured user, overwriting any existing entries. A null fileName
        /// takes the path's name without extension, so "C:\out\lauf.pdf" gives "lauf" and ".pdf".
        /// </summary>
        private string Import(string path, DocumentType documentType, IDictionary<SearchField, string> parameters, string fileName = null)
        {
            parameters = new Dictionary<SearchField, string>(parameters)
                {
                    [SearchField.FileName] = fileName ?? Path.GetFileNameWithoutExtension(path),
                    [SearchField.FileExtension] = Path.GetExtension(path),
                    [SearchField.Benutzer] = Configuration.User
                };

            var call = CreateCall(ImportDocumentFunction, documentType, parameters);
            // Requests the new document id and the transfer error field back, using the field
            // names of this document type.
            call.ExportParameters.Add(DocumentTypeExtensions.GetFieldName(SearchField.DokumentId, documentType));
            call.ExportParameters.Add(DocumentTypeExtensions.GetFieldName(SearchField.TransferError, documentType));
            IApiResponse result;

            // The file is sent as the call's table stream and stays open only while Execute runs.
            using (var stream = File.OpenRead(path))
            {
                call.TableStream = stream;
                result = connector.Execute(call);
            }

            // Registers texts for the import error codes before checking the response.
            new D3ErrorHandler()
                {
                    [20] = "Fehler beim Anlegen der temporären Datei.",
                    [21] = "Fehler beim Schreiben in die temporäre Datei.",
                    [22] = "Fehler beim Empfangen der Nutzdatei.",
                    [24] = "Fehler beim Empfangen der Daten: die gesendeten Daten haben die Länge 0.",
                    [45] = "Fehler: Kein Proxy-Support beim Empfangen der Daten.",
                    [100] = "Keine Berechtigung zur Erstellung einer abhängigen Datei zu diesem Dokument.",
                    [197] = "Der eingegebene Attribut-Datensatz enthält eine nicht erlaubte Kombination von Sonderzeichen und lässt sich daher nicht abspeichern (das Suchen der am besten passenden Codepage schlug fehl).",
                    [681] = "Ungültige Dokumentart vorgegeben.",
                    [10998] = "Beim Vorbucher von Kenndaten darf keine Nutzdatei übergeben werden.",
                    [10997] = "Kein Schreibrecht. Das Dokument ist Klassen zugeordnet, für die der Benutzer kein Schreibrecht besitzt.",
                    [10999] = "Der Benutzer hat kein Recht, das Dokument in den angegebenen Status zu importieren.",
                    [11000] = "Der Benutzer hat kein Schreibrecht für ein verstecktes Attributfeld.",
                    [12000] = "Der Verzeichnisbaum zur Ablage der Dokumente ist ungültig.",
                    [12001] = "Das Verzeichnis zur asynchronen Ablage der Dokumente ist nicht korrekt gesetzt.",
                    [12002] = "Fehler beim Kopieren der Nutzdatei beim asynchronen Archivieren.",
                    [12003] = "Fehler beim Öffnen der JPL-Datei beim asynchronen Archivieren.",
                    [12004] = "Der Ursprungsdateiname beim asynchronen Archivieren muss kürzer als 50 Zeichen sein.",
                }.CheckResult(result);

            // Returns null when the response carries no document id export parameter.
            return result.ExportParameters.TryGetValue(DocumentTypeExtensions.GetFieldName(SearchField.DokumentId, documentType), out var value)
                ? value
                : null;
        }

        /// <summary>
        /// Sends LinkDocuments with a parent and a child id; with null as document type, CreateCall
        /// adds no fixed values or filters.
        /// </summary>
        private void LinkDocuments(string parentDocId, string childDocId)
        {
            var parameters = new Dictionary<SearchField, string>()
                {
                    { SearchField.ParentDocumentId, parentDocId },
                    { SearchField.ChildDocumentId, childDocId }
                };

            var call = CreateCall(LinkDocumentsFunction, null, parameters);

            var result = connector.Execute(call);
            new D3ErrorHandler()
                {
                    [70] = "Ungültiges Verknüpfungspaar (Doku-ID existiert nicht oder beide Doku-IDs sind gleich).",
                    [71] = "Die Dokumente sind bereits verknüpft.",
                    [72] = "Dokumente sind bereits in umgekehrter Reihenfolge verknüpft.",
                    [74] = "Der Benutzer hat kein Recht, Dokumente zu verknüpfen.",
                    [75] = "Keine Berechtigung zur Erstellung einer Verknüpfung zwischen diesen beiden Dokumenten.",
                }.CheckResult(result);
        }

        /// <summary>
        /// Bundles the ids with the current configuration's archive, hash, host, port and
        /// credentials.
        /// </summary>
        private BusinessObjects.Archive.D3ArchiveData CreateData(IEnumerable<string> documentIds)
        {
            return new BusinessObjects.Archive.D3ArchiveData()
                {
                    Archive = Configuration.Archive,
                    Hash = Configuration.Hash,
                    DocumentIds = documentIds,
                    Host = Configuration.Host,
                    Password = Configuration.Password,
                    Port = Configuration.Port,
                    User = Configuration.User,
                };
        }

        /// <summary>
        /// Erzeugt einen API-Aufruf an den D3-Server.
        /// </summary>
        /// <param name="function">Der D3-API-Funktion.</param>
        /// <param name="documentType">Der D3-Dokumenttyp.</param>
        /// <param name="parameters">Aufrufparameter für die D3-API-Funktion.</param>
        /// <param name="multiValueParameters">Aufrufparameter für die D3-API-Funktion, wenn sie Mehrfachwerte unterstützt.</param>
        /// <param name="keyValue">Gibt an, ob die Aufrufparameter als Attributname/Attributwert übergeben werden.</param>
        /// <returns>Den API-Aufruf für den D3-Server.</returns>
        private IApiCall CreateCall(string function, DocumentType documentType, IDictionary<SearchField, string> parameters, IDictionary<SearchField, string[]> multiValueParameters = null, bool keyValue = false)
        {
            var call = this.connector.CreateCall();
            call.Function = function;
            // Pair position for AttributeName[n] and AttributeValue[n]. It starts at 1 and runs on
            // across all four groups below, so with keyValue two fixed values and one parameter
            // take positions 1, 2 and 3.
            var index = 1;
            void AddImportParameter(string name, string value)
            {
                if (keyValue)
                {
                    call.ImportParameters.Add($"AttributeName[{index}]", name);
                    call.ImportParameters.Add($"AttributeValue[{index}]", value);
                    index++;
                }
                else
                {
                    call.ImportParameters.Add(name, value);
                }
            }

            // Order of entries: the type's fixed values, then its filters keyed by field number,
            // then the parameters, then the array values; any null collection counts as empty.
            foreach (var pair in documentType?.FixedValues ?? new Dictionary<SearchField, string>())
            {
                AddImportParameter(DocumentTypeExtensions.GetFieldName(pair.Key, documentType), pair.Value);
            }

            foreach (var pair in documentType?.Filters ?? new Dictionary<int, string>())
            {
                AddImportParameter(DocumentTypeExtensions.GetFieldName(pair.Key), pair.Value);
            }

            foreach (var pair in parameters ?? new Dictionary<SearchField, string>())
            {
                AddImportParameter(DocumentTypeExtensions.GetFieldName(pair.Key, documentType), pair.Value);
            }

            foreach (var pair in multiValueParameters ?? new Dictionary<SearchField, string[]>())
            {
                // Each array value gets a 1-based suffix within its field, so three splits give
                // name[1], name[2] and name[3]; in key/value form each value also takes the next
                // pair position.
                var name = DocumentTypeExtensions.GetFieldName(pair.Key, documentType);
                var counter = 1;
                foreach (var value in pair.Value)
                {
                    AddImportParameter(name + $"[{counter++}]", value);
                }
            }

            return call;
        }

        /// <summary>
        /// Stores only the document ids as an array; Deserialize takes the connection settings from
        /// the configuration again. Any other archive data type throws NotSupportedException.
        /// </summary>
        public override object Serialize(BusinessObjects.Archive.ArchiveData data)
        {
            if (!(data is BusinessObjects.Archive.D3ArchiveData d3Data))
                throw new NotSupportedException();

            return d3Data.DocumentIds.ToArray();
        }

        /// <summary>
        /// Accepts any string sequence, which includes the string array that Serialize returns.
        /// </summary>
        public override BusinessObjects.Archive.ArchiveData Deserialize(object value)
        {
            if (!(value is IEnumerable<string> documentIds))
                throw new ArgumentException("Die Daten sind nicht im korrekten Format.");

            return CreateData(documentIds);
        }

        /// <summary>
        /// Nothing is frozen for this archive; the call has no effect.
        /// </summary>
        public override void Freeze(BusinessObjects.Archive.ArchiveData data, string comment)
        {
        }

        /// <summary>
        /// Describes the first RechnungDocumentType: invoice property paths mapped to field
        /// indices, the short type code from the fixed values, and a copy of the filters. Without
        /// such a type the dictionaries are empty and the code is null.
        /// </summary>
        public override BusinessObjects.Archive.ArchiveRechnungConfigurationData GetRechnungConfiguration()
        {
            var documentType = Configuration.DocumentTypes.OfType<RechnungDocumentType>().FirstOrDefault();

            string documentTypeShort = null;
            // Stays null when the key is absent or when the type or its fixed values are missing,
            // because the null-conditional calls skip TryGetValue.
            documentType?.FixedValues?.TryGetValue(SearchField.DokumentTypKurz, out documentTypeShort);

            var propertyDictionary = documentType == null ? new Dictionary<string, int>() : GetRechnungPropertyDictionary(documentType.Fields);
            var filters = new Dictionary<int, string>(documentType?.Filters ?? new Dictionary<int, string>());
            return new BusinessObjects.Archive.D3RechnungConfigurationData()
                {
                    PropertyDictionary = propertyDictionary,
                    DocTypeShort = documentTypeShort,
                    Filters = filters,
                };
        }

        /// <summary>
        /// Keeps only the fields that map to an invoice property path; the others, the array fields
        /// among them, are dropped.
        /// </summary>
        private static Dictionary<string, int> GetRechnungPropertyDictionary(IDictionary<SearchField, int> fields)
        {
            var propertyDictionary = new Dictionary<string, int>();
            foreach (var pair in fields)
            {
                var propertyName = GetRechnungDtoPropertyPath(pair.Key);
                if (propertyName != null)
                {
                    propertyDictionary.Add(propertyName, pair.Value);
                }
            }
            return propertyDictionary;
        }

        /// <summary>
        /// Gives the invoice property path for a search field, or null when there is none; some
        /// names differ from the field, so Eingangsdatum maps to "CreatedAt".
        /// </summary>
        private static string GetRechnungDtoPropertyPath(SearchField searchField)
        {
            switch (searchField)
            {
                case SearchField.Belegnummer:
                    return "Sequenznummer";
                case SearchField.Belegdatum:
                    return "Rechnungsdatum";
                case SearchField.KreditorName:
                    return "Name";
                case SearchField.KreditorNummer:
                    return "IdentNr";
                case SearchField.Rechnungsnummer:
                    return "Rechnungsnummer";
                case SearchField.Betrag:
                    return "Betrag";
                case SearchField.Währung:
                    return "Währung";
                case SearchField.IBAN:
                    return "IBAN";
                case SearchField.BIC:
                    return "BIC";
                case SearchField.Zahlungsfrist:
                    return "Zahlungsfrist";
                case SearchField.Buchungstext:
                    return "Buchungstext";
                case SearchField.Notiz:
                    return "Notiz";
                case SearchField.Eingangsdatum:
                    return "CreatedAt";
                case SearchField.IsGutschrift:
                    return nameof(Rechnung.Gutschrift);
                case SearchField.Discriminator:
                    return nameof(Rechnung.Discriminator);
                case SearchField.ExterneZahlung:
                    return "Zahlungsart";
                case SearchField.Belegart:
                    return nameof(Rechnung.IsNetto);
                default:
                    return null;
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Disposes the connector only on the first call with disposing set, and only if it is the
        /// concrete ApiConnector; other IApiConnector implementations are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (connector is ApiConnector apiConnector)
                    {
                        apiConnector.Dispose();
                    }
                }

                disposedValue = true;
            }
        }
        bool disposedValue = false;

        /// <summary>
        /// Repeated calls have no further effect because disposedValue is already set.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
