/*
 * Builds an in-memory document from one row of the remote API table, either from a row the caller
 * already holds or by searching for an id, and answers lookups by API field name. Metadata and the
 * numbered fields are copied once in FillFromApiRow. Multiple-value fields and the latest archived
 * version are fetched only on first request and then cached in the instance. The status read from
 * the row decides which versions exist: release, processing and verification rows produce a
 * current version, and non-release rows may also describe a released one. Every version points
 * back to this document for its id and access key.
 */
using System;
using System.Text.RegularExpressions;
using weldavik.Common.D3.Remote;

namespace weldavik.Common.D3.Domain {

    /// <summary>
    /// A document is a digital paper, which belongs to an archive folder. Metadata belongs to a document.
    /// A document part always has one of 4 possible statuses: Archive, Processing, Release, Verification (with status
    /// corresponding letters Archive 'A', Processing 'B', Release 'F', Verification 'P').
    /// This class uses the user perspective of the weldavik archive server, so statuses need to be converted to the
    /// classes internal coding system to access the database.
    /// 
    /// The class Document contains the metadata.
    /// The class DocumentPart the representation of the document part (with the actual document or dependent document).
    /// </summary>
    public class Document {

        /// <summary>
        /// Built by FillFromApiRow for Release, Processing and Verification rows; stays null for
        /// archived documents, whose current version comes from GetLatestArchiveVersion instead.
        /// </summary>
        private DocumentVersion currentVersion = null;
        /// <summary>
        /// Cache for GetLatestArchiveVersion; once filled it is returned unchanged, so later
        /// archive changes on the server are not seen by this instance.
        /// </summary>
        private DocumentVersion latestArchiveVersion = null;
        /// <summary>
        /// Backing store for ReleaseVersion, read only while the document itself is not in Release
        /// status.
        /// </summary>
        private DocumentVersion releaseVersion = null;

        public Document() {
        }

        /// <summary>
        /// Used by Fetch and by callers that already hold a search result row; all state comes from
        /// the row, and a status letter other than F, B, P or A makes FillFromApiRow throw.
        /// </summary>
        public static Document FromTableRow(IApiTableRow tableRow) {
            var doc = new Document();
            doc.FillFromApiRow(tableRow);
            return doc;
        }

        /// <summary>
        /// Runs one remote search for the given id and builds the document from the first result
        /// row.
        /// </summary>
        public static Document Fetch(string docId, IApiConnector connector) {
            var req = connector.CreateCall();
            req.Function = "SearchDocument";
            req.ThrowOnReturnCode = true;
            req.ExportParameters.Add("number");
            req.ImportParameters.Add("doc_id", docId);
            var resp = connector.Execute(req);
            // Positions the table on its first row so CurrentRow refers to it; only that row is
            // used even if the search returns more.
            resp.Table.First();
            return Document.FromTableRow(resp.Table.CurrentRow);
        }

        public string DocId {
            get {
                return this.Id;
            }
        }

        /// <summary>
        /// Indexed directly by field number; FillFromApiRow writes indexes 1 to 88, so index 0 and
        /// the highest slots stay null.
        /// </summary>
        private string[] singleFields = new string[90];

        /// <summary>
        /// Returns the backing array itself, so writes by callers change what GetFieldAsString
        /// returns.
        /// </summary>
        public string[] Fields {
            get {
                return singleFields;
            }
        }

        /// <summary>
        /// Filled on the first GetMultiField call with one row array per multiple-value field
        /// numbered 60 to 69, each indexed by row number; null until then.
        /// </summary>
        private string[][] multiFields = null;

        /// <summary>
        /// The first call for any number loads every multiple-value field of the document with one
        /// remote request, and later calls only read the cache, so number must lie between 60 and
        /// 69.
        /// </summary>
        public string[] GetMultiField(int number, IApiConnector connector) {
            if (multiFields == null) {
                // fetch from remote
                var req = connector.CreateCall();
                req.Function = "GetMultipleAttributes";
                req.ImportParameters.Add("doc_id", this.Id);
                req.ThrowOnReturnCode = true;
                var resp = connector.Execute(req);
                // By default the arrays hold row numbers up to 100; if any row reports a row
                // number above 100, every field array is sized to hold row numbers up to 2000.
                int rowCount = 101;
                // find row count
                foreach (IApiTableRow row in resp.Table) {
                    int rn;
                    if (int.TryParse(row["row_number"], out rn)) {
                        if (rn > 100) {
                            rowCount = 2001;
                        }
                    }
                }

                // Ten arrays cover field numbers 60 to 69, with field 60 in slot 0.
                multiFields = new string[10][];
                for (int i = 0; i < 10; i++) {
                    multiFields[i] = new string[rowCount];
                }

                foreach (IApiTableRow row in resp.Table) {
                    int rn, fieldNo;
                    // Rows whose field or row number does not parse are skipped rather than
                    // failing the whole load.
                    if (!int.TryParse(row["field_no"], out fieldNo)) continue;
                    if (!int.TryParse(row["row_number"], out rn)) continue;
                    // Example: field_no 62 with row_number 5 is stored at multiFields[2][5].
                    multiFields[fieldNo-60][rn] = row["value"];
                }
                return multiFields[number - 60];
            }
            else {
                return multiFields[number - 60];
            }
        }


        /// <summary>
        /// Unique per document
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Document type long name
        /// </summary>
        public string DocTypeLong { get; set; }

        /// <summary>
        /// Document type short
        /// </summary>
        public string DocTypeShort { get; set; }

        public string DocNumber { get; set; }

        public string VarNumber { get; set; }

        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }

        /// <summary>
        /// Filename when uploaded to D3
        /// </summary>
        public string OriginalFilename { get; set; }

        /// <summary>
        /// File Extension of the working document
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Current operating status of the document
        /// </summary>
        public DocumentStatus Status { get; set; }

        /// <summary>
        /// Current operator if document is not in status Release
        /// </summary>
        public string Editor { get; set; }

        /// <summary>
        /// The current operator?
        /// </summary>
        public string Owner { get; set; }

        /// <summary>
        /// Read only, set on uploading
        /// </summary>
        public DateTime DateOfImport { get; private set; }

        /// <summary>
        /// Read only, increase with each persistent state change in the release state.
        /// </summary>
        public int LastAlterationNumber { get; private set; }

        /// <summary>
        /// Read only, display in archive not recognized as local time.
        /// </summary>
        public DateTime LastAlterationTimestamp { get; private set; }

        /// <summary>
        /// Preview text display in archive
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Web publish state
        /// </summary>
        public bool WebPublished { get; private set; }

        public string AccessKeyB { get; private set; }
        public string AccessKeyP { get; private set; }
        public string AccessKeyF { get; private set; }
        public string AccessKeyA { get; private set; }

        public DocumentPermissions Permissions { get; private set; }
        
        public string PermissionString { get; private set; }

        /// <summary>
        /// Character set of the uploaded document, multiframe only?
        /// </summary>
        public string Codepage { get; private set; }

        /// <summary>
        /// The presence of a signature info as a blob?
        /// </summary>
        public bool Signature { get; private set; }

        /// <summary>
        /// Total Size of all document parts (file size)
        /// </summary>
        public int SizeInByte { get; private set; }

        /// <summary>
        /// An archived document resolves its version through a remote call on the first request.
        /// For every other status, the version built from the row is returned and the connector is
        /// not used.
        /// </summary>
        public DocumentVersion GetCurrentVersion(IApiConnector connector) {
            if (this.Status == DocumentStatus.Archive) {
                return this.GetLatestArchiveVersion(connector);
            }
            return this.currentVersion;
        }

        /// <summary>
        /// For a document in Release, the current version is the released one. Otherwise this
        /// returns the separately described released version, or null when the row reported none.
        /// </summary>
        public DocumentVersion ReleaseVersion {
            get {
                if (this.Status == DocumentStatus.Release) {
                    return currentVersion;
                }
                else {
                    return releaseVersion;
                }
            }
            private set {
                releaseVersion = value;
            }
        }

        /// <summary>
        /// Queries the document's physical files and keeps the row with the largest archive index;
        /// for example, indexes 1, 3 and 2 yield the row with 3. Rows whose index does not parse
        /// are ignored. A null result is not cached, so the next call queries again.
        /// </summary>
        public DocumentVersion GetLatestArchiveVersion(IApiConnector connector) {
            if (latestArchiveVersion != null) return latestArchiveVersion;
            // fetch part data
            var req = connector.CreateCall();
            req.Function = "GetPhysicalFileInformation";
            req.ImportParameters.Add("doc_id", this.Id);
            req.ThrowOnReturnCode = true;
            var resp = connector.Execute(req);
            IApiTableRow maxDoc = null;
            foreach (IApiTableRow row in resp.Table) {
                int i;
                if (int.TryParse(row["archive_index"], out i)) {
                    if (maxDoc == null || i > int.Parse(maxDoc["archive_index"])) {
                        maxDoc = row;
                    }
                }
            }
            if (maxDoc == null) return null;
            // construct a part doc
            latestArchiveVersion = new DocumentVersion();
            latestArchiveVersion.ArchiveIndex = int.Parse(maxDoc["archive_index"]);
            latestArchiveVersion.Document = this;
            latestArchiveVersion.Status = DocumentStatus.Archive;
            latestArchiveVersion.Extension = maxDoc["doc_ext"];
            DateTime dt;
            // Archive dates are day.month.year without a time; an unparsable date leaves
            // ArchiveDate at its default value.
            if (DateTime.TryParseExact(maxDoc["archive_date"], "dd.MM.yyyy", new System.Globalization.DateTimeFormatInfo(), System.Globalization.DateTimeStyles.None, out dt)) {
                latestArchiveVersion.ArchiveDate = dt;
            }
            // Extensions are space-separated and repeated spaces are dropped, so "pdf  txt" gives
            // two entries.
            latestArchiveVersion.DependentDocuments = maxDoc["dependent_documents"].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return latestArchiveVersion;
        }

        /// <summary>
        /// Numeric and date columns that fail to parse leave their properties unchanged, which for
        /// a new document means 0 and DateTime.MinValue.
        /// </summary>
        protected void FillFromApiRow(IApiTableRow tableRow) {
            this.Id = tableRow["doc_id"];
            this.DocTypeLong = tableRow["doc_type"];
            this.DocTypeShort = tableRow["doc_type_short"];
            this.DocNumber = tableRow["doc_number"];
            this.VarNumber = tableRow["var_number"];

            this.Text1 = tableRow["doc_text_1"];
            this.Text2 = tableRow["doc_text_2"];
            this.Text3 = tableRow["doc_text_3"];
            this.Text4 = tableRow["doc_text_4"];
            this.OriginalFilename = tableRow["orig_filename"];
            this.Extension = tableRow["doc_ext"];
            // Only the first character of doc_status decides the status.
            this.Status = StatusUtil.StatusFromApiStatus(tableRow["doc_status"]);
            this.Editor = tableRow["doc_editor"];
            this.Owner = tableRow["owner"];
            // Archive date format dd.mm.yyyy - hh:mm:ss

            DateTime dt;
            int i;

            // A new DateTimeFormatInfo is passed as the provider, so parsing does not follow the
            // current thread culture; GetFieldAsString writes the same pattern back.
            if (DateTime.TryParseExact(tableRow["timestamp_of_import"], "dd.MM.yyyy - HH:mm:ss", new System.Globalization.DateTimeFormatInfo(), System.Globalization.DateTimeStyles.None, out dt)) {
                this.DateOfImport = dt;
            }

            if (int.TryParse(tableRow["last_alteration_number"], out i)) {
                this.LastAlterationNumber = i;
            }

            if (DateTime.TryParseExact(tableRow["last_alteration_timestamp"], "dd.MM.yyyy - HH:mm:ss", new System.Globalization.DateTimeFormatInfo(), System.Globalization.DateTimeStyles.None, out dt)) {
                this.LastAlterationTimestamp = dt;
            }

            this.Caption = tableRow["caption"];
            // Only the exact text "1" counts as true; any other value gives false.
            this.WebPublished = tableRow["web_published"] == "1";
            this.AccessKeyB = tableRow["access_key_B"];
            this.AccessKeyP = tableRow["access_key_P"];
            this.AccessKeyF = tableRow["access_key_F"];
            this.AccessKeyA = tableRow["access_key_A"];
            this.PermissionString = tableRow["doc_permission"];
            this.Codepage = tableRow["codepage"];
            this.Signature = tableRow["signature"] == "1";

            if (int.TryParse(tableRow["size_byte"], out i)) {
                this.SizeInByte = i;
            }

            // Only non-archive statuses describe their working version in the row itself, so for
            // archive documents currentVersion stays null.
            if (this.Status == DocumentStatus.Release || this.Status == DocumentStatus.Processing || this.Status == DocumentStatus.Verification) {
                this.currentVersion = new DocumentVersion();
                this.currentVersion.Status = this.Status;
                this.currentVersion.Document = this;
                this.currentVersion.DependentDocuments = tableRow["dependent_documents"].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                this.currentVersion.Extension = tableRow["doc_ext"];
            }
            // Processing and Verification are among the statuses handled just above, so
            // currentVersion is already set here. The editor is needed to build the Processing
            // download path.
            if (this.Status == DocumentStatus.Processing || this.Status == DocumentStatus.Verification) {
                this.currentVersion.Editor = this.Editor;
            }

            // release version
            if (this.Status != DocumentStatus.Release) {
                // A released copy is described only when alteration_number_released parses and is
                // not -1. In every other case ReleaseVersion stays null.
                int release;
                if (int.TryParse(tableRow["alteration_number_released"], out release)) {
                    if (release != -1) {
                        // Goes through the private setter into releaseVersion; the getter also
                        // reads releaseVersion here because Status is not Release.
                        this.ReleaseVersion = new DocumentVersion();
                        this.ReleaseVersion.Document = this;
                        this.ReleaseVersion.Status = DocumentStatus.Release;
                        this.ReleaseVersion.DependentDocuments = tableRow["dependent_documents_in_public"].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        this.ReleaseVersion.Extension = tableRow["doc_ext_in_public"];
                    }
                }
            }

            // curFields

            for (int fieldNumber = 1; fieldNumber < 89; fieldNumber++) {
                // Reads the columns doc_field[1] through doc_field[88] into the matching slots.
                singleFields[fieldNumber] = tableRow["doc_field[" + fieldNumber.ToString() + "]"];
            }
        }

        /// <summary>
        /// Compiled once and shared by all instances. It finds doc_field[n] anywhere in the name,
        /// not only as the whole name.
        /// </summary>
        private static Regex fieldRe = new Regex(@"doc_field\[(\d+)]", RegexOptions.Compiled);



        /// <summary>
        /// Numbered names in the range 1 to 89 are answered from Fields. Any other name goes to the
        /// switch, which formats values the way FillFromApiRow reads them and throws
        /// ArgumentException for unknown names such as doc_field[95].
        /// </summary>
        public string GetFieldAsString(string fieldName) {
            var match = fieldRe.Match(fieldName);
            if (match != null && match.Success) {
                int i = int.Parse(match.Groups[1].Value);
                if (i >= 1 && i <= 89) {
                    return Fields[i];
                }
            }

            switch (fieldName) {
                case "doc_id": return DocId;
                case "doc_type_short": return DocTypeShort;
                case "doc_type": return DocTypeLong;
                case "doc_number": return DocNumber;
                case "var_number": return VarNumber;
                case "doc_text_1": return Text1;
                case "doc_text_2": return Text2;
                case "doc_text_3": return Text3;
                case "doc_text_4": return Text4;
                case "orig_filename": return OriginalFilename;
                case "doc_ext": return Extension;
                // Converts back to the single status letter, the inverse of StatusFromApiStatus.
                case "doc_status": return StatusUtil.StatusToApiStatus(Status);
                case "doc_editor": return Editor;
                case "owner": return Owner;
                case "timestamp_of_import": return DateOfImport.ToString("dd.MM.yyyy - HH:mm:ss");
                case "last_alteration_number": return LastAlterationNumber.ToString();
                case "last_alteration_timestamp": return LastAlterationTimestamp.ToString("dd.MM.yyyy - HH:mm:ss");
                case "caption": return Caption;
                case "web_published": return WebPublished ? "1" : "0";
                case "access_key_B": return AccessKeyB;
                case "access_key_P": return AccessKeyP;
                case "access_key_F": return AccessKeyF;
                case "access_key_A": return AccessKeyA;
                case "doc_permission": return PermissionString;
                case "codepage": return Codepage;
                case "signature": return Signature ? "1" : "0";
                default:
                    throw new ArgumentException(string.Format("Field '{0}' unknown", fieldName));
            }
        }
    }
}
