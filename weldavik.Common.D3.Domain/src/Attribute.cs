/*
 * Holds the settings that describe one attribute as plain settable properties: title, number, data
 * type, length, behaviour flags, a case conversion and the pieces used to build caption text.
 * Nothing here validates the values or relates them to each other.
 */
using System;

namespace weldavik.Common.D3.Domain {
    public class Attribute {
        public string Title { get; set; }
        public int Number { get; set; }
        public DataType DataType { get; set; }
        public int Length { get; set; }
        public bool Modifiable { get; set; }
        public bool PredefinedValues { get; set; }
        public bool Unique { get; set; }
        public bool Mandatory { get; set; }
        public bool Caption { get; set; }
        public bool Hideable { get; set; }
        public bool SuggestionList { get; set; }
        public AttributeConversion Conversion { get; set; }
        public string RepositoryId { get; set; }
        public string CaptionPrefix { get; set; }
        public string CaptionSuffix { get; set; }
        public string CaptionDelimiter { get; set; }
        public string CaptionPosition1 { get; set; }
        public string CaptionPosition2 { get; set; }
    }
}
