/*
 * Holds the per-column share values of a capacity entry. Wert stores one nullable share; when it
 * is edited, it marks itself changed and refreshes its column. Kostenstellenwert also collects the
 * distribution values of the same column. It keeps RestAnteil current by listening to its own
 * Anteil and theirs. Distributions must be added and removed only through Add, AddRange, Remove
 * and Clear, so that the event subscriptions always match the list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    /// <summary>
    /// Share of the capacity in one column; null means no value.
    /// </summary>
    class Wert : ViewModel
    {
        private decimal? anteil;

        /// <summary>
        /// The field is written directly, so a starting value is neither marked changed nor pushed
        /// to the column.
        /// </summary>
        public Wert(Column column, decimal? anteil)
        {
            Column = column;
            this.anteil = anteil;
        }

        public Column Column { get; }

        public decimal? Anteil
        {
            get => anteil;
            set
            {
                // Nullable comparison: going from null to 0 counts as a change, but null to null
                // does not.
                if (anteil == value)
                    return;
                anteil = value;
                IsChanged = true;
                OnPropertyChanged(nameof(Anteil));
                OnPropertyChanged(nameof(HasValue));
                // The column may be null, in which case only this value's own notifications are
                // raised.
                Column?.Update();
            }
        }

        public bool HasValue => Anteil.HasValue;

        /// <summary>
        /// Only the Anteil setter sets this flag, and nothing here resets it.
        /// </summary>
        public bool IsChanged { get; private set; }

        /// <summary>
        /// A value without a column is read-only.
        /// </summary>
        public bool IsWritable => Column?.IsWritable ?? false;
    }

    /// <summary>
    /// Share of a cost centre in one column, together with the shares of its distributions in the
    /// same column.
    /// </summary>
    class Kostenstellenwert : Wert
    {
        /// <summary>
        /// Distribution values of the same column. Each one in the list is subscribed to
        /// OnVerteilungPropertyChanged.
        /// </summary>
        private readonly List<Wert> verteilungen = new List<Wert>();

        public Kostenstellenwert(Column column, decimal? anteil) : base(column, anteil)
        {
            // Listening to its own PropertyChanged lets RestAnteil follow Anteil without
            // overriding the inherited setter.
            PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Anteil))
                    OnPropertyChanged(nameof(RestAnteil));
            };
        }

        /// <summary>
        /// Share left after the distributions, e.g. 0.5 with distributions of 0.2 and 0.1 gives 0.2.
        /// </summary>
        public decimal? RestAnteil => Anteil.HasValue ? Anteil - verteilungen.Sum(v => v.Anteil ?? 0) : null;

        /// <summary>
        /// Subscribes to the value so that later changes to its Anteil update RestAnteil.
        /// </summary>
        public void Add(Wert wert)
        {
            verteilungen.Add(wert);
            wert.PropertyChanged += OnVerteilungPropertyChanged;
            OnPropertyChanged(nameof(RestAnteil));
        }

        /// <summary>
        /// Subscribes every value but raises RestAnteil only once, after the whole range has been
        /// added.
        /// </summary>
        public void AddRange(IEnumerable<Wert> werte)
        {
            foreach (var wert in werte)
            {
                verteilungen.Add(wert);
                wert.PropertyChanged += OnVerteilungPropertyChanged;
            }
            OnPropertyChanged(nameof(RestAnteil));
        }

        public bool Remove(Wert wert)
        {
            // Unsubscribes even when the value was not in the list. RestAnteil is raised and the
            // result is returned either way.
            wert.PropertyChanged -= OnVerteilungPropertyChanged;
            var removed = verteilungen.Remove(wert);
            OnPropertyChanged(nameof(RestAnteil));
            return removed;
        }

        public void Clear()
        {
            // Each handler is removed before the list is emptied, so distributions removed here no
            // longer update this value.
            foreach (var wert in verteilungen)
                wert.PropertyChanged -= OnVerteilungPropertyChanged;
            verteilungen.Clear();
            // Goes through the setter, so this value is marked changed and its column is updated,
            // unless the share was already null.
            Anteil = null;
            OnPropertyChanged(nameof(RestAnteil));
        }

        /// <summary>
        /// A HasValue change from a distribution also arrives here but is ignored, because Anteil
        /// is always raised together with it.
        /// </summary>
        private void OnVerteilungPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Anteil))
                OnPropertyChanged(nameof(RestAnteil));
        }
    }
}
