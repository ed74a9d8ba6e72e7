/*
 * Describes a monthly day-of-week schedule in German by combining the selected weeks of the month,
 * the weekdays, the base class's month phrase and the start time. Weeks, days and months are each
 * read from the wrapped trigger's masks by casting to local flag types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal class MonthlyDOWTrigger : AbstractMonthlyTrigger
    {
        public enum Weeks
        {
            None = 0,

            First = 1 << 0,
            Second = 1 << 1,
            Third = 1 << 2,
            Fourth = 1 << 3,
            All = First | Second | Third | Fourth,
        }

        public MonthlyDOWTrigger(IMonthlyDOWTrigger trigger) : base(trigger)
        {
        }

        public Day DaysOfWeek
        {
            get
            {
                return (Day)((IMonthlyDOWTrigger)trigger).DaysOfWeek;
            }
        }

        public Weeks WeeksOfMonth
        {
            get
            {
                return (Weeks)((IMonthlyDOWTrigger)trigger).WeeksOfMonth;
            }
        }

        public override Months MonthsOfYear
        {
            get
            {
                return (Months)((IMonthlyDOWTrigger)trigger).MonthsOfYear;
            }
        }

        public override string ToString()
        {
            // Weeks.All must be handled here, because otherwise GetWeeks would meet the All member
            // itself and reach its throwing arm.
            var week = WeeksOfMonth == Weeks.All ? "an jedem" : "am " + Join(GetWeeks(WeeksOfMonth), ", ", " und ");
            // A mask of exactly Monday to Friday collapses to "Werktag". Any other mask, including
            // one that merely contains those five days, lists each set day via DayToString in enum
            // order.
            var day = DaysOfWeek != (Day.Monday | Day.Tuesday | Day.Wednesday | Day.Thursday | Day.Friday)
                ? Join(Enum
                    .GetValues(typeof(Day))
                    .OfType<Day>()
                    .Where(e => e != 0 && DaysOfWeek.HasFlag(e))
                    .Select(DayToString), ", ", " und ")
                : "Werktag";
            // For First|Third, Monday to Friday and all months, this gives "am " plus the joined
            // "ersten" and "dritten", then "Werktag in jedem Monat um … Uhr".
            return string.Format("{0} {1} {2} um {3:t} Uhr", week, day, MonthString, StartBoundary);
        }

        private static IEnumerable<string> GetWeeks(Weeks weeks)
        {
            foreach (Weeks week in Enum.GetValues(typeof(Weeks)))
            {
                if (week != Weeks.None && weeks.HasFlag(week))
                {
                    yield return week switch
                    {
                        Weeks.First => "ersten",
                        Weeks.Second => "zweiten",
                        Weeks.Third => "dritten",
                        Weeks.Fourth => "vierten",
                        _ => throw new ArgumentOutOfRangeException(),
                    };
                }
            }
        }
    }
}
