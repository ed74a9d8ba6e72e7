/*
 * Editable distribution row under a cost-centre capacity. It holds two targets, a comment and one
 * value per column. Each setter ignores an unchanged value, marks the row changed, raises its own
 * property and then calls the inherited OnChanged. The flag is therefore already set when
 * listeners react. Values starts empty and is filled by whoever creates the row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telrovik.BusinessObjects.Business;

namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    /// <summary>
    /// Stellt die Verteilung eines Teils einer Kostenstellenkapazität auf Kostenträger oder
    /// Projekte dar.
    /// </summary>
    class KapazitätsverteilungViewModel : KapazitätBase
    {
        private BusinessBaseObjectListDto object1;
        private BusinessBaseObjectListDto object2;
        private string kommentar;

        /// <summary>
        /// The initial targets and the comment go straight into the fields, so building a row never
        /// marks it changed.
        /// </summary>
        public KapazitätsverteilungViewModel(Kapazitätserfassung context, KostenstellenkapazitätViewModel parent, BusinessBaseObjectListDto object1, BusinessBaseObjectListDto object2, string kommentar)
            : base(context)
        {
            Parent = parent;
            this.object1 = object1;
            this.object2 = object2;
            this.kommentar = kommentar;
        }

        /// <summary>
        /// The cost-centre capacity this row distributes a share of. It is fixed at construction.
        /// </summary>
        public KostenstellenkapazitätViewModel Parent { get; }

        /// <summary>
        /// Ruft die Werte der Verteilung ab, einen je Spalte.
        /// </summary>
        public IList<Wert> Values { get; } = new ObservableCollection<Wert>();

        public BusinessBaseObjectListDto Object1
        {
            get => object1;
            set
            {
                // The static Equals treats two nulls as equal and copes with one null, so clearing
                // a target still counts as a change.
                if (Equals(object1, value))
                    return;
                object1 = value;
                IsChanged = true;
                OnPropertyChanged(nameof(Object1));
                OnChanged();
            }
        }

        public BusinessBaseObjectListDto Object2
        {
            get => object2;
            set
            {
                // Same comparison as for Object1. The two targets are independent, so changing one
                // leaves the other as it is.
                if (Equals(object2, value))
                    return;
                object2 = value;
                IsChanged = true;
                OnPropertyChanged(nameof(Object2));
                OnChanged();
            }
        }

        public string Kommentar
        {
            get => kommentar;
            set
            {
                // Strings are compared by value. Null and empty text differ, so replacing one with
                // the other marks the row changed.
                if (kommentar == value)
                    return;
                kommentar = value;
                IsChanged = true;
                OnPropertyChanged(nameof(Kommentar));
                OnChanged();
            }
        }
    }
}
