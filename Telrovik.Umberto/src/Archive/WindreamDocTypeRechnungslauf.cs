/*
 * Edits a Rechnungslauf document type, adding a destination path. The path is copied from the
 * model and written back whenever DocumentType is read.
 */
using PropertyChanged;
using Telrovik.Archives.Windream;

namespace Telrovik.Umberto.Archive
{
    [AddINotifyPropertyChangedInterface]
    internal class WindreamDocTypeRechnungslauf : WindreamDocTypeBase
    {
        public WindreamDocTypeRechnungslauf(Windream parent, WindreamRechnungslaufDocumentType docType) : base(parent, docType)
        {
            DestinationPath = docType.DestinationPath;
        }

        #region Public properties

        public string DestinationPath { get; set; }

        public override string Title => "Rechnungsläufe";

        public override WindreamDocumentType DocumentType
        {
            get
            {
                // The cast holds because the constructor accepts only this type, and the base
                // keeps that object as DocTypeInternal.
                var doc = (WindreamRechnungslaufDocumentType)base.DocumentType;
                doc.DestinationPath = DestinationPath;
                return doc;
            }
        }

        #endregion

    }
}
