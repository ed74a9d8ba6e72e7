/*
 * Carries one field as JSON with camelCase names, holding its value as culture-free text.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Telrovik.Archives.Helic
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    class FieldDto
    {
        public FieldDto()
        {
        }

        public FieldDto(string fieldId, object value)
        {
            FieldId = fieldId;
            // Values are formatted so the same text comes out under any culture: decimal 1234.5
            // gives "1234.5" rather than "1234,5", a DateTime gives ISO 8601 round-trip text, and
            // null stays null; FieldType is left unset.
            FieldValue = value is Int32 ? ((int)value).ToString(CultureInfo.InvariantCulture) :
                value is decimal ? ((decimal)value).ToString(CultureInfo.InvariantCulture) :
                value is DateTime ? ((DateTime)value).ToString("O") :
                value?.ToString();
        }

        public string FieldId { get; set; }

        public string FieldValue { get; set; }

        public string FieldType { get; set; }

        public override string ToString()
        {
            return FieldId + " = " + (FieldValue ?? "(null)");
        }
    }
}
