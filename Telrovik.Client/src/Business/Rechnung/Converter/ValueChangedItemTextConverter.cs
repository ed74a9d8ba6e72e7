/*
 * Turns a history entry of a changed value into a German sentence for display through a WPF
 * binding. Convert sends collection entries to GetCollectionValueText and all other entries to the
 * property name followed by GetValueText. WithPerson chooses which property-name form
 * HistoryPropertyNameTextProvider supplies and puts the person who made the change in front of the
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Telrovik.Client.Business.Rechnung.Preview.History;
using Telrovik.Utils;

namespace Telrovik.Client.Business.Rechnung.Converter
{
    internal class ValueChangedItemTextConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// When true, the result reads "&lt;Person&gt; hat …" and property names come from
        /// GetPropertyNameText instead of GetPropertyName.
        /// </summary>
        public bool WithPerson { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value yields null, but a non-null value of another type makes this cast throw
            // InvalidCastException.
            var valueChangedItem = (ValueChangedItemViewModel)value;
            if (valueChangedItem == null) return null;

            string valueText;
            var collectionValueChangedItem = valueChangedItem as CollectionValueChangedItemViewModel;
            if (collectionValueChangedItem != null)
            {
                valueText = GetCollectionValueText(collectionValueChangedItem);
            }
            else
            {
                // Single-value changes always pass false as the third argument to the name
                // provider.
                valueText = (WithPerson
                                ? HistoryPropertyNameTextProvider.GetPropertyNameText(valueChangedItem.IsAufteilung, valueChangedItem.Property, false)
                                : HistoryPropertyNameTextProvider.GetPropertyName(valueChangedItem.IsAufteilung, valueChangedItem.Property, false)) +
                            " " + GetValueText(valueChangedItem);
            }

            if (WithPerson) return $"{valueChangedItem.Person} hat {valueText}";
            return valueText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter only works one way, so a binding that writes back fails here.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance lets markup use the converter inline, with WithPerson set
            // there, without declaring a resource.
            return this;
        }

        private static string GetValueText(ValueChangedItemViewModel valueChangedItem)
        {
            bool newBool;
            // Boolean changes describe only the new state and ignore the old value.
            if (valueChangedItem.NewValue is bool)
            {
                newBool = (bool)valueChangedItem.NewValue;
                if (!newBool) return "abgewählt";
                return "angewählt";
            }

            string einheit = string.Empty;
            bool quotationMarksAreShown = true;
            // Zahlungsfrist values get a unit and no quotes, so a change from 14 to 30 reads: von
            // 14 Tage auf 30 Tage geändert.
            if (valueChangedItem.Property == "Zahlungsfrist")
            {
                einheit = " Tage";
                quotationMarksAreShown = false;
            }

            string quotationMarks = quotationMarksAreShown ? "\"" : string.Empty;

            // Text that is only whitespace counts as empty. If both texts are empty, the
            // fall-through sentence shows two empty quoted values.
            if (string.IsNullOrWhiteSpace(valueChangedItem.OldValueText) && !string.IsNullOrWhiteSpace(valueChangedItem.NewValueText))
                return $"{quotationMarks}{valueChangedItem.NewValueText}{einheit}{quotationMarks} eingetragen";
            if (!string.IsNullOrWhiteSpace(valueChangedItem.OldValueText) && string.IsNullOrWhiteSpace(valueChangedItem.NewValueText))
                return $"{quotationMarks}{valueChangedItem.OldValueText}{einheit}{quotationMarks} entfernt";

            return $"von {quotationMarks}{valueChangedItem.OldValueText}{einheit}{quotationMarks} auf {quotationMarks}{valueChangedItem.NewValueText}{einheit}{quotationMarks} geändert";
        }

        private string GetCollectionValueText(CollectionValueChangedItemViewModel valueChangedItem)
        {
            // The singular form is requested only when the list has exactly one element. Count
            // re-enumerates the sequence on each call.
            string GetProperty(IEnumerable<object> list) =>
                WithPerson
                    ? HistoryPropertyNameTextProvider.GetPropertyNameText(valueChangedItem.IsAufteilung, valueChangedItem.Property, list.Count() == 1)
                    : HistoryPropertyNameTextProvider.GetPropertyName(valueChangedItem.IsAufteilung, valueChangedItem.Property, list.Count() == 1);

            // OfType drops null elements before they are counted or joined.
            var added = valueChangedItem.Added.OfType<object>();
            var removed = valueChangedItem.Removed.OfType<object>();

            bool isAdded = added != null && added.Any();
            bool isRemoved = removed != null && removed.Any();

            var addedString = added.JoinNames(", ", "und");
            var addedProperty = GetProperty(added);
            var removedString = removed.JoinNames(", ", "und");
            var removedProperty = GetProperty(removed);

            if (isAdded && !isRemoved) return $"{addedProperty} {addedString} hinzugefügt";
            if (!isAdded && isRemoved) return $"{removedProperty} {removedString} entfernt";

            // With exactly one item added and one removed, the property name appears once, as in
            // "X A hinzugefügt und B entfernt". Every other mix repeats the name for each side.
            if ((added.Count() == 1) && (removed.Count() == 1))
                return $"{addedProperty} {addedString} hinzugefügt und {removedString} entfernt";

            return $"{addedProperty} {addedString} hinzugefügt und {removedProperty} {removedString} entfernt";
        }
    }
}
