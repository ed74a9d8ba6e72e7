using System.Xml.Serialization;

namespace Telrovik.Archives.D3One
{
    /// <summary>
    /// Category of receipts whose Belegnummer starts with Prefix; an empty prefix marks the default.
    /// </summary>
    public class BelegCategory : Category
    {
        [XmlAttribute]
        public string Prefix { get; set; }
    }
}
