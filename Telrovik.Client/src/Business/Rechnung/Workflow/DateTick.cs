using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    /// <summary>
    /// Datumsmarke einer Zeitleiste; die Spalte ist die Position des Datums in der Zeitleiste.
    /// </summary>
    class DateTick
    {
        public DateTick(DateTime date, int column)
        {
            Date = date;
            Column = column;
        }

        /// <summary>
        /// Das Datum der Marke.
        /// </summary>
        public DateTime Date { get; }

        /// <summary>
        /// Nummer der Spalte.
        /// </summary>
        public int Column { get; }

        public override string ToString() => $"{Date:d}";

        /// <summary>
        /// Ermittelt die Marken für die angegebenen Datumsangaben, in der gegebenen Reihenfolge.
        /// </summary>
        public static IEnumerable<DateTick> GetAll(DateTime[] dates)
        {
            return dates.Select((date, column) => new DateTick(date, column)).ToArray();
        }
    }
}
