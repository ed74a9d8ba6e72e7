/*
 * Defines the base classes of overview columns that show one basis. The year is kept as an offset
 * from the system year, so the same definition follows the system year. Both classes fill header
 * placeholders and build the link to the bookings behind a column. The month variant adds an
 * optional month range to the header, the link, and the comparison of column criteria.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Utils;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Column on a basis type whose year is SystemYearOffset years from the system year.
    /// </summary>
    internal abstract class BasisColumnDefinition : ColumnDefinition
    {
        /// <summary>
        /// Placeholders in the user's header text are matched regardless of case.
        /// </summary>
        private const string basisPlaceholder = "<Basis>";
        private const string typePlaceholder = "<Typ>";

        private BasisDto.BasisType basisType;

        protected BasisColumnDefinition()
        {
        }

        protected BasisColumnDefinition(ColumnDefinitionSettingsBaseItem settingsItem) : base(settingsItem)
        {
        }

        public BasisDto.BasisType BasisType
        {
            get => basisType;
            set
            {
                if (basisType == value)
                    return;
                basisType = value;
                OnPropertyChanged(nameof(BasisType));
            }
        }

        /// <summary>
        /// The offset is applied each time, so offset -1 always means the year before the current
        /// system year.
        /// </summary>
        public override BasisDto GetBasis(int systemYear) => new BasisDto(BasisType, systemYear + SystemYearOffset);

        public override string GetFormattedHeader(int systemYear, IDictionary<string, object> additionalData)
        {
            var basis = GetBasis(systemYear);
            // A null header becomes empty, and Trim removes spaces left at the ends after
            // placeholder replacement.
            return (Header ?? string.Empty)
                .ReplaceIgnoreCase(basisPlaceholder, basis.ToString())
                .ReplaceIgnoreCase(typePlaceholder, basis.Type.ToString())
                .ReplaceIgnoreCase(yearPlaceholder, basis.Year.ToString())
                .Trim();
        }

        /// <summary>
        /// Link to the bookings behind the column, e.g. telrovik:Buchungen?type=Plan&amp;year=2024.
        /// </summary>
        protected virtual Uri GetUri(string path, int systemYear)
        {
            return new Uri($"telrovik:{path}?{UriParameterNames.Type}={BasisType}&{UriParameterNames.Year}={systemYear + SystemYearOffset}");
        }
    }

    /// <summary>
    /// Basis column that may be limited to a range of months; no MonthPeriod means the whole year.
    /// </summary>
    internal abstract class ColumnDefinitionWithMonth : BasisColumnDefinition
    {
        private const string monthsPlaceholder = "<Monate>";
        private const string monthFromPlaceholder = "<Monat-von>";
        private const string monthUntilPlaceholder = "<Monat-bis>";

        private MonthPeriod monthPeriod;

        protected ColumnDefinitionWithMonth()
        {
        }

        protected ColumnDefinitionWithMonth(ColumnDefinitionSettingsBaseItem settingsItem, MonthPeriod monthPeriod) : base(settingsItem)
        {
            MonthPeriod = monthPeriod;
        }

        public MonthPeriod MonthPeriod
        {
            get => monthPeriod;
            set
            {
                if (Equals(monthPeriod, value))
                    return;
                monthPeriod = value;
                OnPropertyChanged(nameof(MonthPeriod));
            }
        }

        public override string GetFormattedHeader(int systemYear, IDictionary<string, object> additionalData)
        {
            // Month names are abbreviated in the current UI culture.
            var monthNames = CultureInfo.CurrentCulture.DateTimeFormat;
            var from = MonthPeriod == null ? string.Empty : monthNames.GetAbbreviatedMonthName(MonthPeriod.From);
            var until = MonthPeriod == null ? string.Empty : monthNames.GetAbbreviatedMonthName(MonthPeriod.Until);
            // A single month shows one name. A range joins two names with a dash. Without a period
            // all month placeholders become empty.
            var months = MonthPeriod == null ? string.Empty : MonthPeriod.From == MonthPeriod.Until ? from : $"{from}–{until}";

            return base.GetFormattedHeader(systemYear, additionalData)
                .ReplaceIgnoreCase(monthsPlaceholder, months)
                .ReplaceIgnoreCase(monthFromPlaceholder, from)
                .ReplaceIgnoreCase(monthUntilPlaceholder, until)
                .Trim();
        }

        protected override Uri GetUri(string path, int systemYear)
        {
            var uri = base.GetUri(path, systemYear).AbsoluteUri;
            // The month parameters are appended only for a limited period, so whole-year links
            // stay the same as the base link.
            return MonthPeriod == null
                ? new Uri(uri)
                : new Uri($"{uri}&{UriParameterNames.FromMonth}={MonthPeriod.From}&{UriParameterNames.UntilMonth}={MonthPeriod.Until}");
        }

        /// <summary>
        /// True when both columns show the same figures, whatever their ids and headers.
        /// </summary>
        public virtual bool IsCriteriaEqual(ColumnDefinitionWithMonth obj)
        {
            // Two columns without a month period count as equal in that respect. Ids and headers
            // are ignored.
            return obj != null && obj.GetType() == GetType() && BasisType == obj.BasisType && SystemYearOffset == obj.SystemYearOffset && Equals(MonthPeriod, obj.MonthPeriod);
        }
    }
}
