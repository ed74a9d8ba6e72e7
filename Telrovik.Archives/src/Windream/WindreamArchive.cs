/*
 * Connects an archive client to a Windream document server over COM. It finds documents by object
 * type and field values, reads invoices created after a timestamp, writes invoice metadata back,
 * and imports invoice-run files into folder paths built from a template. Calls that reach the
 * server open a WindreamTransaction through GetTransaction and dispose it before they return. The
 * instance keeps two pieces of state: a cache of object type IDs and the invoice mapping delegate
 * built once in the constructor. Each document found goes to the DocumentStore either as a file
 * under the remote share or as a deferred stream export, depending on whether the share was
 * reachable at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WINDREAMLib;
using ObjectTypeName = System.String;
using AttributeName = System.String;
using System.Net.Http;
using WMCNNCTDLLLib;
using WMOBRWSLib;
using System.Runtime.InteropServices;
using WMOTOOLLib;
using System.Reflection;
using System.Security.Principal;
using Microsoft.CSharp.RuntimeBinder;
using Telrovik.BusinessObjects.Archive;
using System.Xml.Serialization;
using Telrovik.Utils;
using Telrovik.Archives.Common;
using Telrovik.Archives.Store;
using System.Net.Mime;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Newtonsoft.Json.Linq;

namespace Telrovik.Archives.Windream
{
    /// <summary>
    /// Every server operation here depends on the authentication mode fixed at construction, which
    /// is an identity-based connection or a WMSession COM type. It also depends on the remote share
    /// check made once in the constructor.
    /// </summary>
    public class WindreamArchive : ArchiveClient<WindreamArchiveConfiguration>
    {
        /// <summary>
        /// Receives either a local file path or an export delegate and returns the token stored in
        /// DocumentArchiveData.
        /// </summary>
        private readonly DocumentStore documentStore;
        /// <summary>
        /// Shared by every transaction this instance opens. It carries the server name and, for
        /// identity-based connections, a module ID.
        /// </summary>
        private readonly WMConnect connector;
        /// <summary>
        /// Resolved from a ProgID only when no identity is configured and null otherwise, which
        /// matches the branch GetTransaction takes.
        /// </summary>
        private readonly Type sessionType;
        private readonly string remotePath;
        /// <summary>
        /// Computed once, so a share that becomes reachable later is not used by this instance, and
        /// documents keep being streamed.
        /// </summary>
        private readonly bool canAccessRemotePath;
        /// <summary>
        /// Instantiated through Activator once per import, so the caller of the public constructor
        /// decides the concrete file I/O class.
        /// </summary>
        private readonly Type fileIoType;
        /// <summary>
        /// Maps a document type name to its Windream object type ID. It is filled lazily by
        /// GetDocumentTypeId and never cleared.
        /// </summary>
        private readonly IDictionary<string, int> objectTypeCache = new Dictionary<string, int>();
        private readonly RechnungResolver rechnungResolver = new RechnungResolver();
        /// <summary>
        /// Set only when exactly one Rechnung document type is configured. GetRechnungen calls it
        /// once per search result with the attribute values in field order.
        /// </summary>
        private readonly Func<object[], Rechnung> mapMethod;

        /// <summary>
        /// Passes a fresh ServerBrowser, which is only consulted when the configuration leaves
        /// ServerName or RemotePath empty.
        /// </summary>
        public WindreamArchive(WindreamArchiveConfiguration configuration, DocumentStore documentStore) : this(configuration, documentStore, new ServerBrowser())
        {
        }

        /// <summary>
        /// Configuration.Identity selects the mode. With an identity, the connector gets a module
        /// ID and no session type is resolved. Without one, GetTypeFromProgID runs with
        /// throwOnError set, so an unknown ProgID fails here rather than at the first call. An
        /// empty RemotePath falls back to the value registered on the server.
        /// </summary>
        protected WindreamArchive(WindreamArchiveConfiguration configuration, DocumentStore documentStore, ServerBrowser browser) : this(
            configuration,
            documentStore,
            GetWMConnect(configuration.ServerName ?? browser.GetCurrentServer(), configuration.Identity != null),
            configuration.Identity == null ? Type.GetTypeFromProgID("Windream.WMSession", configuration.ServerName ?? browser.GetCurrentServer(), true) : null, // Alle USER werden so agieren als wären Sie der angegebene User
            typeof(WMFileIOClass),
            !string.IsNullOrEmpty(configuration.RemotePath) ? configuration.RemotePath : GetRemotePath(browser, configuration.ServerName)
        )
        { }

        private static WMConnect GetWMConnect(string serverName, bool withIdentity)
        {
            var connector = new WMConnect { ServerName = serverName, MinReqVersion = "3.6" };
            if (withIdentity)
            {
                connector.ModuleId = 9;
            }
            return connector;
        }

        /// <summary>
        /// With a server name, the alias is looked up in the "DMSServer" list; otherwise the
        /// browser's current alias is used. That alias's "RemotePath" value is then read. The name
        /// is boxed into an object because the COM method takes it by reference.
        /// </summary>
        private static string GetRemotePath(ServerBrowser browser, string serverName)
        {
            object server = serverName;
            var alias = !string.IsNullOrEmpty(serverName) ? browser.GetAliasList("DMSServer", ref server, 0) : browser.GetCurrentAlias();
            return browser.GetServerValue(alias, "RemotePath", 0);
        }

        public WindreamArchive(WindreamArchiveConfiguration configuration, DocumentStore documentStore, WMConnect connector, Type sessionType, Type fileIOType, string remotePath) : base(configuration)
        {
            this.documentStore = documentStore;
            this.connector = connector;
            this.sessionType = sessionType;
            this.remotePath = remotePath;
            // False for an empty path or an unreachable directory; CreateDocument then streams
            // documents instead of reading the share.
            canAccessRemotePath = !string.IsNullOrEmpty(this.remotePath) && Directory.Exists(this.remotePath);
            this.fileIoType = fileIOType;
            // Zum prüfen der Konfiguration einmalig einen Attribut-Typ ermitteln da dafür die Konfiguration geladen werden muss
            if (Configuration?.DocumentTypes?.OfType<WindreamRechnungDocumentType>()?.Count() == 1)
            {
                // When zero or several Rechnung document types are configured, this block is
                // skipped and mapMethod stays null. The misconfiguration then shows up when
                // RechnungDocumentType is read: zero types throw
                // ArchiveDocumentTypeNotHandledException, and several make SingleOrDefault throw
                // InvalidOperationException.
                using (var transaction = GetTransaction())
                {
                    var documentType = RechnungDocumentType;
                    // Fields mit Datenbankattribut in Typ auflösen. Exception wird geworfen wenn Attribut in Windream nicht gefunden wird.
                    var fieldTypes = documentType.Fields.Values.ToDictionary(e => e, e => GetAttributeType(transaction, e));
                    // The dictionary is keyed by Windream attribute name, so two search fields
                    // mapped to the same attribute make ToDictionary throw an ArgumentException
                    // during construction.
                    mapMethod = RechnungResolver.GetMapMethod(documentType, fieldTypes);
                }
            }
        }

        /// <summary>
        /// The identity takes precedence, and sessionType is only non-null when no identity exists,
        /// so both constructor paths reach a valid overload.
        /// </summary>
        private WindreamTransaction GetTransaction()
            => Configuration.Identity != null ? new WindreamTransaction(connector, Configuration.Identity) : new WindreamTransaction(connector, sessionType);

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Daten nicht geladen werden konnten.</exception>
        public override ArchiveData GetData(Istbuchung buchung)
        {
            // The document type is chosen from the Belegnummer. An unmatched number fails before
            // any transaction is opened.
            var documentType = Configuration.DocumentTypes.OfType<WindreamBelegDocumentType>().GetDocumentTypeByBelegnummer(buchung.Belegnummer) ?? throw new ArchiveDocumentTypeNotHandledException("Es konnte kein Dokumententyp anhand der Sequenznummer ermittelt werden.");
            using (var transaction = GetTransaction())
            {
                // The first term uses an undefined relation because nothing precedes it; every
                // later term is ANDed onto the search.
                var search = transaction.CreateSearch(WMEntity.WMEntityDocument);
                search.AddSearchTerm("dwObjectTypeID", GetDocumentTypeId(transaction, documentType.Name), WMSearchOperator.WMSearchOperatorEqual, WMSearchRelation.WMSearchRelationUndefined, 0);
                search.AddSearchTerm(documentType.Fields[WindreamSearchField.Belegnummer], buchung.Belegnummer, WMSearchOperator.WMSearchOperatorEqual, WMSearchRelation.WMSearchRelationAnd, 0);
                if (documentType.IncludeYear)
                {
                    // The booking date's year is used when present, otherwise the period's year.
                    // For 2023 the two terms below give the half-open range from 2023-01-01 up to
                    // 2024-01-01, so documents from 31 December at any time of day still match.
                    int year = buchung.Belegdatum?.Year ?? buchung.Periode.Year;
                    search.AddSearchTerm(documentType.Fields[WindreamSearchField.Belegdatum], new DateTime(year, 1, 1), WMSearchOperator.WMSearchOperatorGreaterEqual, WMSearchRelation.WMSearchRelationAnd, 0);
                    search.AddSearchTerm(documentType.Fields[WindreamSearchField.Belegdatum], new DateTime(year + 1, 1, 1), WMSearchOperator.WMSearchOperatorLesser, WMSearchRelation.WMSearchRelationAnd, 0);
                }
                IncludeFixedValues(search, documentType);
                // Exactly one hit is required; otherwise GetSearchedObject throws before any
                // document data is built.
                return CreateDocument(GetSearchedObject(search));
            }
        }

        /// <summary>
        /// A null FixedValues adds nothing. Each entry becomes one more equality term ANDed to the
        /// search, so every fixed value must match.
        /// </summary>
        private static void IncludeFixedValues(WMSearch search, WindreamDocumentType documentType)
        {
            if (documentType.FixedValues == null)
            {
                return;
            }
            foreach (var value in documentType.FixedValues)
            {
                search.AddSearchTerm(value.Key, value.Value, WMSearchOperator.WMSearchOperatorEqual, WMSearchRelation.WMSearchRelationAnd, 0);
            }
        }

        /// <summary>
        /// Zero hits raise ArchiveDocumentNotFoundException and more than one raise
        /// AmbiguousCriteriaException, so callers can tell a missing document from unclear
        /// criteria.
        /// </summary>
        private static WMObject GetSearchedObject(WMSearch search)
        {
            var results = search.Execute();
            if (results.Count == 0)
            {
                throw new ArchiveDocumentNotFoundException();
            }
            if (results.Count > 1)
            {
                throw new AmbiguousCriteriaException();
            }
            return results.Item(0);
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Daten nicht geladen werden konnten.</exception>
        public override IEnumerable<ImportRechnung> GetRechnungen(DateTime since)
        {
            // This is an iterator, so nothing runs until the caller enumerates. The transaction
            // stays open across yields and is disposed when enumeration ends or the enumerator is
            // disposed.
            using (var transaction = GetTransaction())
            {
                var documentType = RechnungDocumentType;
                // Keys and values come from the same dictionary, so index i in both arrays refers
                // to the same search field. GetValues returns the data in the order of values.
                var keys = documentType.Fields.Keys.ToArray();
                var values = documentType.Fields.Values.ToArray();
                if (!keys.Contains(WindreamSearchField.Eingangsdatum))
                {
                    // Wenn kein Eingangsdatum definiert ist, muss auf jeden Fall die Erstellungszeit ermittelt werden.
                    values = values.Append("decCreationTime").ToArray();
                }
                // True only when ExterneZahlung is mapped to an attribute. The same flag is set on
                // every invoice this call returns.
                var hasPaymentData = keys.Contains(WindreamSearchField.ExterneZahlung);

                var search = transaction.CreateSearch(WMEntity.WMEntityDocument);
                search.AddSearchTerm("dwObjectTypeID", GetDocumentTypeId(transaction, documentType.Name), WMSearchOperator.WMSearchOperatorEqual, WMSearchRelation.WMSearchRelationUndefined, 0);
                // A strict greater-than: a document created exactly at since is excluded, so
                // passing the last seen creation time does not return that document again.
                search.AddSearchTerm("decCreationTime", since, WMSearchOperator.WMSearchOperatorGreater, WMSearchRelation.WMSearchRelationAnd, 0);
                // Inline counterpart of IncludeFixedValues, where a null FixedValues becomes an
                // empty sequence.
                foreach (var value in documentType.FixedValues ?? Enumerable.Empty<KeyValuePair<string, object>>())
                {
                    search.AddSearchTerm(value.Key, value.Value, WMSearchOperator.WMSearchOperatorEqual, WMSearchRelation.WMSearchRelationAnd, 0);
                }

                // Results are ordered by creation time, the same column the since filter uses.
                search.AddOrderByItem2("decCreationTime", true);
                var results = search.Execute();
                try
                {
                    for (int i = 0; i < results.Count; i++)
                    {
                        var item = results.Item(i);
                        // Returns one value per entry of values, in that order. When
                        // decCreationTime was appended, it sits at the end.
                        var data = (object[])item.GetValues(values);
                        Rechnung rechnung;
                        try
                        {
                            // A mapping failure is wrapped with the document path below. The
                            // exception leaves the loop, so enumeration stops at the first
                            // document that cannot be mapped.
                            rechnung = mapMethod(data);
                            // The stored path is what GetRechnung later uses to find this document
                            // for SetData and for linking invoice runs.
                            rechnung.ArchiveData = new WindreamArchiveDataStruct
                            {
                                FileName = Path.GetFileName(item.aName),
                                Path = item.aPath
                            };
                        }
                        catch (Exception e)
                        {
                            throw new ArgumentException($"Beim Ermitteln der Daten für das Dokument '{item.aPath}' kam es zu einem Fehler.", e);
                        }
                        // The yield stays outside the inner try because C# does not allow yield
                        // return inside a try block that has a catch clause.
                        yield return new ImportRechnung
                        {
                            Rechnung = rechnung,
                            HasPaymentData = hasPaymentData
                        };
                    }
                }
                finally
                {
                    // Versuch die Objekte freizugeben.
                    if (results is IWMObjects4 windreamObjects)
                    {
                        // This runs on normal completion, on an exception and when the consumer
                        // stops early and disposes the enumerator. Clear is only called when the
                        // result collection implements IWMObjects4.
                        windreamObjects.Clear();
                    }
                }
            }
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveDocumentTypeNotHandledException">Eine ArchiveDocumentTypeNotHandledException wird geworfen, wenn kein Rechnungsdokumententyp konfiguriert wurde.</exception>
        private WindreamRechnungDocumentType RechnungDocumentType => Configuration.DocumentTypes.OfType<WindreamRechnungDocumentType>().SingleOrDefault() ?? throw new ArchiveDocumentTypeNotHandledException("Es wurde kein Rechnungsdokumenttyp gefunden.");

        /// <summary>
        /// PropertyMapping maps DTO property names to Windream attribute names. For example,
        /// Belegnummer configured as attribute X becomes the entry "Sequenznummer" → X. The type ID
        /// goes through the cache, and FixedValues stays null when none are configured.
        /// </summary>
        public override ArchiveRechnungConfigurationData GetRechnungConfiguration()
        {
            using (var transaction = GetTransaction())
            {
                var documentType = RechnungDocumentType;
                return new WindreamRechnungConfigurationData
                {
                    RechnungDocumentTypeId = GetDocumentTypeId(transaction, documentType.Name),
                    // Fields with no matching invoice property are left out of the mapping.
                    PropertyMapping = documentType.Fields.Where(e => GetRechnungDtoPropertyName(e.Key) != null).ToDictionary(e => GetRechnungDtoPropertyName(e.Key), e => e.Value),
                    FixedValues = documentType.FixedValues?.ToDictionary(e => e.Key, e => e.Value)
                };
            }
        }

        /// <summary>
        /// Property names of RechnungDto as the Windream agent maps them; the credit-note markers use
        /// the keys the agent looks for.
        /// </summary>
        private static string GetRechnungDtoPropertyName(WindreamSearchField searchField) => searchField switch
        {
            WindreamSearchField.Belegnummer => "Sequenznummer",
            WindreamSearchField.Belegdatum => "Rechnungsdatum",
            WindreamSearchField.KreditorName => "Name",
            WindreamSearchField.KreditorNummer => "IdentNr",
            WindreamSearchField.Rechnungsnummer => "Rechnungsnummer",
            WindreamSearchField.Betrag => "Betrag",
            WindreamSearchField.Währung => "Währung",
            WindreamSearchField.IBAN => "IBAN",
            WindreamSearchField.BIC => "BIC",
            WindreamSearchField.Zahlungsfrist => "Zahlungsfrist",
            WindreamSearchField.Buchungstext => "Buchungstext",
            WindreamSearchField.Notiz => "Notiz",
            WindreamSearchField.Eingangsdatum => "CreatedAt",
            WindreamSearchField.IsGutschrift => "0094F132",
            WindreamSearchField.Discriminator => "7EC49B25",
            WindreamSearchField.ExterneZahlung => "Zahlungsart",
            WindreamSearchField.Betragsart => "IsNetto",
            _ => null
        };

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Daten nicht geladen werden konnten.</exception>
        private static WMObject GetRechnung(Rechnung rechnung, WindreamTransaction transaction)
        {
            // Returns null when ArchiveData is not a WindreamArchiveDataStruct, including when it
            // is null. Callers decide whether that is an error.
            if (rechnung.ArchiveData is WindreamArchiveDataStruct struc)
            {
                return transaction.GetWMObjectByPath(WMEntity.WMEntityDocument, struc.Path);
            }

            return null;
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Daten nicht gesetzt werden konnten.</exception>
        public override void SetData(Rechnung rechnung)
        {
            // A lock held elsewhere is detected up front. Otherwise the document is locked,
            // written and saved, and the finally block unlocks it even when SetMetadata or Save
            // throws.
            using (var transaction = GetTransaction())
            {
                var obj = GetRechnung(rechnung, transaction) ?? throw new ArchiveDocumentNotFoundException("Das zur Rechnung gehörende Dokument konnte nicht im Archiv gefunden werden.");
                if (obj.aLocked)
                {
                    throw new GenericArchiveException("Metadaten können nicht geschrieben werden, da das Archivdokument gesperrt ist.");
                }
                try
                {
                    obj.@lock();
                    SetMetadata(RechnungDocumentType, obj, rechnung);
                    obj.Save();
                }
                finally
                {
                    obj.unlock();
                }
            }
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn der Rechnungslauf nicht importiert werden konnte.</exception>
        public override void ImportRechnungslauf(Rechnung rechnung, string path)
        {
            // SingleOrDefault throws InvalidOperationException when more than one invoice-run type
            // is configured.
            var documentType = Configuration.DocumentTypes.OfType<WindreamRechnungslaufDocumentType>().SingleOrDefault() ?? throw new ArchiveConfigurationException("Der Dokumententyp für den Rechnungslauf ist nicht konfiguriert.");
            // The path is built before any transaction opens, so invalid characters found by
            // Escape abort the import without touching the server.
            var destination = BuildDestinationPath(rechnung, documentType);
            // Import runs this after the binary content is written and the object type is set, but
            // before Save. The metadata, including fixed values, and the link are therefore saved
            // together with the new document.
            Action<WMObject, WindreamTransaction> callback = (obj, transaction) =>
            {
                // gesonderte Behandlung für Rechnungsläufe gegenüber einzelnen Rechnungen.

                SetMetadata(documentType, obj, rechnung, true);
				try {
					// Linking is best effort: a failed lookup or AddLink does not abort the
					// import, and the document is saved without the link.
					var parent = GetRechnung(rechnung, transaction);
					if (parent != null)
                    {
                        ((IWMObject6)obj).AddLink(parent, 0);
					}
				}
				catch
				{
					// im Parent-Kontext konnte keine Rechnung gefunden werden. initial drag&drop
				}
			};

            Import(documentType, path, destination, callback);
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn der Dokumentpfad nicht generiert werden konnte.</exception>
        private string BuildDestinationPath(Rechnung rechnung, WindreamRechnungslaufDocumentType documentType)
        {
            // http://stackoverflow.com/a/3248315
            // hatte {0:MM} und {0:yyyy-MM-dd} in {Buchungsdatum} eingefügt. Windream lässt aber keine Punkte ('.') im Dokumentpfad zu.
            var path = documentType.DestinationPath.Replace("{Buchungsdatum", "{0").Replace("{Buchungstext", "{1").Replace("{IdentNr", "{2").Replace("{Name", "{3").Replace("{Rechnungsdatum", "{4").Replace("{Rechnungsnummer", "{5").Replace("{Sequenznummer", "{6");
            // Replacing only the brace and name keeps format specifiers, so
            // "{Buchungsdatum:yyyyMM}" becomes "{0:yyyyMM}". The argument order below must match
            // indices 0 to 6. Any other placeholder left in the template makes string.Format throw
            // FormatException.
            var args = new object[]
            {
                rechnung.Buchungsdatum,
                Escape(rechnung.Buchungstext),
                rechnung.IdentNr,
                Escape(rechnung.Name),
                rechnung.Rechnungsdatum,
                Escape(rechnung.Rechnungsnummer),
                Escape(rechnung.Sequenznummer)
            };
            // Only the four text values pass through Escape; the two dates and IdentNr are
            // formatted as they are. For example, the template
            // "\Rechnungen\{IdentNr}\{Sequenznummer}.pdf" with IdentNr 4711 and Sequenznummer
            // "R-1" gives "\Rechnungen\4711\R-1.pdf".
            return string.Format(path, args);
        }

        private string Escape(string input)
        {
            // A null value is returned unchanged, and string.Format renders it as empty text.
            if (input == null)
            {
                return input;
            }
            // A zero EscapeChar means strict mode: any unsafe character rejects the value instead
            // of being replaced.
            if (Configuration.EscapeChar == '\0')
            {
                if (input.IndexOfAny(Configuration.UnsafeChars.ToCharArray()) >= 0)
                {
                    throw new ArgumentException("Die Daten enthalten ungültige Zeichen.");
                }
                return input;
            }
            // Each unsafe character is replaced by EscapeChar. With UnsafeChars "/:" and
            // EscapeChar '_', "A/B:C" becomes "A_B_C".
            foreach (var c in Configuration.UnsafeChars)
            {
                input = input.Replace(c, Configuration.EscapeChar);
            }
            return input;
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Datei nicht importiert werden konnte.</exception>
        private void Import(WindreamDocumentType documentType, string sourcePath, string destinationPath, Action<WMObject, WindreamTransaction> action)
        {
            // Every failure inside, including configuration errors, is rethrown as
            // GenericArchiveException with a combined message.
            try
            {
                // The folder is derived from the destination path and created before the document
                // object is requested inside it.
                var folderPath = Path.GetDirectoryName(destinationPath);
                using (var transaction = GetTransaction())
                {
                    // Einmalig erstellen.
                    transaction.CreateFolder(folderPath);

                    var document = transaction.GetNewObject(destinationPath, WMEntity.WMEntityDocument);
                    // siehe http://www.windream.net/de/woodwing-enterprise-integration.html
                    if (!document.IsEditableFor(4))
                    {
                        // Generische Exception
                        throw new InvalidOperationException("Ändern der Binärdaten über den WMStream ist für das Dokument nicht möglich.");
                    }
                    // A throw here or above happens before the inner try, so unlock only runs once
                    // the lock was obtained.
                    if (!document.LockFor(4))
                    {
                        throw new InvalidOperationException("Das Dokument konnte nicht zum Ändern der Binärdaten über den WMStream gesperrt werden.");
                    }
                    // Create a new Stream for the payload
                    //http://kb.windream.de/windream/w5_orl_0a8_designers_reference_3.3_de_base/131b5417f8ff7c26137d13870e3e4b9f/images/800x600/objekt/con_dokument_vervollstaendigen.htm
                    // see http://kb.windream.de/windream/w5_orl_0a8_designers_reference_3.3_de_base/620dd338f8ff7c26137d13870e3e4b9f/images/800x600/objekt/con_dokument_vervollstaendigen.htm#BPC4CN253222
                    try
                    {
                        // A new file I/O object is created for each import. It copies the source
                        // file into the document's "BinaryObject" stream, which is opened for read
                        // and write.
                        var fileIo = (WMFileIO)Activator.CreateInstance(fileIoType);
                        var stream = ((IWMObject6)document).OpenStream("BinaryObject", WMObjectStreamOpenMode.WMObjectStreamOpenModeReadWrite);
                        fileIo.aWMStream = (WMOTOOLLib.IWMStream)stream;
                        fileIo.bstrOriginalFileName = sourcePath;   // set full original file name path
                        fileIo.ImportOriginal(false);
                        // The object type is assigned after the content import and before the
                        // callback, so the metadata written by the callback is set on a document
                        // that already has its type.
                        document.aObjectType = transaction.GetObjectTypeByName(documentType.Name) ?? throw new ArchiveConfigurationException($"Der Dokumenttyp {documentType.Name} existiert nicht.");
                        action(document, transaction);
                        document.Save();
                    }
                    finally
                    {
                        // Runs whether the import, the callback or Save fails, so the new document
                        // is not left locked.
                        document.unlock();
                    }
                }
            }
            catch (Exception e)
            {
                // When the outer and innermost messages differ, both are kept. For example,
                // "Import failed" with an inner "Access denied" becomes "Import failed\nAccess
                // denied".
                var innerException = e.GetMostInnerException();
                var message = innerException.Message;
                if (!e.Message.Equals(message))
                {
                    message = string.Join("\n", e.Message, message);
                }
                throw new GenericArchiveException(message, e);
            }
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Daten nicht exportiert werden konnten.</exception>
        private Stream Export(string path)
        {
            using (var transaction = GetTransaction())
            {
                // The whole document is read into memory using its reported size. The MemoryStream
                // stays usable after the transaction is disposed.
                var documentStream = ((IWMObject6)transaction.GetWMObjectByPath(WMEntity.WMEntityDocument, path)).OpenStream("BinaryObject", WMObjectStreamOpenMode.WMObjectStreamOpenModeRead);
                var result = new MemoryStream((byte[])documentStream.Read(documentStream.GetSize()));
                // Da man die Dokumente entweder im Archivspeicher oder auf einem lokalem Share speichert, ist der Lesezeiger des zurückzugebenden Streams nicht am Anfang.
                result.Seek(0, SeekOrigin.Begin);
                return result;
            }
        }

        /// <summary>
        /// Export is wrapped in a delegate, so the server is only read when the store invokes it,
        /// and each invocation opens its own transaction.
        /// </summary>
        private DocumentArchiveData GetStreamDocumentArchiveData(string fileName, string path) => new DocumentArchiveData
        {
            FileName = fileName,
            Token = documentStore.AddDocument(() => Export(path))
        };

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn keine ArchiveData erzeugt werden konnten.</exception>
        public override ArchiveData Deserialize(object value)
        {
            WindreamArchiveDataStruct data;

            // Only the struct produced by Serialize or GetRechnungen is accepted; any other value
            // raises ArgumentException.
            if (value is WindreamArchiveDataStruct s)
            {
                data = s;
            }
            else
            {
                throw new ArgumentException("Die Daten sind nicht vom Typ WindreamArchiveDataStruct");
            }

            // Goes through CreateDocument, so a deserialized value gets a fresh store token just
            // like a search result.
            return CreateDocument(data.FileName, data.Path);
        }

        /// <summary>
        /// Archive data of an agent's invoice becomes the struct that Deserialize reads back.
        /// </summary>
        public override object Serialize(ArchiveData data)
        {
            // Only WindreamArchiveData is accepted. Its file name and path are copied into the
            // struct that Deserialize reads back.
            if (!(data is WindreamArchiveData windreamData))
                throw new NotSupportedException();

            return new WindreamArchiveDataStruct { FileName = windreamData.FileName, Path = windreamData.Path };
        }

        public override void Freeze(ArchiveData data, string comment)
        {
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Daten nicht erzeugt werden konnten.</exception>
        protected DocumentArchiveData CreateDocument(WMObject obj) => CreateDocument(Path.GetFileName(obj.aName), obj.aPath);

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Daten nicht erzeugt werden konnten.</exception>
        protected DocumentArchiveData CreateDocument(string filename, string path)
        {
            // Without the share, the document is fetched from the server as a stream on demand
            // instead of being read from disk.
            if (!canAccessRemotePath)
            {
                // Da die Dateien bei Windream als Arbeitsdokument versioniert abgelegt werden,
                // lässt sich das Docment nicht anhand des Pfad abrufen. Deshalb versuchen wir das Dokument als Stream abzurufen.
                return GetStreamDocumentArchiveData(filename, path);
            }
            // Plain concatenation with no separator added. For example, remote path "\\srv\share"
            // and document path "\Belege\a.pdf" give "\\srv\share\Belege\a.pdf", so the document
            // path must begin with a separator.
            var localPath = remotePath + path;
            // The document exists in Windream but its file is missing on the share, so an
            // exception is thrown rather than storing a dead path.
            if (!File.Exists(localPath))
            {
                throw new GenericArchiveException("Das Dokument wurde im Archiv gefunden, die zugehörige Datei kann jedoch nicht abgerufen werden.", new FileNotFoundException());
            }
            return new DocumentArchiveData
            {
                FileName = filename,
                Token = documentStore.AddDocument(localPath)
            };
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die Metadaten nicht gesetzt werden konnten.</exception>
        private void SetMetadata(WindreamDocumentType documentType, WMObject document, Rechnung rechnung, bool includeFixedValues = false)
        {
            // The resolver returns attribute names mapped to values. Keys and Values of the same
            // dictionary enumerate in matching order, so SetValues pairs them correctly. Fixed
            // values are included only when the invoice-run import asks for them.
            var resolved = rechnungResolver.Resolve(documentType, rechnung, document, includeFixedValues);
            document.SetValues(resolved.Keys.ToArray(), resolved.Values.ToArray());
        }

        /// <exception cref="Telrovik.Archives.Common.ArchiveException">Eine ArchiveException wird geworfen, wenn die ID nicht abgerufen werden konnte.</exception>
        private int GetDocumentTypeId(WindreamTransaction transaction, string typeName)
        {
            // Only the first request per type name reaches the server. An unknown name throws
            // before anything is cached, so a later call asks the server again.
            if (!objectTypeCache.ContainsKey(typeName))
            {
                var objectType = transaction.GetObjectTypeByName(typeName) ?? throw new ArchiveConfigurationException($"Der Dokumenttyp {typeName} existiert nicht.");
                objectTypeCache.Add(typeName, (int)objectType.aID);

            }
            return objectTypeCache[typeName];
        }

        /// <summary>
        /// Lists every document object type with its attributes, grouped by type name.
        /// </summary>
        public ILookup<string, AttributeDescription> DocumentTypeDescriptions
        {
            get
            {
                using (var transaction = GetTransaction())
                {
                    // ToLookup materializes the lazy SelectMany while the transaction is still
                    // open. Enumerating after disposal would query a closed session.
                    return transaction.GetWMObjectTypes(WMEntity.WMEntityDocument)
                        .SelectMany(e => GetAttributes(e).Select(a => new { e.aName, Attribute = a }))
                        .ToLookup(e => e.aName, e => e.Attribute);
                }
            }
        }

        /// <summary>
        /// Lazy: for each type attribute it reads the first linked Attribute object's name, column
        /// name and value type. It must be enumerated while the transaction that produced
        /// objectType is open.
        /// </summary>
        private static IEnumerable<AttributeDescription> GetAttributes(WMObject objectType)
        {
            return objectType
                .GetWMObjectRelationByName("TypeAttributes")
                .Cast<WMObject>()
                .Select(a => (object[])a.GetWMObjectRelationByName("Attribute").Item(0).GetValues(new[] { "szAttrName", "szColumnName", "dwAttrType" }))
                .Select(e => new AttributeDescription((string)e[0], (string)e[1], (WMObjectVariableValueType)e[2]));
        }

        private static Type GetAttributeType(WindreamTransaction transaction, string name)
        {
            // The creation time is special-cased without a server lookup because GetRechnungen may
            // append this column even when it is not configured as a field.
            if (name == "decCreationTime")
            {
                return typeof(DateTime);
            }
            WMObject attribute;
            try
            {
                // A COM failure is rethrown with the field name, so a misconfigured attribute can
                // be identified from the message.
                attribute = transaction.GetAttributeByName(name);
            }
            catch (COMException e)
            {
                throw new Exception($"Das Feld \"{name}\" konnte nicht von Windream abgerufen werden: {e.Message}", e);
            }


            var attrType = (WMObjectVariableValueType)attribute.GetValues(new[] { "dwAttrType" })[0];
            // Currency and fixed-point values both map to decimal, and all three date and time
            // kinds map to DateTime. Any unlisted Windream type yields null, which is passed on
            // into the field type dictionary.
            switch (attrType)
            {
                case WMObjectVariableValueType.WMObjectVariableValueTypeBoolean:
                    return typeof(bool);
                case WMObjectVariableValueType.WMObjectVariableValueTypeCurrency:
                case WMObjectVariableValueType.WMObjectVariableValueTypeFixedPoint:
                    return typeof(decimal);
                case WMObjectVariableValueType.WMObjectVariableValueTypeFloat:
                    return typeof(double);
                case WMObjectVariableValueType.WMObjectVariableValueTypeDate:
                case WMObjectVariableValueType.WMObjectVariableValueTypeTimeStamp:
                case WMObjectVariableValueType.WMObjectVariableValueTypeTime:
                    return typeof(DateTime);
                case WMObjectVariableValueType.WMObjectVariableValueTypeInt64:
                    return typeof(long);
                case WMObjectVariableValueType.WMObjectVariableValueTypeInteger:
                    return typeof(int);
                case WMObjectVariableValueType.WMObjectVariableValueTypeString:
                    return typeof(string);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Carries only the path and file name. GetRechnungen stores it as Rechnung.ArchiveData and
        /// GetRechnung reads the path back to find the document; Serialize creates it and
        /// Deserialize accepts only this type.
        /// </summary>
        [Serializable]
        internal struct WindreamArchiveDataStruct
        {
            public string Path;
            public string FileName;

            public override string ToString() => Path;            
        }
    }
}
