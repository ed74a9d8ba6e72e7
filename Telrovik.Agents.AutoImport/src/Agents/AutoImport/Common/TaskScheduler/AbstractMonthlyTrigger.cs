/*
 * Base for monthly triggers that exposes the wrapped trigger's month selection as a flags value
 * and turns it into a German phrase for trigger descriptions. Subclasses supply MonthsOfYear, and
 * MonthString reads it and names the months through the current culture.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal abstract class AbstractMonthlyTrigger : Trigger
    {
        [Flags]
        public enum Months
        {
            None = 0,

            /// <summary>
            /// Bit n stands for month n+1, which lets subclasses cast the wrapped trigger's month
            /// mask directly.
            /// </summary>
            January = 1 << 0,
            February = 1 << 1,
            March = 1 << 2,
            April = 1 << 3,
            May = 1 << 4,
            June = 1 << 5,
            July = 1 << 6,
            August = 1 << 7,
            September = 1 << 8,
            October = 1 << 9,
            November = 1 << 10,
            December = 1 << 11,
            All = January | February | March | April | May | June | July | August | September | October | November | December,
        }

        public abstract Months MonthsOfYear { get; }

        protected AbstractMonthlyTrigger(ITrigger trigger) : base(trigger)
        {
        }

        protected string MonthString
        {
            get
            {
                if (MonthsOfYear == Months.All)
                {
                    return "in jedem Monat";
                }
                else if (MonthsOfYear != Months.None && (MonthsOfYear & MonthsOfYear - 1) == 0)
                {
                    return "im " + MonthToString(MonthsOfYear);
                }
                else
                {
                    // GetValues also yields Months.All, but it only passes HasFlag when every bit
                    // is set, and the first branch has already returned for that case.
                    return "im " + Join(Enum
                        .GetValues(typeof(Months))
                        .OfType<Months>()
                        .Where(e => e != Months.None && MonthsOfYear.HasFlag(e))
                        .Select(MonthToString), ", ", " und ");
                }
            }
        }

        private static string MonthToString(Months month)
        {
            var index = month switch
            {
                Months.January => 1,
                Months.February => 2,
                Months.March => 3,
                Months.April => 4,
                Months.May => 5,
                Months.June => 6,
                Months.July => 7,
                Months.August => 8,
                Months.September => 9,
                Months.October => 10,
                Months.November => 11,
                Months.December => 12,
                _ => 13,
            };
            // Names come from the current culture's calendar, so the month text follows the UI
            // culture rather than being fixed German.
            return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(index);
        }
    }
}
