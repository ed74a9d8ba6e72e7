/*
 * Builds and exposes the person list for a department's capacity overview. UpdateList turns each
 * person's periods into an entry with summed totals and graph segments, then records which foreign
 * columns exist, the largest weekly hours and the in-scope foreign sum. It then raises change
 * notifications for the list, title and empty state. ProvideStringRow relies on the flags set by
 * the last UpdateList to decide which value columns a row has.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    internal class AbteilungPersonList : ViewModel, IPersonEntryStringRowProvider
    {
        private IEnumerable<AbteilungPersonEntry> people;
        private bool hasAnyForeignValueInScope;
        private bool hasAnyForeignValue;

        public string Title
        {
            get 
            { 
                // A null list (never loaded or cleared) gets the plain heading without a count; 0
                // and 1 get worded forms.
                if (this.People != null)
                {
                    var count = this.People.Count();

                    if (count == 0)
                        return $"Keine Mitarbeiter";
                    else if (count == 1)
                        return $"Ein Mitarbeiter";
                    else
                        return $"{count} Mitarbeiter";
                }
                else
                {
                    return $"Mitarbeiter";
                }
            }
        }

        /// <summary>
        /// The maximum weekly hours from all list entries.
        /// </summary>
        private decimal maxHoursPerWeek;
        public decimal MaxHoursPerWeek
        {
            get => maxHoursPerWeek;

            private set
            {
                if (decimal.Equals(maxHoursPerWeek, value)) return;
                maxHoursPerWeek = value; OnPropertyChanged("MaxHoursPerWeek");
            }
        }

        private decimal foreignValueInScope;
        public decimal ForeignValueInScope
        {
            get => foreignValueInScope;

            private set
            {
                if (decimal.Equals(foreignValueInScope, value)) return;
                foreignValueInScope = value; OnPropertyChanged("ForeignValueInScope");
            }
        }

        public IEnumerable<AbteilungPersonEntry> People
        {
            get
            {
                // The default view belongs to the collection instance, so a sort by Person is
                // added once for each new array and not again on later reads.
                var view = System.Windows.Data.CollectionViewSource.GetDefaultView(this.people);
                if (view != null && view.SortDescriptions.Count == 0)
                {
                    view.SortDescriptions.Add(new SortDescription(nameof(AbteilungPersonEntry.Person), ListSortDirection.Ascending));
                }

                return this.people;
            }
        }

        /// <summary>
        /// Only a loaded list with no entries counts as empty; a null list gives false because null
        /// compared with false is not true.
        /// </summary>
        public bool IsEmpty => this.People?.Any() == false;

        public void UpdateList(IEnumerable<PersonWithZeiträumeListDto> zeiträume)
        {
            // Each person's periods are summed into Total, ForeignSum and ForeignValueInScope
            // once, then reused for the entry and its graph segments; null input yields an empty
            // array so the code below never sees null.
            this.people = zeiträume?.Select(e => (Person: e, Total: e.Zeiträume.Sum(z => z.Value), ForeignSum: e.Zeiträume.Sum(z => z.ForeignValue), ForeignValueInScope: e.Zeiträume.Sum(z => z.ForeignValueInScope))).Select(e => new AbteilungPersonEntry
            {
                Person = e.Person,
                Total = e.Total,
                ForeignSum = e.ForeignSum,
                ForeignValueInScope = this.ForeignValueInScope = e.ForeignValueInScope,
                LineGraphZeiträume = e.Person.Zeiträume,
                GraphItems = GetGraphItems(e.Total, e.ForeignSum, e.ForeignValueInScope).ToArray(),
            }).ToArray() ?? new AbteilungPersonEntry[0];

            // These flags decide whether ProvideStringRow emits the in-scope and foreign columns,
            // so a column appears for all rows if any single person has a non-zero value.
            this.hasAnyForeignValueInScope = this.people.Any(e => e.ForeignValueInScope != decimal.Zero);
            this.hasAnyForeignValue = this.people.Any(e => e.ForeignSum != decimal.Zero);
            // Takes the largest HoursPerWeek over every period of every person, falling back to 0
            // when there are no people or no periods.
            this.MaxHoursPerWeek = this.people.Any() ? this.people.SelectMany(e => ((PersonWithZeiträumeListDto)e.Person).Zeiträume).Select(e => e.HoursPerWeek).DefaultIfEmpty().Max() : 0;
            this.ForeignValueInScope = this.people.Sum(e => e.ForeignValueInScope);
            this.OnChanged();
        }

        public void Clear()
        {
            // Resets to null rather than empty, so Title shows the plain heading and IsEmpty
            // reports false.
            this.people = null;
            this.OnChanged();
        }

        private void OnChanged()
        {
            this.OnPropertyChanged(nameof(this.People));
            this.OnPropertyChanged(nameof(this.Title));
            this.OnPropertyChanged(nameof(this.IsEmpty));
        }

        /// <summary>
        /// A zero total yields one full segment to avoid dividing by zero. Otherwise the own share
        /// comes first, then in-scope (Tag 1) and foreign (Tag 2) only when positive; total 40,
        /// foreignSum 5, in-scope 3 give segments 32, 3 and 5, each against 40.
        /// </summary>
        internal static IEnumerable<GraphItem> GetGraphItems(decimal total, decimal foreignSum, decimal foreignValueInScope)
        {
            if (total == decimal.Zero)
            {
                yield return new GraphItem { Percentage = 1 };
                yield break;
            }

            yield return new GraphItem(total - foreignSum - foreignValueInScope, total);

            if (foreignValueInScope > decimal.Zero)
            {
                yield return new GraphItem(foreignValueInScope, total) { Tag = 1 };
            }

            if (foreignSum > decimal.Zero)
            {
                yield return new GraphItem(foreignSum, total) { Tag = 2 };
            }
        }

        /// <summary>
        /// Columns are name and own sum, then the optional in-scope and foreign values, then the
        /// gross total only when at least one optional column exists. The entry must be an
        /// AbteilungPersonEntry or the cast throws.
        /// </summary>
        public IEnumerable<string> ProvideStringRow(PersonEntry entry, Func<decimal, string> convert)
        {
            var e = (AbteilungPersonEntry)entry;
            yield return e.Person.ToString();
            yield return convert(e.Sum);

            if (this.hasAnyForeignValueInScope)
            {
                yield return convert(e.ForeignValueInScope);
            }

            if (this.hasAnyForeignValue)
            {
                yield return convert(e.ForeignSum);
            }

            if (this.hasAnyForeignValueInScope || this.hasAnyForeignValue)
            {
                yield return convert(e.Total);
            }
        }
    }
}
