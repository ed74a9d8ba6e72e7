/*
 * Rows of a document category's field list: a base view model carrying an IsChanged flag, a field
 * item that maps a field to an id, and a filter item that holds a field name, its value as text
 * and the type that text is read as. Every setter ignores an equal value; otherwise it stores the
 * value, sets IsChanged and raises change notification.
 */
using Telrovik.Archives.D3One;
using System;
using Telrovik.Archives.Windream;
using Telrovik.Umberto.Common;
using static System.Globalization.CultureInfo;
using RelayCommand = Telrovik.Umberto.Common.RelayCommand;

namespace Telrovik.Umberto.Archive
{
    class D3OneDocTypeItem : ViewModel
    {
        private bool isChanged;

        public bool IsChanged
        {
            get { return isChanged; }
            set
            {
                if (isChanged == value)
                    return;
                isChanged = value;
                OnPropertyChanged();
            }
        }
    }

    class D3OneDocTypeField : D3OneDocTypeItem
    {
        private Telrovik.Archives.Common.Field field;
        private string id;

        public Telrovik.Archives.Common.Field Field
        {
            get { return field; }
            set
            {
                if (field == value)
                    return;
                field = value;
                IsChanged = true;
                OnPropertyChanged();
            }
        }

        public string Id
        {
            get { return id; }
            set
            {
                if (string.Equals(id, value, StringComparison.Ordinal))
                    return;
                id = value;
                IsChanged = true;
                OnPropertyChanged();
            }
        }
    }

    class D3OneDocTypeFilter : D3OneDocTypeItem
    {
        private string field;
        private string stringValue;
        private DataType dataType;

        public string Field
        {
            get { return field; }
            set
            {
                if (string.Equals(field, value, StringComparison.Ordinal))
                    return;
                field = value;
                IsChanged = true;
                OnPropertyChanged();
            }
        }

        public string StringValue
        {
            get { return stringValue; }
            set
            {
                if (string.Equals(stringValue, value, StringComparison.Ordinal))
                    return;
                stringValue = value;
                IsChanged = true;
                // ObjectValue is derived from StringValue and DataType, so both setters announce
                // it as well.
                OnPropertyChanged(nameof(ObjectValue));
                OnPropertyChanged();
            }
        }

        public DataType DataType
        {
            get { return dataType; }
            set
            {
                if (dataType == value)
                    return;
                dataType = value;
                IsChanged = true;
                OnPropertyChanged(nameof(ObjectValue));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Parses on each read. With Integer, "42" yields the boxed int 42, and non-numeric or null
        /// text throws from int.Parse. With String, the text is returned as is, null included. Any
        /// value outside the two enum members throws ArgumentOutOfRangeException.
        /// </summary>
        public object ObjectValue => DataType switch
        {
            DataType.String => StringValue,
            DataType.Integer => int.Parse(StringValue),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
