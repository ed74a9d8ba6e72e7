/*
 * Shows its text, or a fixed fallback label when the text is null or empty. Equality and hashing
 * depend only on the text, so instances with the same text are interchangeable in lists and
 * lookups.
 */
using Telrovik.Client.Presentation.WpfHelpers;
using System;
using System.Collections.Generic;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
    public class PlaceholderItem : IPlaceholderItem
    {
        private readonly string placeholderText;

        /// <summary>
        /// With no text, ToString returns the fallback label.
        /// </summary>
        public PlaceholderItem() { }
        public PlaceholderItem(string placeholderText)
        {
            this.placeholderText = placeholderText;
        }

        public override string ToString()
        {
            // Null and empty text both display the fallback, yet they are not equal to each other.
            if (!string.IsNullOrEmpty(placeholderText))
                return placeholderText;
            return "(Kein)";
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as PlaceholderItem);
        }

        public bool Equals(PlaceholderItem other)
        {
            // The texts are compared ordinally, and any object that is not a PlaceholderItem is
            // unequal.
            return other != null && placeholderText == other.placeholderText;
        }

        public override int GetHashCode()
        {
            // The hash depends only on the text, matching Equals; a null text contributes 0.
            return 941730649 + EqualityComparer<string>.Default.GetHashCode(placeholderText);
        }

        public static bool operator ==(PlaceholderItem item1, PlaceholderItem item2)
        {
            // The default comparer handles null operands: two nulls are equal, and one null is
            // not.
            return EqualityComparer<PlaceholderItem>.Default.Equals(item1, item2);
        }

        public static bool operator !=(PlaceholderItem item1, PlaceholderItem item2)
        {
            return !(item1 == item2);
        }
    }
}
