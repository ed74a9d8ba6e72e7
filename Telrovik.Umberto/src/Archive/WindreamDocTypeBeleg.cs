/*
 * Edits a Beleg document type, adding a prefix and a year flag. Both are copied from the model on
 * construction and written back when DocumentType is read.
 */
using PropertyChanged;
using Telrovik.Archives.Windream;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto.Archive
{
    [AddINotifyPropertyChangedInterface]
    internal class WindreamDocTypeBeleg : WindreamDocTypeBase
    {
        public WindreamDocTypeBeleg(Windream parent, WindreamBelegDocumentType docType) : base(parent, docType)
        {
            Prefix = docType.Prefix;
            IncludeYear = docType.IncludeYear;
        }

        #region Public properties

        public string Prefix { get; set; }

        public bool IncludeYear { get; set; }

        public override string Title
        {
            get
            {
                // An invoice type gets a different title; for example, prefix "RE" gives
                // "Eingangsrechnungen beginnend mit RE".
                if (DocTypeInternal is WindreamRechnungDocumentType)
                {
                    return string.IsNullOrEmpty(Prefix) ? "Eingangsrechnungen" : "Eingangsrechnungen beginnend mit " + Prefix;
                }
                return string.IsNullOrEmpty(Prefix) ? "Belege" : "Belege beginnend mit " + Prefix;
            }
        }

        public override WindreamDocumentType DocumentType
        {
            get
            {
                // The cast holds because the constructor accepts only a WindreamBelegDocumentType,
                // which the base keeps as DocTypeInternal.
                var doc = (WindreamBelegDocumentType)base.DocumentType;
                doc.Prefix = Prefix;
                doc.IncludeYear = IncludeYear;
                return doc;
            }
        }

        #endregion
    }
}
