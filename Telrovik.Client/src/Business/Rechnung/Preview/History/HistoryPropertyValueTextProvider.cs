using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Historization;
using Telrovik.BusinessObjects.Rechnung;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
    internal static class HistoryPropertyValueTextProvider
    {
        public static string GetPropertyValueText(object value, string formatString)
        {
            if (formatString != null)
            {
                // Composite format with the value as argument 0, so the format string must refer
                // to {0}; a null value formats as empty text.
                return string.Format(formatString, value);
            }

            // A plain string is not IEnumerable<string>, so it reaches the default case and is
            // returned unchanged; a null value returns null.
            switch (value)
            {
                case DateTime dateTime:
                    return GetDateTimeText(dateTime);
                case bool boolValue:
                    return GetBoolText(boolValue);
                case IEnumerable<string> strings:
                    return GetStringsText(strings);
                case IEnumerable<HistoryRecordValueListItemDto> historyRecordValueListItemDtos:
                    return GetHistoryRecordValueListItemsText(historyRecordValueListItemDtos);
                case IEnumerable<TagDto> tagDtos:
                    return GetTagsText(tagDtos);
                case IEnumerable<SkontogrenzeDto> skontogrenzeDtos:
                    return GetSkontogrenzenText(skontogrenzeDtos);
                default:
                    return value?.ToString();
            }
        }

        /// <summary>
        /// Uses the short date pattern of the current culture.
        /// </summary>
        private static string GetDateTimeText(DateTime dateTime) => string.Format("{0:d}", dateTime);

        private static string GetBoolText(bool boolValue) => boolValue ? "Wahr" : "Falsch";

        private static string GetStringsText(IEnumerable<string> strings) => string.Join(", ", strings);

        private static string GetHistoryRecordValueListItemsText(IEnumerable<HistoryRecordValueListItemDto> historyRecordValueListItemDtos)
            => string.Join(", ", historyRecordValueListItemDtos.Select(h => h.TextualRepresentation));

        private static string GetTagsText(IEnumerable<TagDto> tagDtos)
            => string.Join(", ", tagDtos.Select(t => t.Name));

        private static string GetSkontogrenzenText(IEnumerable<SkontogrenzeDto> skontogrenzeDtos)
            => string.Join(", ", skontogrenzeDtos.Select(GetSkontogrenzeText));

        /// <summary>
        /// With Tage 10 and SkontoProzent 0.02, P1 multiplies by 100 and keeps one decimal, giving
        /// "10 Tage 2.0 %" spelled in the current culture's format.
        /// </summary>
        private static string GetSkontogrenzeText(SkontogrenzeDto skontogrenzeDto) => string.Format("{0} Tage {1:P1}", skontogrenzeDto.Tage, skontogrenzeDto.SkontoProzent);
    }
}
