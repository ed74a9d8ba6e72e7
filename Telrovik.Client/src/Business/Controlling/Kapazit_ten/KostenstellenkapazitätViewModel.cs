using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    /// <summary>
    /// Stellt die Ansicht einer Kostenstellenkapazität dar.
    /// </summary>
    class KostenstellenkapazitätViewModel : KapazitätBase, ICollection<KapazitätsverteilungViewModel>, INotifyCollectionChanged
    {
        private KostenstelleListDto _Kostenstelle;
        private readonly IList<KapazitätsverteilungViewModel> children = new List<KapazitätsverteilungViewModel>();

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="KostenstellenkapazitätViewModel"/> Klasse.
        /// </summary>
        /// <param name="context">Der Kontext.</param>
        /// <param name="isNew">Gibt an, ob es sich um eine neue Kapazität handelt.</param>
        public KostenstellenkapazitätViewModel(Kapazitätserfassung context, bool isNew)
            : base(context)
        {
            this.Kostenträger = context.PersonalkapazitätenKStKTrProj
                ? context.Kostenträger.Where(ktr => ktr.KostenstelleId == this.Kostenstelle.Id).AsEnumerable()
                : context.Kostenträger;

            this.Projekte = context.PersonalkapazitätenKStKTrProj
                ? context.Projekte.Where(ktr => ktr.KostenstelleId == this.Kostenstelle.Id).AsEnumerable()
                : context.Projekte;

            this.CreateCommand = new RelayCommand(this.OnCreate, _ => this.IsAnyValueWritable);
            // A row can be deleted only if some period is writable. It also needs either a value
            // in a writable period or no value in any period. Values[i] is the cost center's value
            // for the same column index i.
            this.DeleteCommand = new RelayCommand(this.OnDelete, e => this.IsAnyValueWritable && e is KapazitätsverteilungViewModel kv && (kv.Values.Select((v, i) => new { v.HasValue, Values[i].IsWritable }).Any(v => v.HasValue && v.IsWritable) || kv.Values.All(v => !v.HasValue)));

            // A new row starts marked as changed so it is picked up even before the user edits a
            // value.
            this.IsChanged = isNew;
        }

        /// <summary>
        /// Ruft die Werte der Kostenstelle ab.
        /// </summary>
        public IList<Kostenstellenwert> Values { get; } = new ObservableCollection<Kostenstellenwert>();

        /// <summary>
        /// Ruft die zugeordnete Kostenstelle ab oder legt diese fest.
        /// </summary>
        public KostenstelleListDto Kostenstelle
        {
            get { return this._Kostenstelle; }
            set
            {
                if (object.Equals(this._Kostenstelle, value))
                    return;

                this._Kostenstelle = value;
                base.OnPropertyChanged(nameof(Kostenstelle));
            }
        }

        /// <summary>
        /// Ruft die verfügbaren Kostenträger für den Kontext ab.
        /// </summary>
        public IEnumerable<ControllingKostenträgerListDto> Kostenträger { get; }

        /// <summary>
        /// Ruft die verfügbaren Projekte für den Kontext ab.
        /// </summary>
        public IEnumerable<ControllingProjektListDto> Projekte { get; }

        /// <summary>
        /// Ruft den Befehl zum Anlegen einer neuen Kapazitätsverteilung ab.
        /// </summary>
        public ICommand CreateCommand { get; }

        /// <summary>
        /// Ruft den Befehl zum Entfernen einer Kapazitätsverteilung ab.
        /// </summary>
        public ICommand DeleteCommand { get; }

        #region ICollection<KapazitätsverteilungViewModel> Members

        #region Implementation of INotifyCollectionChanged

        /// <summary>
        /// Tritt auf, wenn die Auflistung dynamisch geändert wird.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        #region Commands

        private void OnCreate(object parameter)
        {
            // The new distribution starts without an assignment and gets one empty value per
            // column. This keeps the counts equal, which Add requires.
            KapazitätsverteilungViewModel kapazitätsverteilung = new KapazitätsverteilungViewModel(this.context, this, null, null, null);

            foreach (Column column in this.context.Columns)
                kapazitätsverteilung.Values.Add(new Wert(column, null));

            this.Add(kapazitätsverteilung);
        }

        #endregion

        /// <summary>
        /// Fügt eine Kapazitätsverteilung am Ende der Auflistung hinzu.
        /// </summary>
        /// <param name="item">Das Element.</param>
        /// <exception cref="System.ArgumentException">Die Anzahl der Werte der Kapazitätsverteilung stimmt nicht mit der Anzahl der Werte der Kostenstelle überein.</exception>
        public void Add(KapazitätsverteilungViewModel item)
        {
            // Each cost center value holds its distributions' values at the same column index. A
            // count mismatch would misalign or overrun that pairing, so nothing is changed before
            // the check.
            if (item.Values.Count != this.Values.Count)
                throw new ArgumentException("Die Anzahl der Werte der Kapazitätsverteilung stimmt nicht mit der Anzahl der Werte der Kostenstelle überein.", nameof(item));

            this.children.Add(item);

            // Pairs value i of the distribution with value i of the cost center, e.g. 12 columns
            // give 12 registrations.
            for (int i = 0; i < this.Values.Count; i++)
                this.Values[i].Add(item.Values[i]);

            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            this.OnPropertyChanged(nameof(Count));
        }

        /// <summary>
        /// Fügt eine Auflistung von Kapazitätsverteilungen am Ende der Auflistung hinzu.
        /// </summary>
        /// <param name="items">Die Elemente.</param>
        /// <exception cref="System.ArgumentException">Die Anzahl der Werte der Kapazitätsverteilung stimmt nicht mit der Anzahl der Werte der Kostenstelle überein.</exception>
        public void AddRange(IEnumerable<KapazitätsverteilungViewModel> items)
        {
            // All items are validated first, so a single mismatch adds none of them.
            if (items.Any(i => i.Values.Count != this.Values.Count))
                throw new ArgumentException("Die Anzahl der Werte der Kapazitätsverteilung stimmt nicht mit der Anzahl der Werte der Kostenstelle überein.", nameof(items));

            foreach (var item in items)
                this.children.Add(item);

            // Groups the new items' values per column so each cost center value gets one AddRange
            // call instead of one Add per item. The index keys are distinct, so ToDictionary
            // cannot meet a duplicate key.
            foreach (var group in Enumerable.Range(0, this.Values.Count).ToDictionary(i => this.Values[i], i => items.Select(it => it.Values[i])))
                group.Key.AddRange(group.Value);

            // One Reset is raised for the whole batch, since per-item Add events would carry no
            // index here.
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            this.OnPropertyChanged(nameof(Count));
        }

        private void OnDelete(object parameter)
        {
            KapazitätsverteilungViewModel kapazitätsverteilung = (KapazitätsverteilungViewModel)parameter;

            // Only columns where the row has a value and the period is writable are flagged as
            // having a deleted row. Read-only periods stay untouched.
            foreach (Column column in this.context.Columns.Where(c => kapazitätsverteilung.Values[c.Index].HasValue && this.Values[c.Index].IsWritable))
                column.IsAnyRowDeleted = true;

            // The row is removed entirely only if every period with a value is writable. Otherwise
            // it must keep its read-only values.
            if (kapazitätsverteilung.Values.Select((v, i) => new { v.HasValue, Values[i].IsWritable }).All(e => !e.HasValue || e.IsWritable))

            {
                this.Remove(kapazitätsverteilung);
                // Column totals are refreshed after removal because the removed values no longer
                // count.
                this.context.UpdateAllColumns();
            }
            else 
            {
                // Partial delete: writable periods are cleared to null and read-only periods keep
                // their shares, so the row stays in the collection.
                this.Values.Select((v, i) => new { v.IsWritable, Index = i}).Where(e => e.IsWritable).ToList().ForEach(e => kapazitätsverteilung.Values[e.Index].Anteil = null);
            }
        }

        public void DeleteWritableVerteilungen()
        {
            // ToList takes a snapshot because OnDelete may remove rows from children while
            // iterating. Each row is fully removed or only has its writable periods cleared.
            children.ToList().ForEach(e => OnDelete(e));
        }

        /// <summary>
        /// Leert die gesamte Auflistung von Kapazitätsverteilungen und setzt alle Werte auf null.
        /// </summary>
        public void Clear()
        {
            // Children and the per-column registrations are cleared together so they stay in step.
            // Unlike OnDelete, this ignores writability.
            this.children.Clear();

            foreach (var value in this.Values)
                value.Clear();

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            OnPropertyChanged(nameof(Count));
        }

        /// <summary>
        /// Bestimmt, ob eine Kapazitätsverteilung in der Auflistung vorhanden ist.
        /// </summary>
        /// <param name="item">Das Element.</param>
        /// <returns>Wahr, wenn das Element in der Auflistung vorhanden ist, falsch wenn andernfalls.</returns>
        public bool Contains(KapazitätsverteilungViewModel item)
        {
            return this.children.Contains(item);
        }

        /// <summary>
        /// Kopiert die gesamte Auflistung in ein vorhandenes eindimensionales Array, beginnend am angegebenen Arrayindex.
        /// </summary>
        /// <param name="array">Das eindimensionale Array, das das Ziel der aus der Sammlung kopierten Elemente ist. Für das Array muss eine von Null beginnende Indizierung verwendet werden.</param>
        /// <param name="arrayIndex">Der nullbasierten Index im Array, bei dem das Kopieren beginnt.</param>
        public void CopyTo(KapazitätsverteilungViewModel[] array, int arrayIndex)
        {
            this.children.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Entfernt eine Kapazitätsverteilung aus der Auflistung.
        /// </summary>
        /// <param name="item">Das Element.</param>
        /// <returns>True, wenn das Element erfolgreich aus der Auflistung entfernt wird, andernfalls false.</returns>
        public bool Remove(KapazitätsverteilungViewModel item)
        {
            // The index is taken before removal because the Remove notification must report the
            // item's former position. For an item not in the list it is -1.
            int index = this.children.IndexOf(item);

            bool removed = this.children.Remove(item);

            // Unregisters the row's values from every column even if the item was not in children,
            // and the notification is still raised.
            for (int i = 0; i < this.Values.Count; i++)
                this.Values[i].Remove(item.Values[i]);

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new[] { item }, index));
            OnPropertyChanged(nameof(Count));
            return removed;
        }

        /// <summary>
        /// Gibt den Enumerator für die Auflistung zurück.
        /// </summary>
        /// <returns>Ein IEnumerator KapazitätsverteilungViewModel -Objekt, das verwendet werden kann, um die Auflistung zu durchlaufen.</returns>
        public IEnumerator<KapazitätsverteilungViewModel> GetEnumerator()
        {
            return this.children.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.children.GetEnumerator();
        }

        /// <summary>
        /// Ruft die Anzahl der in der Auflistung vorhandenen Elemente ab.
        /// </summary>
        /// <returns>Die Anzahl der in der Auflistung vorhandenen Elemente.</returns>
        public int Count
        {
            get { return this.children.Count; }
        }

        /// <summary>
        /// Ruft einen Wert ab, der angibt, ob die Auflistung schreibgeschützt ist.
        /// </summary>
        /// <returns>True, wenn die Auflistung schreibgeschützt ist, andernfalls false.</returns>
        public bool IsReadOnly
        {
            get { return this.children.IsReadOnly; }
        }

        #endregion

        public bool IsAnyValueWritable
        {
            // Nothing is writable for a deleted person, whatever the period state is.
            get { return Values.Any(e => e.IsWritable) && !context.PersonInfo.IsDeleted; }
        }
    }
}
