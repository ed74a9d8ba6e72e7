/*
 * Windream document type for billing runs, which adds a destination path.
 */
namespace Telrovik.Archives.Windream
{
    public class WindreamRechnungslaufDocumentType : WindreamDocumentType
    {
        [System.Xml.Serialization.XmlAttribute]
        public string DestinationPath { get; set; }
    }
}
