/*
 * Extends DocumentType with a Prefix string that XML serialization writes as an attribute, not an
 * element.
 */
using System.Xml.Serialization;
using Telrovik.Archives.Common;

namespace Telrovik.Archives.D3
{
    public class BelegDocumentType : DocumentType, IBelegDocumentType
    {
        #region IBelegDocumentType Members

        [XmlAttribute]
        public string Prefix { get; set; }

        #endregion
    }
}
