using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    /// <summary>
    /// Zeitspanne innerhalb eines Zeitraums.
    /// </summary>
    class HistoryTimeSpan
    {
        /// <summary>
        /// Column and ColumnSpan count date marks. Column 0 with HasBefore set means the period
        /// started before the first mark shown.
        /// </summary>
        public HistoryTimeSpan(DateTime from, DateTime? until, int row, int column, int columnSpan, bool hasBefore, bool hasAfter)
        {
            From = from;
            Until = until;
            Row = row;
            Column = column;
            ColumnSpan = columnSpan;
            HasBefore = hasBefore;
            HasAfter = hasAfter;
        }

        /// <summary>
        /// Startdatum.
        /// </summary>
        public DateTime From { get; }

        /// <summary>
        /// Enddatum.
        /// </summary>
        public DateTime? Until { get; }

        /// <summary>
        /// Nummer der Zeile.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Nummer der Spalte, in der der Zeitraum beginnt.
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Anzahl der Spalten, die der Zeitraum belegt.
        /// </summary>
        public int ColumnSpan { get; }

        /// <summary>
        /// Ob es vor dem aktuell angezeigten Zeitraum gegebenenfalls noch einen vorangehenden Zeitraum gibt.
        /// </summary>
        public bool HasBefore { get; }

        /// <summary>
        /// Ob es nach dem aktuell angezeigten Zeitraum gegebenenfalls noch einen nachfolgenden Zeitraum gibt.
        /// </summary>
        public bool HasAfter { get; }

        /// <summary>
        /// Ermittelt die Zeitspannen für die angegebenen Zeiträume.
        /// </summary>
        /// <param name="items">Die Zeiträume.</param>
        /// <param name="dates">Alle betrachteten Datumsangaben (!), ohne Uhrzeit.</param>
        public static IEnumerable<HistoryTimeSpan> GetAll(IEnumerable<BusinessObjects.Rechnung.WorkflowDefinition.HistorizedPrüfungPermission> items, DateTime[] dates)
        {
            // With no date marks there are no columns, so no span can be placed.
            if (!dates.Any())
                return new HistoryTimeSpan[0];

            // Dates are expected distinct and ascending. A duplicate date makes ToDictionary
            // throw, and the column index is the position in the array.
            Dictionary<DateTime, int> dateDict = dates.Select((v, i) => new KeyValuePair<DateTime, int>(v, i)).ToDictionary(e => e.Key, e => e.Value);
            DateTime minDate = dates.Min();
            DateTime maxDate = dates.Max();

            // Rows follow the persons in ascending order. This must match the order of Persons in
            // PrüfungPermissionHistory so that each row lines up with its person. The result is
            // deferred and is evaluated again on each enumeration.
            return items.GroupBy(e => e.Person)
                .OrderBy(e => e.Key)
                .SelectMany((row, rowIndex) => row.Select(e =>
                {
                    bool hasBefore = e.From < minDate;
                    bool hasAfter = !e.Until.HasValue || e.Until.Value > maxDate;
                    // A From that is not before the first mark must itself be one of the dates, or
                    // the lookup throws.
                    int column = hasBefore ? 0 : dateDict[e.From];
                    // An open or later-ending span runs to the end of the grid. Otherwise, with
                    // dates 1.1, 1.3, 1.5 and a span from 1.3 until 1.5, Column is 1 and
                    // ColumnSpan is 2 - 1 = 1.
                    int columnSpan = hasAfter ? dates.Length : dateDict[e.Until.Value] - column;
                    return new HistoryTimeSpan(e.From, e.Until, rowIndex, column, columnSpan, hasBefore, hasAfter);
                }));
        }
    }
}
