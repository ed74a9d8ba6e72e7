/*
 * Describes a monthly day-of-month schedule in German: the chosen calendar days, an optional
 * last-day flag, the base class's month phrase and the start time. DaysOfMonth, MonthsOfYear and
 * RunOnLastDayOfMonth each read the wrapped trigger directly. GetDaysFromFlags turns the day mask
 * into ascending day numbers for the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal class MonthlyTrigger : AbstractMonthlyTrigger
    {
        [Flags]
        public enum MonthDays
        {
            None = 0,

            /// <summary>
            /// Bit n stands for day n+1, and Day31 uses bit 30, so AllDays still fits in a positive
            /// int.
            /// </summary>
            Day1 = 1 << 0,
            Day2 = 1 << 1,
            Day3 = 1 << 2,
            Day4 = 1 << 3,
            Day5 = 1 << 4,
            Day6 = 1 << 5,
            Day7 = 1 << 6,
            Day8 = 1 << 7,
            Day9 = 1 << 8,
            Day10 = 1 << 9,
            Day11 = 1 << 10,
            Day12 = 1 << 11,
            Day13 = 1 << 12,
            Day14 = 1 << 13,
            Day15 = 1 << 14,
            Day16 = 1 << 15,
            Day17 = 1 << 16,
            Day18 = 1 << 17,
            Day19 = 1 << 18,
            Day20 = 1 << 19,
            Day21 = 1 << 20,
            Day22 = 1 << 21,
            Day23 = 1 << 22,
            Day24 = 1 << 23,
            Day25 = 1 << 24,
            Day26 = 1 << 25,
            Day27 = 1 << 26,
            Day28 = 1 << 27,
            Day29 = 1 << 28,
            Day30 = 1 << 29,
            Day31 = 1 << 30,
            AllDays = Day1 | Day2 | Day3 | Day4 | Day5 | Day6 | Day7 |
                    Day8 | Day9 | Day10 | Day11 | Day12 | Day13 | Day14 | Day15 | Day16 |
                    Day17 | Day18 | Day19 | Day20 | Day21 | Day22 | Day23 | Day24 | Day25 |
                    Day26 | Day27 | Day28 | Day29 | Day30 | Day31
        }

        public MonthlyTrigger(IMonthlyTrigger trigger) : base(trigger)
        {
        }

        public MonthDays DaysOfMonth
        {
            get
            {
                return (MonthDays)((IMonthlyTrigger)trigger).DaysOfMonth;
            }
        }

        public override Months MonthsOfYear
        {
            get
            {
                return (Months)((IMonthlyTrigger)trigger).MonthsOfYear;
            }
        }

        public bool RunOnLastDayOfMonth
        {
            get
            {
                return ((IMonthlyTrigger)trigger).RunOnLastDayOfMonth;
            }
        }

        public override string ToString()
        {
            string days;
            // Every day of every month reads as plain "täglich", and the last-day flag is then not
            // mentioned.
            if (MonthsOfYear == Months.All && DaysOfMonth == MonthDays.AllDays)
                days = "täglich";
            else
            {
                // The single-bit test guarantees exactly one day, so Single cannot throw. For Day5
                // (16), 16 & 15 is 0 and the text is "am 5.".
                var day = DaysOfMonth == MonthDays.AllDays
                    ? "jeden Tag"
                    : DaysOfMonth != MonthDays.None && (DaysOfMonth & DaysOfMonth - 1) == 0
                    ? "am " + GetDaysFromFlags(DaysOfMonth).Single() + "."
                    : "am " + Join(GetDaysFromFlags(DaysOfMonth).Select(e => e + "."), ", ", RunOnLastDayOfMonth ? ", " : " und ");
                // With the last-day flag set, both list separators are ", " so the appended " und
                // am letzten Tag" supplies the only "und". Days 1 and 15 thus give "am 1., 15. und
                // am letzten Tag".
                if (RunOnLastDayOfMonth)
                {
                    if (string.IsNullOrEmpty(day))
                        day = "am letzten Tag";
                    else
                        day = day + " und am letzten Tag";
                }
                days = day + " " + MonthString;
            }
            return string.Format("{0} um {1:t} Uhr", days, StartBoundary);
        }

        private static IEnumerable<int> GetDaysFromFlags(MonthDays days)
        {
            // Bit i maps to day i+1 across bits 0 to 30, so days come out in ascending order
            // regardless of how the mask was built.
            for (int i = 0; i < 31; i++)
            {
                if ((days & (MonthDays)(1 << i)) != 0)
                {
                    yield return i + 1;
                }
            }
        }
    }
}
