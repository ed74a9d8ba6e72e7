/*
 * Shared context of one person's capacity entry, which the distribution rows and value objects
 * refer to. The person, the selectable cost units and projects, and the restriction flag are fixed
 * at construction. The columns and cost-centre capacities are collections that are filled
 * afterwards. OnChanged recomputes IsChanged from all of them, and UpdateAllColumns asks every
 * column to refresh.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    /// <summary>
    /// Kontext der Kapazitätserfassung einer Person: die Spalten (Zeiträume) und die
    /// Kostenstellenkapazitäten mit ihren Verteilungen.
    /// </summary>
    class Kapazitätserfassung : ViewModel
    {
        /// <summary>
        /// Derived state that only OnChanged sets. Nothing in this class clears it directly.
        /// </summary>
        private bool isChanged;

        /// <summary>
        /// The constructor fills neither collection. Columns and capacities are added to the
        /// exposed ObservableCollections afterwards.
        /// </summary>
        public Kapazitätserfassung(KapazitätPersonInfo personInfo, IEnumerable<ControllingKostenträgerListDto> kostenträger, IEnumerable<ControllingProjektListDto> projekte, bool personalkapazitätenKStKTrProj)
        {
            PersonInfo = personInfo;
            Kostenträger = kostenträger;
            Projekte = projekte;
            PersonalkapazitätenKStKTrProj = personalkapazitätenKStKTrProj;
        }

        public KapazitätPersonInfo PersonInfo { get; }

        public IEnumerable<ControllingKostenträgerListDto> Kostenträger { get; }

        public IEnumerable<ControllingProjektListDto> Projekte { get; }

        /// <summary>
        /// Verteilungen dürfen nur auf Kostenträger und Projekte der eigenen Kostenstelle gehen.
        /// </summary>
        public bool PersonalkapazitätenKStKTrProj { get; }

        /// <summary>
        /// The columns (periods) shared by every capacity and distribution row.
        /// </summary>
        public ObservableCollection<Column> Columns { get; } = new ObservableCollection<Column>();

        public ObservableCollection<KostenstellenkapazitätViewModel> Kostenstellenkapazitäten { get; } = new ObservableCollection<KostenstellenkapazitätViewModel>();

        public bool IsChanged
        {
            get => isChanged;
            private set
            {
                if (isChanged == value)
                    return;
                isChanged = value;
                OnPropertyChanged(nameof(IsChanged));
            }
        }

        public void OnChanged()
        {
            // Checks every column, every cost-centre capacity and each item that a capacity
            // enumerates. The flag therefore turns false again only when none of them is marked
            // changed anymore.
            IsChanged = Columns.Any(c => c.IsChanged) || Kostenstellenkapazitäten.Any(k => k.IsChanged || k.Any(v => v.IsChanged));
        }

        /// <summary>
        /// Calls Update on each column in order. A single Wert also updates its own column whenever
        /// its share changes.
        /// </summary>
        public void UpdateAllColumns()
        {
            foreach (var column in Columns)
                column.Update();
        }
    }
}
