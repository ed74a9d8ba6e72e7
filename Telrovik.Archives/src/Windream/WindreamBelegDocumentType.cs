/*
 * Windream document type for vouchers, with a prefix and a flag that says whether the year is
 * included.
 */
using Telrovik.Archives.Common;

namespace Telrovik.Archives.Windream
{
    public class WindreamBelegDocumentType : WindreamDocumentType, IBelegDocumentType
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Prefix { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public bool IncludeYear { get; set; }
    }
}
