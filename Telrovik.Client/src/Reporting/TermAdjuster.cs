using System;

namespace Telrovik.Client.Reporting
{
    /// <summary>
    /// Keeps the start and end of a report term in order and within one year, moving the date
    /// that was not changed.
    /// </summary>
    internal static class TermAdjuster
    {
        /// <summary>
        /// The end for a changed start: not before the start and in the start's year, e.g. start
        /// 2024-03-01 and end 2025-02-01 give 2024-12-31.
        /// </summary>
        public static DateTime AdjustTermUntilEnsureSameYear(DateTime termFrom, DateTime termUntil)
        {
            if (termUntil < termFrom)
                return termFrom;
            return termUntil.Year != termFrom.Year ? new DateTime(termFrom.Year, 12, 31) : termUntil;
        }

        /// <summary>
        /// The start for a changed end: not after the end and in the end's year, e.g. start
        /// 2023-11-01 and end 2024-02-01 give 2024-01-01.
        /// </summary>
        public static DateTime AdjustTermFromEnsureSameYear(DateTime termFrom, DateTime termUntil)
        {
            if (termFrom > termUntil)
                return termUntil;
            return termFrom.Year != termUntil.Year ? new DateTime(termUntil.Year, 1, 1) : termFrom;
        }
    }
}
