/*
 * Describes one property field of an archive category as the archive reports it. Its identifier,
 * display name, data type and maximum length are read from the archive's category definitions.
 */
using System.Runtime.Serialization;

namespace Telrovik.Archives.D3One
{
    /// <summary>
    /// Property field of a category as reported by the archive.
    /// </summary>
    public class D3Field
    {
        /// <summary>
        /// The EnumMember values are the archive's spellings of each data type, so serialized names
        /// differ from the C# member names.
        /// </summary>
        public enum D3DataType
        {
            [EnumMember(Value = "STRING")]
            Text,
            [EnumMember(Value = "NUMERIC")]
            Numeric,
            [EnumMember(Value = "MONEY")]
            Money,
            [EnumMember(Value = "DATE")]
            Date,
            [EnumMember(Value = "DATETIME")]
            DateTime
        }

        public string Id { get; set; }

        public string DisplayName { get; set; }

        public D3DataType DataType { get; set; }

        public int MaxLength { get; set; }
    }
}
