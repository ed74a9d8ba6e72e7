/*
 * Document type deriving from BelegDocumentType without adding any members of its own.
 */
namespace Telrovik.Archives.D3
{
    public class RechnungDocumentType : BelegDocumentType
    {
        public RechnungDocumentType()
            : base()
        {
        }
    }
}
