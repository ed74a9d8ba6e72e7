/*
 * Represents one group of KapazitätDto records that share Person, Kostenstelle, Kostenträger,
 * Projekt and Kommentar, and exposes the group both as an IGrouping and as a read-only collection.
 * The constructor sorts the records by Beginn, counts them and takes their highest HoursPerWeek,
 * while Value sums them on demand. GroupKey holds the shared fields with change notification. Its
 * Equals and GetHashCode cover all five fields, so equal keys built from different records group
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    internal class KapazitätEntry : ViewModel, IGrouping<KapazitätEntry.GroupKey, KapazitätDto>, IReadOnlyCollection<KapazitätDto>
    {
        private readonly IEnumerable<KapazitätDto> elements;

        public KapazitätEntry(GroupKey key, IEnumerable<KapazitätDto> elements)
        {
            Key = key;
            // OrderBy is deferred, so enumeration and Value read the source sequence anew each
            // time. Count and MaxHoursPerWeek below are fixed when the entry is built.
            this.elements = elements.OrderBy(e => e.Beginn);
            Count = elements.Count();
            // DefaultIfEmpty makes an empty group give 0 instead of throwing from Max.
            MaxHoursPerWeek = elements.Select(e => e.HoursPerWeek).DefaultIfEmpty().Max();
        }

        /// <summary>
        /// Recomputed on each read; LineGraphGridBehavior sums it per group to size its star
        /// columns.
        /// </summary>
        public decimal Value => elements.Sum(e => e.Value);

        public GroupKey Key { get; }

        public int Count { get; }

        public decimal MaxHoursPerWeek { get; }

        public IEnumerator<KapazitätDto> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)elements).GetEnumerator();
        }

        public class GroupKey : ViewModel
        {
            public GroupKey(KapazitätDto dto)
            {
                Person = dto.Person;
                Kostenstelle = dto.Kostenstelle;
                Kostenträger = dto.Kostenträger;
                Projekt = dto.Projekt;
                // An empty comment is stored as null, so a record with "" and one with no comment
                // get equal keys and fall into the same group.
                Kommentar = !string.IsNullOrEmpty(dto.Kommentar) ? dto.Kommentar : null;
            }

            private PersonListDto person;

            public PersonListDto Person
            {
                get => person;
                set
                {
                    // Setting an unchanged value raises no PropertyChanged.
                    if (Equals(person, value))
                        return;

                    person = value;
                    OnPropertyChanged(nameof(Person));
                }
            }

            private KostenstelleListDto kostenstelle;

            public KostenstelleListDto Kostenstelle
            {
                get => kostenstelle;
                set
                {
                    if (Equals(kostenstelle, value))
                        return;

                    kostenstelle = value;
                    OnPropertyChanged(nameof(Kostenstelle));
                }
            }

            private KostenträgerListDto kostenträger;

            public KostenträgerListDto Kostenträger
            {
                get => kostenträger;
                set
                {
                    if (Equals(kostenträger, value))
                        return;

                    kostenträger = value;
                    OnPropertyChanged(nameof(Kostenträger));
                }
            }

            private ProjektListDto projekt;

            public ProjektListDto Projekt
            {
                get => projekt;
                set
                {
                    if (Equals(projekt, value))
                        return;

                    projekt = value;
                    OnPropertyChanged(nameof(Projekt));
                }
            }

            private string kommentar;

            public string Kommentar
            {
                get => kommentar;
                set
                {
                    if (string.Equals(kommentar, value))
                        return;

                    kommentar = value;
                    OnPropertyChanged(nameof(Kommentar));
                }
            }

            /// <summary>
            /// Two keys are equal only when all five members are equal by their default comparers;
            /// a null member matches only null.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is GroupKey key &&
                       EqualityComparer<PersonListDto>.Default.Equals(Person, key.Person) &&
                       EqualityComparer<KostenstelleListDto>.Default.Equals(Kostenstelle, key.Kostenstelle) &&
                       EqualityComparer<KostenträgerListDto>.Default.Equals(Kostenträger, key.Kostenträger) &&
                       EqualityComparer<ProjektListDto>.Default.Equals(Projekt, key.Projekt) &&
                       EqualityComparer<string>.Default.Equals(Kommentar, key.Kommentar);
            }

            /// <summary>
            /// Combines the same five members as Equals, with null hashing to 0. Because the
            /// members are settable, a key must not change while it sits in a hash-based
            /// collection.
            /// </summary>
            public override int GetHashCode()
            {
                var hashCode = -835109592;
                hashCode = hashCode * -1521134295 + EqualityComparer<PersonListDto>.Default.GetHashCode(Person);
                hashCode = hashCode * -1521134295 + EqualityComparer<KostenstelleListDto>.Default.GetHashCode(Kostenstelle);
                hashCode = hashCode * -1521134295 + EqualityComparer<KostenträgerListDto>.Default.GetHashCode(Kostenträger);
                hashCode = hashCode * -1521134295 + EqualityComparer<ProjektListDto>.Default.GetHashCode(Projekt);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Kommentar);
                return hashCode;
            }
        }
    }
}
