/*
 * Renders a weekly trigger as German text such as "montags um 08:00 Uhr". It checks the most
 * specific day pattern first and falls back to a listed enumeration. The time uses the current
 * culture's short pattern "t".
 */
using System;
using System.Linq;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal class WeeklyTrigger : Trigger
    {
        public WeeklyTrigger(IWeeklyTrigger trigger) : base(trigger)
        {
        }

        public Day DaysOfWeek => (Day)((IWeeklyTrigger)trigger).DaysOfWeek;

        public short WeekInterval => ((IWeeklyTrigger)trigger).WeeksInterval;

        public override string ToString()
        {
            string startBoundary = StartBoundary.ToString("t");
            string dayOfWeek;
            if (DaysOfWeek == Day.EveryDay)
            {
                dayOfWeek = "täglich";
            }
            else if ((short)DaysOfWeek != 0 && (((short)DaysOfWeek) & ((short)DaysOfWeek - 1)) == 0)
            {
                // Exactly one bit is set, because x & (x - 1) clears the lowest bit. For example,
                // Monday gives "Montag", which becomes "montags".
                dayOfWeek = DayToString(DaysOfWeek).ToLower() + "s";
            }
            else if (DaysOfWeek == (Day.Monday | Day.Tuesday | Day.Wednesday | Day.Thursday | Day.Friday))
            {
                // This check must come before TryGetInterval, since Monday to Friday is also a
                // contiguous run and would otherwise print as a range.
                dayOfWeek = "werktags";
            }
            else if (TryGetInterval(DaysOfWeek, out Day firstDay, out Day lastDay))
            {
                // For example, Tuesday to Thursday gives "Dienstag–Donnerstag".
                dayOfWeek = DayToString(firstDay) + "–" + DayToString(lastDay);
            }
            else
            {
                // A scattered set such as Monday, Wednesday and Friday becomes "Montag, Mittwoch
                // und Freitag". None is filtered out because HasFlag(None) is always true.
                dayOfWeek = Join(Enum.GetValues(typeof(Day)).OfType<Day>()
                    .Where(e => (short)e != 0 && DaysOfWeek.HasFlag(e)).Select(DayToString));
            }

            if (WeekInterval > 1)
            {
                // For example, an interval of 2 gives "alle 2 Wochen montags um 08:00 Uhr".
                return $"alle {WeekInterval} Wochen {dayOfWeek} um {startBoundary} Uhr";
            }
            else
            {
                return $"{dayOfWeek} um {startBoundary} Uhr";
            }
        }
    }
}
