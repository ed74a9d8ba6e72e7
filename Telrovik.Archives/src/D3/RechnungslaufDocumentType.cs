/*
 * Document type deriving directly from DocumentType with no members of its own.
 */
namespace Telrovik.Archives.D3
{
    public class RechnungslaufDocumentType : DocumentType
    {
        public RechnungslaufDocumentType()
            : base()
        {
        }
    }
}
