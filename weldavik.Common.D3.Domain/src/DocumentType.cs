/*
 * Turns document type definition rows from the remote API into DocumentType objects, each with its
 * list of Attribute entries. Both retrieve methods send a single call, with ThrowOnReturnCode set
 * so a failed call throws, and pass the response table to FromTable. FromTable walks the rows
 * once, starting a new type whenever the short name changes and appending one attribute per row.
 */
using System;
using System.Collections.Generic;
using weldavik.Common.D3.Remote;

namespace weldavik.Common.D3.Domain {
    /// <summary>
    /// The Jukebox flag is true only when the API value is exactly "1".
    /// </summary>
    public class DocumentType {
        public string Short { get; set; }
        public string Long { get; set; }
        public DocumentTypeType Type { get; set; }
        public bool Jukebox { get; set; }

        public List<Attribute> Attributes { get; private set; }

        public DocumentType() {
            Attributes = new List<Attribute>();
        }

        /// <summary>
        /// Expects the rows grouped by document type. A type that comes back after other rows
        /// becomes a second entry. Each row adds one attribute to the current type.
        /// </summary>
        public static List<DocumentType> FromTable(IApiTable table) {
            var types = new List<DocumentType>();
            DocumentType doctype = null;
            foreach (IApiTableRow row in table) {
                // A new type starts on the first row or whenever the short name differs from the
                // previous row's. The Long, Type and Jukebox values therefore come from the first
                // row of each run.
                if (doctype == null || doctype.Short != row["doc_type_short"]) {
                    // Only the exact value "a" gives Folder; any other value, including empty,
                    // gives Document.
                    doctype = new DocumentType {
                        Short = row["doc_type_short"],
                        Long = row["doc_type_long"],
                        Type = (row["doc_type_type"] == "a" ? DocumentTypeType.Folder : DocumentTypeType.Document),
                        Jukebox = (row["doc_type_jukebox"] == "1")
                    };
                    types.Add(doctype);
                }
                // The flags string is read by position: index 0 is Mandatory, 1 Unique, 2
                // SuggestionList, 3 Caption and 4 Hideable, each checked against the string length
                // first, so "10" sets only Mandatory. field_no must parse or int.Parse throws.
                // Length is parsed only for data type "C" and is 0 otherwise.
                var attr = new Attribute {
                    Title = row["title"],
                    Number = int.Parse(row["field_no"]),
                    Caption = row["flags_doc_type_attribute"].Length >= 4 && row["flags_doc_type_attribute"][3] == '1',
                    CaptionDelimiter = row["caption_delimiter"],
                    CaptionPosition1 = row["caption_pos_1"],
                    CaptionPosition2 = row["caption_pos_2"],
                    CaptionPrefix = row["caption_praefix"],
                    CaptionSuffix = row["caption_suffix"],
                    Hideable = row["flags_doc_type_attribute"].Length >= 5 && row["flags_doc_type_attribute"][4] == '1',
                    Length = (row["data_type"] == "C" ? int.Parse(row["length"]) : 0),
                    Mandatory = row["flags_doc_type_attribute"].Length >= 1 && row["flags_doc_type_attribute"][0] == '1',
                    Modifiable = row["modifiable"] == "1",
                    PredefinedValues = row["predefined_values"] == "1",
                    RepositoryId = row["repository_id"],
                    SuggestionList = row["flags_doc_type_attribute"].Length >= 3 && row["flags_doc_type_attribute"][2] == '1',
                    Unique = row["flags_doc_type_attribute"].Length >= 2 && row["flags_doc_type_attribute"][1] == '1',
                };
                // A data type other than D, C, M or N leaves DataType at its default value.
                switch (row["data_type"]) {
                    case "D": attr.DataType = DataType.Date; break;
                    case "C": attr.DataType = DataType.Character; break;
                    case "M": attr.DataType = DataType.Money; break;
                    case "N": attr.DataType = DataType.Numeric; break;
                }
                // doctype is never null here because the first row always creates one.
                doctype.Attributes.Add(attr);
            }
            // An empty table gives an empty list.
            return types;
        }

        /// <summary>
        /// Uses the admin function; RetrieveAll uses the user function. Both give the same shape.
        /// </summary>
        public static List<DocumentType> RetrieveAllAdmin(IApiConnector connector) {
            var req = connector.CreateCall();
            req.Function = "GetDocumentTypeTitelAll";
            req.ThrowOnReturnCode = true;
            var resp = connector.Execute(req);
            return FromTable(resp.Table);
        }

        public static List<DocumentType> RetrieveAll(IApiConnector connector) {
            var req = connector.CreateCall();
            req.Function = "GetDocumentTypeTitleUser";
            req.ThrowOnReturnCode = true;
            var resp = connector.Execute(req);
            return FromTable(resp.Table);
        }
    }
}
