/*
 * Wraps a COM ITrigger in a managed class hierarchy and supplies helpers for German schedule text.
 * Factory reads the trigger's Type, casts the COM object to the matching interface and builds a
 * subclass; any other type becomes OtherTrigger. Subclasses keep the shared trigger field and cast
 * it back to their own interface when reading type-specific properties. The static helpers turn
 * single Day flags into culture-dependent day names, detect runs of adjacent days, and join names
 * with a final " und ".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Telrovik.Agents.AutoImport.Common.TaskScheduler
{
    internal abstract class Trigger
    {
        /// <summary>
        /// One bit per weekday starting with Sunday at 1. EveryDay (0x7F) is all seven bits, and
        /// None is 0.
        /// </summary>
        [Flags]
        public enum Day : short
        {
            None = 0,
            Sunday = 1,
            Monday = 2,
            Tuesday = 4,
            Wednesday = 8,
            Thursday = 16,
            Friday = 32,
            Saturday = 64,
            EveryDay = 0x7F
        }

        /// <summary>
        /// The COM object passed at construction. Subclasses cast it to their own interface, which
        /// works because Factory created them from that interface.
        /// </summary>
        protected ITrigger trigger;

        protected Trigger(ITrigger trigger)
        {
            this.trigger = trigger;
        }

        /// <summary>
        /// Parsed from the COM string on every read with the current culture. A null string throws
        /// ArgumentNullException, and an empty or malformed one throws FormatException.
        /// </summary>
        public DateTime StartBoundary => DateTime.Parse(trigger.StartBoundary);

        public DateTime EndBoundary => DateTime.Parse(trigger.EndBoundary);

        public bool Enabled => trigger.Enabled;

        /// <summary>
        /// Each cast asks the COM object for the derived interface. If the object does not support
        /// it, the cast throws InvalidCastException.
        /// </summary>
        public static Trigger Factory(ITrigger trigger)
        {
            switch (trigger.Type)
            {
                case TaskTriggerType.Daily:
                    return new DailyTrigger((IDailyTrigger)trigger);
                case TaskTriggerType.Logon:
                    return new LogonTrigger((ILogonTrigger)trigger);
                case TaskTriggerType.Monthly:
                    return new MonthlyTrigger((IMonthlyTrigger)trigger);
                case TaskTriggerType.MonthlyDOW:
                    return new MonthlyDOWTrigger((IMonthlyDOWTrigger)trigger);
                case TaskTriggerType.Weekly:
                    return new WeeklyTrigger((IWeeklyTrigger)trigger);
                default:
                    return new OtherTrigger(trigger);
            }
        }

        /// <summary>
        /// Returns true only when the set days form one unbroken run of bits, and gives the first
        /// and last day of that run. For Monday, Tuesday and Wednesday (14), one shift gives 7, and
        /// 8 &amp; 7 is 0, so the result is Monday to Wednesday. For Monday and Wednesday (10), one
        /// shift gives 5, and 6 &amp; 5 is 4, so the result is false.
        /// </summary>
        protected static bool TryGetInterval(Trigger.Day days, out Trigger.Day firstDay, out Trigger.Day lastDay)
        {
            firstDay = Day.None;
            lastDay = Day.None;

            // Returning here is required: with no bits set, the shift loop below would never end.
            if (days == Day.None)
            {
                return false;
            }

            short value = (short)days;
            int numShifts = 0;
            // Drops trailing zero bits, so the lowest set day ends up in bit 0.
            while ((value & 0x1) == 0)
            {
                value >>= 1;
                numShifts++;
            }

            // value is odd (last digit is one) and just made up of ones, eg. 1, 3, 7, 15, 31, 63, ...
            if (((value + 1) & value) == 0)
            {
                // Enum.GetValues lists None first. HasFlag(None) is always true, but it leaves
                // firstDay at None, so the first real set day still becomes firstDay. EveryDay
                // comes last and matches only when all seven bits are set.
                foreach (Day day in Enum.GetValues(typeof(Day)))
                {
                    if (days.HasFlag(day))
                    {
                        if (firstDay == Day.None)
                        {
                            firstDay = day;
                        }
                        lastDay = day;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts only a single day flag. None, EveryDay or any combination throws
        /// ArgumentOutOfRangeException. The name comes from the current culture's
        /// DateTimeFormatInfo, so it is German only under a German culture.
        /// </summary>
        protected static string DayToString(Day day)
        {
            DayOfWeek dayOfWeek;
            switch (day)
            {
                case Day.Sunday:
                    dayOfWeek = DayOfWeek.Sunday;
                    break;
                case Day.Monday:
                    dayOfWeek = DayOfWeek.Monday;
                    break;
                case Day.Tuesday:
                    dayOfWeek = DayOfWeek.Tuesday;
                    break;
                case Day.Wednesday:
                    dayOfWeek = DayOfWeek.Wednesday;
                    break;
                case Day.Thursday:
                    dayOfWeek = DayOfWeek.Thursday;
                    break;
                case Day.Friday:
                    dayOfWeek = DayOfWeek.Friday;
                    break;
                case Day.Saturday:
                    dayOfWeek = DayOfWeek.Saturday;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return DateTimeFormatInfo.CurrentInfo.GetDayName(dayOfWeek);
        }

        /// <summary>
        /// Example: Montag, Mittwoch, Freitag gives "Montag, Mittwoch und Freitag". A single item
        /// is returned as it is, and an empty sequence gives an empty string. The sequence is
        /// enumerated up to three times, so a deferred query runs again each time.
        /// </summary>
        protected static string Join(IEnumerable<string> strings, string separator = ", ", string lastSeparator = " und ")
        {
            int numStrings = strings.Count();
            switch (numStrings)
            {
                case 0:
                    return string.Empty;
                case 1:
                    return strings.First();
                default:
                    return string.Join(separator, strings.Take(numStrings - 1)) + lastSeparator + strings.Last();
            }
        }
    }
}
