/*
 * A fixed-value filter row that keeps its value as text or as a bool and turns it back into a
 * typed object on demand.
 */
using System;
using PropertyChanged;

namespace Telrovik.Umberto.Archive
{
    [AddINotifyPropertyChangedInterface]
    internal class WindreamDocTypeFilter : WindreamDocTypeItem
    {
        /// <summary>
        /// A new row has DataType String, the first enum member, and a null StringValue, so
        /// ObjectValue returns null until the row is edited.
        /// </summary>
        public WindreamDocTypeFilter()
        {
        }

        public WindreamDocTypeFilter(string name, object value)
        {
            Fieldname = name;

            if (value is bool)
            {
                DataType = WindreamDataType.Bool;
                BoolValue = (bool)value;
            }
            else
            {
                // An int is kept as text with type Integer; any other value, including null,
                // becomes String holding its ToString text or null.
                DataType = value is int ? WindreamDataType.Integer : WindreamDataType.String;
                StringValue = value?.ToString();
            }
        }


        #region Public properties

        public string Fieldname { get; set; }

        public string StringValue { get; set; }

        public bool BoolValue { get; set; }

        public WindreamDataType DataType { get; set; }

        public object ObjectValue
        {
            get
            {
                switch (DataType)
                {
                    case WindreamDataType.String: return StringValue;
                    // int.Parse turns "42" into 42 but throws on null or on text such as "12a".
                    case WindreamDataType.Integer: return int.Parse(StringValue);
                    case WindreamDataType.Bool: return BoolValue;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion
    }
}
