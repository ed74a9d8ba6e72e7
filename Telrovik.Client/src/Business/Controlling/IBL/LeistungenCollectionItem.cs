/*
 * Builds one editable row per service type from the items source and fills each row from the
 * matching record in Value, an array of order service records. Every edit to any row rebuilds that
 * array and writes it back into Value. The constructor, ClearValue, Revert and Reset all end in
 * InitializeFromValue, which replaces the whole row list. The Auftragsleistungen setter then
 * announces both the list and the printed Rows. The same rows feed a five-column print table with
 * right-aligned figures.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Print;
using Telrovik.BusinessObjects.Controlling.IBL;

namespace Telrovik.Client.Business.Controlling.IBL
{
    /// <summary>
    /// Shows one row per service type with batch, quantity and price, and writes every row back
    /// into Value whether or not the quantity is zero.
    /// </summary>
    class LeistungenCollectionItem : ControlItem, IPrintableAsTable
    {
        private readonly IList<LeistungsartDto> leistungsarten;

        private List<AuftragsleistungItemViewModel> auftragsleistungen;

        public LeistungenCollectionItem(object sourceObject, string property, ItemsSource itemsSource) :
            base(sourceObject, property, null, null)
        {
            // ListMember is compiled into a delegate and invoked a single time, and Cast throws
            // InvalidCastException for any item that is not a LeistungsartDto.
            var func = itemsSource.ListMember.Compile();
            // The service types are captured once at construction.
            leistungsarten = func().Cast<LeistungsartDto>().ToArray();
            InitializeFromValue();
        }

        #region IControlItem Members

        public override void ClearValue()
        {
            // Value is cleared before rebuilding, so every row comes back as a default row.
            Value = null;
            InitializeFromValue();
        }

        public override void Revert()
        {
            // The base class restores Value first, so the rows are rebuilt from the restored value
            // and not from the edited one.
            base.Revert();
            InitializeFromValue();
        }

        public override void Reset()
        {
            base.Reset();
            InitializeFromValue();
        }

        #endregion

        private void InitializeFromValue()
        {
            // A null Value leaves leistungen null, and the ?. below then finds no match for any
            // service type.
            var leistungen = (AuftragsleistungDto[]) Value;
            var temp = new List<AuftragsleistungItemViewModel>();

            // Rows follow the Order of their service type. A stored record whose type is not among
            // leistungsarten gets no row, so it is dropped the next time any row changes.
            foreach (var leistungsart in leistungsarten.OrderBy(l => l.Order))
            {
                // Records are matched by service type Id, and the first one wins if two share a
                // type.
                var leistung =
                    leistungen?.FirstOrDefault(a => a.Leistungsart.Id == leistungsart.Id);
                AuftragsleistungItemViewModel item;
                // A service type not yet recorded starts with batch 1, quantity 0 and the current
                // list price of its service type.
                if (leistung == null)
                    item = new AuftragsleistungItemViewModel
                    {
                        Id = 0,
                        Leistungsart = leistungsart,
                        Los = 1,
                        Menge = 0,
                        Preis = leistungsart.Preis
                    };
                else
                    item = new AuftragsleistungItemViewModel
                    {
                        Id = leistung.Id, 
                        Leistungsart = leistungsart,
                        Los = leistung.Los,
                        Menge = leistung.Menge,
                        Preis = leistung.Preis
                    };

                temp.Add(item);
                // The handler is attached after initialisation, so setting up the rows does not
                // trigger a write.
                item.PropertyChanged += Auftragsleistung_PropertyChanged;
            }

            Auftragsleistungen = temp;
        }

        /// <summary>
        /// Which property changed is ignored. The array is always rebuilt from all rows, so an
        /// untouched default row with Id 0 is written out too.
        /// </summary>
        private void Auftragsleistung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Id, Leistungsart, Los, Menge and Preis are written back.
            Value = Auftragsleistungen.Select(l => new AuftragsleistungDto
            {
                Id = l.Id,
                Leistungsart = l.Leistungsart,
                Los = l.Los,
                Menge = l.Menge,
                Preis = l.Preis
            }).ToArray();
        }

        public List<AuftragsleistungItemViewModel> Auftragsleistungen
        {
            get
            {
                return auftragsleistungen;
            }

            set
            {
                // List does not override Equals, so this compares references, and each new list
                // from InitializeFromValue passes.
                if (Equals(auftragsleistungen, value))
                    return;

                auftragsleistungen = value;
                OnPropertyChanged("Rows");
                OnPropertyChanged(nameof(Auftragsleistungen));
            }
        }

        #region IPrintableAsTable Members

        public string TableTitle => null;

        /// <summary>
        /// A new column array is created on each read.
        /// </summary>
        public IList<TablePrintColumn> Columns => new[]
        {
            new TablePrintColumn("Leistungsart"),
            new TablePrintColumn("Los") { TextAlignment = TextAlignment.Right },
            new TablePrintColumn("Menge") { TextAlignment = TextAlignment.Right },
            new TablePrintColumn("Preis") { TextAlignment = TextAlignment.Right },
            new TablePrintColumn("Gesamtpreis") { TextAlignment = TextAlignment.Right }
        };

        public IEnumerable<IEnumerable<string>> Rows
        {
            get
            {
                var result = new List<List<string>>();

                // Unlike the instruction table, every service type is printed, including rows with
                // quantity 0.
                foreach (var item in Auftragsleistungen)
                {
                    // Batch and quantity get the unit suffix, and both prices use two-decimal
                    // currency format in the current culture, e.g. 12.5 prints as 12,50 € under a
                    // German culture. Gesamtpreis is taken from the row view model.
                    var values = new List<string>
                    {
                        item.Leistungsart.Name,
                        $"{item.Los} Stück",
                        $"{item.Menge} Stück",
                        $"{item.Preis:C2}",
                        $"{item.Gesamtpreis:C2}"
                    };
                    result.Add(values);
                }

                return result;
            }
        }

        #endregion
    }
}
