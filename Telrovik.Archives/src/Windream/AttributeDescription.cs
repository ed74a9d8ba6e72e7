using System;

namespace Telrovik.Archives.Windream
{
    /// <summary>
    /// Describes an attribute managed by some Windream adapter
    /// </summary>
    public class AttributeDescription
    {
        /// <summary>
        /// Only this assembly can create instances, and the arguments are stored without checks, so
        /// null names are kept.
        /// </summary>
        internal AttributeDescription(string name, string columnName, WINDREAMLib.WMObjectVariableValueType type)
        {
            Name = name;
            ColumnName = columnName;
            Type = type;
        }

        /// <summary>
        /// The desriptior of that attribute
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// The name as it appears in the Database
        /// </summary>
        public string ColumnName { get; }
        /// <summary>
        /// The type of the attribute
        /// </summary>
        public WINDREAMLib.WMObjectVariableValueType Type { get; }

        public override string ToString()
        {
            // Type prints as its enum name, and a null Name or ColumnName prints as empty text.
            return $"{Type} {Name} ({ColumnName})";
        }
    }
}
