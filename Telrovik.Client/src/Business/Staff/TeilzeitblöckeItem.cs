using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation.Editor.ControlItems;
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Editor item for the part-time blocks of a person, shown as a timeline with one row per
    /// BasisType. Changes to the blocks are written back to the edited property at once.
    /// </summary>
    internal class TeilzeitblöckeItem : ControlItem
    {
        private IEnumerable<TeilzeitblockViewModel> teilzeitblockGridItems;
        private DateTime[] dates;

        public TeilzeitblöckeItem(object sourceObject, string property, DisplayAttribute displayAttribute,
            IEnumerable<PersonalkategorieDto> kategorien, IEnumerable<KostenstelleListDto> kostenstellen)
            : base(sourceObject, property, displayAttribute, null)
        {
            Kategorien = kategorien;
            Kostenstellen = kostenstellen;
            Person.Austritt ??= new Dictionary<BasisType, DateTime>();
            Collection = new ObservableCollection<TeilzeitblockWithKategorieDto>(
                (Value as IEnumerable<TeilzeitblockWithKategorieDto>) ?? Enumerable.Empty<TeilzeitblockWithKategorieDto>());
            Collection.CollectionChanged += (_, _) =>
            {
                Value = Collection.ToArray();
                ResetTimeline();
            };
            ResetTimeline();
        }

        public PersonDto Person => (PersonDto)SourceObject;

        /// <summary>
        /// The kinds of blocks shown, in the order of the rows.
        /// </summary>
        public IList<BasisType> BasisTypes { get; } = new List<BasisType> { BasisType.Ist, BasisType.Plan };

        public IEnumerable<PersonalkategorieDto> Kategorien { get; }

        public IEnumerable<KostenstelleListDto> Kostenstellen { get; }

        public ObservableCollection<TeilzeitblockWithKategorieDto> Collection { get; }

        /// <summary>
        /// The dates of the timeline columns: every start of a block and the day after every leaving
        /// date.
        /// </summary>
        public DateTime[] Dates
        {
            get => dates;
            private set
            {
                dates = value;
                OnPropertyChanged(nameof(Dates));
            }
        }

        public IEnumerable<TeilzeitblockViewModel> TeilzeitblockGridItems
        {
            get => teilzeitblockGridItems;
            private set
            {
                teilzeitblockGridItems = value;
                OnPropertyChanged(nameof(TeilzeitblockGridItems));
            }
        }

        public void SetAustritt(BasisType basisType, DateTime? austritt)
        {
            if (austritt.HasValue)
                Person.Austritt[basisType] = austritt.Value;
            else
                Person.Austritt.Remove(basisType);

            OnPropertyChanged(nameof(HasChanged));
            ResetTimeline();
        }

        public void ResetTimeline()
        {
            Dates = Collection.Select(t => t.Beginn)
                .Concat(Person.Austritt.Where(a => BasisTypes.Contains(a.Key)).Select(a => a.Value.AddDays(1)))
                .Distinct()
                .OrderBy(d => d)
                .ToArray();
            TeilzeitblockGridItems = TeilzeitblockViewModel.GetAll(Collection, Dates, this).ToArray();
        }
    }
}
