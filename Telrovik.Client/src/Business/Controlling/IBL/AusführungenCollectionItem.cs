/*
 * Turns the property's array of AuftragsausführungDto into one row per available Anweisungsart,
 * ordered by Order. A row is ticked where a matching execution exists. Any change on any row
 * rebuilds Value as an array of only the checked rows. ClearValue, Revert and Reset rebuild the
 * rows from Value. The checked rows also print as a two-column table.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Business.Controlling.IBL
{
    class AusführungenCollectionItem : ControlItem, IPrintableAsTable
    {
        private readonly IList<AnweisungsartDto> anweisungsarten;

        private List<AuftragsausführungItemViewModel> auftragsausführungen;

        public AusführungenCollectionItem(object sourceObject, string property, ItemsSource itemsSource) :
            base(sourceObject, property, null, null)
        {
            var func = itemsSource.ListMember.Compile();
            // The items source is evaluated once and copied, so Anweisungsarten added to the
            // source later do not get rows.
            anweisungsarten = func().Cast<AnweisungsartDto>().ToArray();
            InitializeFromValue();
        }

        #region IControlItem Members

        public override void ClearValue()
        {
            // A null Value is read as no executions, so every row comes back unchecked with empty
            // text.
            Value = null;
            InitializeFromValue();
        }

        public override void Revert()
        {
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
            var ausführungen = (AuftragsausführungDto[]) Value;
            var temp = new List<AuftragsausführungItemViewModel>();

            foreach (var anweisungsart in anweisungsarten.OrderBy(a => a.Order))
            {
                var ausführung =
                    ausführungen?.FirstOrDefault(a => a.Ausführungsart.Id == anweisungsart.Id);
                AuftragsausführungItemViewModel item;
                // New rows carry Id 0. Setting Erläuterung to empty does not tick them.
                if (ausführung == null)
                    item = new AuftragsausführungItemViewModel
                    {
                        Id = 0, 
                        IsChecked = false, 
                        Ausführungsart = anweisungsart, 
                        Erläuterung = string.Empty
                    };
                else
                    item = new AuftragsausführungItemViewModel
                    {
                        Id = ausführung.Id, 
                        IsChecked = true, 
                        Ausführungsart = anweisungsart, 
                        Erläuterung = ausführung.Erläuterung
                    };

                temp.Add(item);
                // The handler is attached after the initializer has run, so setting the initial
                // values does not write back to Value.
                item.PropertyChanged += Auftragsausführung_PropertyChanged;
            }

            Auftragsausführungen = temp;
        }

        private void Auftragsausführung_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change rebuilds the whole array. For example, with three rows of which
            // two are checked, Value becomes a new two-element array.
            Value = Auftragsausführungen.Where(a => a.IsChecked).Select(a => new AuftragsausführungDto
            {
                Id = a.Id, 
                Ausführungsart = a.Ausführungsart,
                Erläuterung =  a.Erläuterung
            }).ToArray();
        }

        public List<AuftragsausführungItemViewModel> Auftragsausführungen
        {
            get
            {
                return auftragsausführungen;
            }

            set
            {
                if (Equals(auftragsausführungen, value))
                    return;

                auftragsausführungen = value;
                // Rows is also announced, so print output built from it picks up the new list.
                OnPropertyChanged("Rows");
                OnPropertyChanged(nameof(Auftragsausführungen));
            }
        }

        #region IPrintableAsTable Members

        public string TableTitle => null;

        public IList<TablePrintColumn> Columns => new[]
        {
            new TablePrintColumn("Ausführung"),
            new TablePrintColumn("Erläuterung")
        };

        public IEnumerable<IEnumerable<string>> Rows
        {
            get
            {
                var result = new List<List<string>>();

                // Rows is recomputed on every read from the current checked state.
                foreach (var item in Auftragsausführungen.Where(a => a.IsChecked))
                {
                    var values = new List<string>
                    {
                        item.Ausführungsart.Name,
                        item.Erläuterung
                    };
                    result.Add(values);
                }

                return result;
            }
        }

        #endregion
    }
}
