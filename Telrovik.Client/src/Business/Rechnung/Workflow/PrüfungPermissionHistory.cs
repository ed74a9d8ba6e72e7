/*
 * Loads the permission history of one Prüfung for an optional date range and exposes it as date
 * ticks, persons and time spans. The constructor starts Load without awaiting it, so all three
 * collections stay null until the service call returns, and each setter then notifies the view.
 * Load builds one sorted and clipped array of dates and passes it to both DateTick.GetAll and
 * HistoryTimeSpan.GetAll, so ticks and spans share the same column indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Rechnung.Workflow
{
    [CorrespondingView(typeof(PrüfungPermissionHistoryControl))]
    class PrüfungPermissionHistory : DocumentViewModel
    {
        private readonly DateTime? from;
        private readonly DateTime? until;
        private IEnumerable<DateTick> dateTicks;
        private IEnumerable<BusinessObjects.Staff.PersonListDto> persons;
        private IEnumerable<HistoryTimeSpan> timeSpans;

        public PrüfungPermissionHistory(PrüfungDto prüfung, DateTime? from, DateTime? until)
        {
            Title = prüfung.Name;
            Prüfung = prüfung;
            this.from = from;
            this.until = until;
            LoadAndReport();
        }

        private async void LoadAndReport()
        {
            // A failure of Load is reported in a dialog instead of vanishing in the task.
            await SafeExecutor.ExecuteAsync(Load);
        }

        /// <inheritdoc />
        public override string Title { get; }

        /// <inheritdoc />
        public override string Subtitle { get; } = "Berechtigte Personen";

        /// <summary>
        /// Die Prüfung.
        /// </summary>
        public PrüfungDto Prüfung { get; }

        /// <summary>
        /// Alle Datumsmarken.
        /// </summary>
        public IEnumerable<DateTick> DateTicks
        {
            get => dateTicks;
            private set
            {
                if (Equals(dateTicks, value))
                    return;

                dateTicks = value;
                OnPropertyChanged(nameof(DateTicks));
            }
        }

        /// <summary>
        /// Alle auftretenden Personen.
        /// </summary>
        public IEnumerable<BusinessObjects.Staff.PersonListDto> Persons
        {
            get => persons;
            private set
            {
                // Persons gets a new array on every Load, and arrays compare by reference, so each
                // load raises the notification.
                if (Equals(persons, value))
                    return;

                persons = value;
                OnPropertyChanged(nameof(Persons));
            }
        }

        /// <summary>
        /// Alle Zeitspannen.
        /// </summary>
        public IEnumerable<HistoryTimeSpan> TimeSpans
        {
            get => timeSpans;
            private set
            {
                if (Equals(timeSpans, value))
                    return;

                timeSpans = value;
                OnPropertyChanged(nameof(TimeSpans));
            }
        }

        /// <inheritdoc />
        public override async Task Load()
        {
            await base.Load();
            // The end is passed as the last second of the until day, e.g. 31.03 00:00 becomes
            // 31.03 23:59:59, so permissions on that whole day are included; a null until stays
            // null.
            IEnumerable<HistorizedPrüfungPermission> historization = ServiceClient.Service.Instance.Client.
                GetHistorizedPrüfungPermissions(Prüfung.Id, from, until?.AddDays(1).AddSeconds(-1));

            // Column axis: every start date and every non-null end date, each only once, in
            // ascending order; open-ended permissions add no end date.
            DateTime[] tempDates = historization.Select(e => e.From).Concat(
                    historization.Where(e => e.Until.HasValue).Select(e => e.Until.Value)
                )
                .Distinct()
                .OrderBy(d => d)
                .ToArray();

            // Zeitraum begrenzen
            if (from.HasValue && tempDates.Any(d => d <= from))
            {
                // All dates at or before from collapse into from itself as the first column; e.g.
                // from 01.03 with dates 15.02, 01.03, 10.03 gives 01.03, 10.03.
                tempDates = new[] { from.Value }.Concat(tempDates.Where(d => d > from)).ToArray();
            }

            if (until.HasValue && tempDates.Any(d => d >= until))
            {
                // Drops dates on days after until, comparing the date part only, then appends
                // until unless it is already present; with a null from, the lifted comparison
                // until > from is false, so nothing is appended.
                tempDates = tempDates.Where(d => d.Date <= until.Value.Date).ToArray();
                if (until > from && !tempDates.Contains(until.Value))
                {
                    tempDates = tempDates.Append(until.Value).ToArray();
                }
            }

            DateTicks = DateTick.GetAll(tempDates);

            // Sorted the same way as the row grouping in HistoryTimeSpan.GetAll, so the person at
            // index i belongs to the spans with Row i.
            Persons = (from e in historization
                      group e by e.Person into e
                      orderby e.Key
                      select e.Key).ToArray();

            TimeSpans = HistoryTimeSpan.GetAll(historization, tempDates);
        }
    }
}
