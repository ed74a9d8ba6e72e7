/*
 * Edits a RechnungDto's Skonto tiers and its Zahlungsfrist as one list of item view models, and
 * prints them. Update builds that list from Value and the DTO: one SkontogrenzeItemViewModel per
 * Skonto tier, sorted by Tage, then one ZahlungsfristItemViewModel that stays last. Edits to the
 * list or its items go back into Value or rechnungDto.Zahlungsfrist. Changes on the DTO either
 * patch the list or rebuild it. The isUpdatingSkontogrenzen flag stops the item's own writes from
 * triggering a rebuild.
 */
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Print;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Telrovik.Client.Business.Rechnung
{
    internal class SkontogrenzeItemViewModel : ZahlungsbedingungBaseItemViewModel
    {
        /// <summary>
        /// Copies Id and percentage from the DTO, and passes its Tage to the base.
        /// </summary>
        public SkontogrenzeItemViewModel(DateTime rechnungCreatedAt, SkontogrenzeDto skontogrenze) : base(rechnungCreatedAt, skontogrenze.Tage)
        {
            Id = skontogrenze.Id;
            SkontoProzent = skontogrenze.SkontoProzent;
        }

        /// <summary>
        /// Used for a newly added tier, so Id stays 0, SkontoProzent stays 0 and no Tage is passed.
        /// </summary>
        public SkontogrenzeItemViewModel(DateTime rechnungCreatedAt) : base(rechnungCreatedAt, null)
        {
        }

        public int Id { get; }

        private decimal skontoProzent;
        public decimal SkontoProzent
        {
            get
            {
                return skontoProzent;
            }
            set
            {
                if (skontoProzent == value)
                {
                    return;
                }
                skontoProzent = value;
                OnPropertyChanged(nameof(SkontoProzent));
            }
        }

        public override string ToString()
        {
            // P1 formats the fraction as a percentage with one decimal, so Tage 10 and
            // SkontoProzent 0.02 give "10 Tage" followed by two percent, in the current culture's
            // format.
            return $"{Tage} Tage {SkontoProzent:P1}";
        }
    }

    [ControlItemPrinter(typeof(ZahlungsbedingungenPrinter))]
    internal class ZahlungsbedingungenControlItem : ControlItem, IHandlesMultipleProperties, IPrintableAsTable
    {
        /// <summary>
        /// The source object, cast once in the constructor; any other type throws
        /// InvalidCastException there.
        /// </summary>
        private readonly RechnungDto rechnungDto;
        /// <summary>
        /// Zahlungsfrist as it was at the last InitializeFromValue, restored by Revert.
        /// </summary>
        private byte? originalZahlungsfrist;

        /// <summary>
        /// The two RechnungDto properties this one item edits together.
        /// </summary>
        public IEnumerable<PropertyInfo> HandledProperties { get; } = new PropertyInfo[]
        {
            typeof(RechnungDto).GetProperty(nameof(RechnungDto.Skontogrenzen)),
            typeof(RechnungDto).GetProperty(nameof(RechnungDto.Zahlungsfrist)),
        };

        public ZahlungsbedingungenControlItem(object sourceObject, string property, DisplayAttribute displayAttribute) : base(sourceObject, property, displayAttribute)
        {
            rechnungDto = (RechnungDto)sourceObject;

            // Builds the list before the commands exist. rechnungDto.CreatedAt must have a value
            // here, because Update reads CreatedAt.Value.
            InitializeFromValue();

            AddCommand = new UICommand("Skontogrenze hinzufügen", "AddIcon", null, _ => OnAddSkontogrenze());
            RemoveCommand = new UICommand("Skontogrenze löschen", "DeleteIcon", new KeyGesture(Key.Delete), _ => OnRemoveSkontogrenze(), _ => CanRemoveSkontogrenze);
        }

        protected override void OnSourceObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The Zahlungsart and Zahlungsfrist branches return without calling the base handler;
            // only other property names reach it.
            if (e.PropertyName == nameof(RechnungDto.Zahlungsart))
            {
                OnPropertyChanged(nameof(ZahlungsbedingungenVisibility));
                return;
            }

            if (e.PropertyName == nameof(RechnungDto.Zahlungsfrist))
            {
                // Patches the existing item rather than rebuilding, so the current list and
                // selection survive.
                ZahlungsfristItemViewModel zahlungsfristItemViewModel = Zahlungsbedingungen.OfType<ZahlungsfristItemViewModel>().FirstOrDefault();
                if (zahlungsfristItemViewModel != null)
                {
                    zahlungsfristItemViewModel.Tage = rechnungDto.Zahlungsfrist;
                }
                return;
            }

            // Skipped while UpdateSkontogrenzen writes Value itself; a rebuild then would replace
            // the items the user is editing.
            if (e.PropertyName == nameof(RechnungDto.Skontogrenzen) && !isUpdatingSkontogrenzen)
            {
                Update();
            }

            base.OnSourceObjectPropertyChanged(sender, e);
        }

        public Visibility ZahlungsbedingungenVisibility
        {
            get
            {
                // Shown only for Reimbursement; every other payment method collapses it.
                if (rechnungDto.Zahlungsart != PaymentMethod.Reimbursement)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public override void Revert()
        {
            // The base restores Value first; Zahlungsfrist is restored by hand, then the list is
            // rebuilt and the snapshot taken again.
            base.Revert();
            rechnungDto.Zahlungsfrist = originalZahlungsfrist;
            InitializeFromValue();
        }

        public override void Reset()
        {
            base.Reset();
            InitializeFromValue();
        }

        /// <summary>
        /// Always creates a new collection, so Columns, Rows and bindings see a fresh object. Value
        /// must be a sequence of SkontogrenzeDto; for example, tiers with Tage 14 and 7 plus
        /// Zahlungsfrist 30 become [7, 14, Frist 30].
        /// </summary>
        private void Update()
        {
            var rechnungCreatedAt = rechnungDto.CreatedAt.Value;
            IEnumerable<SkontogrenzeDto> skontogrenzen = (IEnumerable<SkontogrenzeDto>)Value;
            var items = new ObservableCollection<ZahlungsbedingungBaseItemViewModel>();
            foreach (var s in skontogrenzen.OrderBy(s => s.Tage))
            {
                var item = new SkontogrenzeItemViewModel(rechnungCreatedAt, s);
                item.PropertyChanged += OnItemPropertyChanged;
                items.Add(item);
            }
            var zahlungsfristItem = new ZahlungsfristItemViewModel(rechnungCreatedAt, rechnungDto.Zahlungsfrist);
            zahlungsfristItem.PropertyChanged += OnItemPropertyChanged;
            items.Add(zahlungsfristItem);

            // Attached after filling, so the adds above don't write Value back.
            items.CollectionChanged += Zahlungsbedingungen_CollectionChanged;
            Zahlungsbedingungen = items;
        }

        private void InitializeFromValue()
        {
            Update();
            originalZahlungsfrist = rechnungDto.Zahlungsfrist;
        }

        private ObservableCollection<ZahlungsbedingungBaseItemViewModel> zahlungsbedingungen;
        public ObservableCollection<ZahlungsbedingungBaseItemViewModel> Zahlungsbedingungen
        {
            get
            {
                return zahlungsbedingungen;
            }
            private set
            {
                if (zahlungsbedingungen == value)
                {
                    return;
                }
                zahlungsbedingungen = value;
                // Columns and Rows are computed from this list, so they are raised with it.
                OnPropertyChanged(nameof(Columns));
                OnPropertyChanged(nameof(Rows));
                OnPropertyChanged(nameof(Zahlungsbedingungen));
            }
        }

        private ZahlungsbedingungBaseItemViewModel selectedZahlungsbedingung;
        public ZahlungsbedingungBaseItemViewModel SelectedZahlungsbedingung
        {
            get
            {
                return selectedZahlungsbedingung;
            }
            set
            {
                if (selectedZahlungsbedingung == value)
                {
                    return;
                }
                selectedZahlungsbedingung = value;
                // Lets the Remove command re-query whether it can run.
                OnPropertyChanged(nameof(CanRemoveSkontogrenze));
                OnPropertyChanged(nameof(SelectedZahlungsbedingung));
            }
        }

        public ICommand AddCommand { get; }

        private void OnAddSkontogrenze()
        {
            var skontogrenze = new SkontogrenzeItemViewModel(rechnungDto.CreatedAt.Value);
            skontogrenze.PropertyChanged += OnItemPropertyChanged;
            // The new tier has no Tage yet. The insert raises CollectionChanged, which writes it
            // into Value at once.
            Zahlungsbedingungen.Insert(Zahlungsbedingungen.Count - 1, skontogrenze); // davor einfügen (ZahlungsfristItemViewModel ist immer am Ende)
            SelectedZahlungsbedingung = skontogrenze;
        }

        public ICommand RemoveCommand { get; }

        private void OnRemoveSkontogrenze()
        {
            // Unhooks before removing. The removal raises CollectionChanged, which rewrites Value
            // without this tier.
            SelectedZahlungsbedingung.PropertyChanged -= OnItemPropertyChanged;
            Zahlungsbedingungen.Remove(SelectedZahlungsbedingung);
        }

        /// <summary>
        /// The Zahlungsfrist item can never be removed through the command.
        /// </summary>
        private bool CanRemoveSkontogrenze => SelectedZahlungsbedingung is SkontogrenzeItemViewModel;

        public string TableTitle => null;

        public IList<TablePrintColumn> Columns
        {
            get
            {
                // With no item holding Tage the table has no columns at all; otherwise it has one
                // untitled column.
                if (!Zahlungsbedingungen.Any(z => z.Tage.HasValue))
                {
                    return new TablePrintColumn[0];
                }

                return new[]
                {
                    new TablePrintColumn(""),
                };
            }
        }

        public IEnumerable<IEnumerable<string>> Rows
        {
            get
            {
                List<List<string>> result = new List<List<string>>();
                // Items without Tage are left out. For tiers 7 and 14 and Frist 30 this gives
                // three one-cell rows, in list order.
                foreach (ZahlungsbedingungBaseItemViewModel z in Zahlungsbedingungen.Where(z => z.Tage.HasValue))
                {
                    List<string> list = new List<string>();
                    list.Add(z is SkontogrenzeItemViewModel skontogrenze ? skontogrenze.ToString() : ((ZahlungsfristItemViewModel)z).ToString());
                    result.Add(list);
                }
                return result;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any Tage or percentage edit on a tier rewrites the whole tier array in Value.
            if (sender is SkontogrenzeItemViewModel && (e.PropertyName == nameof(SkontogrenzeItemViewModel.Tage) || e.PropertyName == nameof(SkontogrenzeItemViewModel.SkontoProzent)))
            {
                UpdateSkontogrenzen();
            }
            else if (sender is ZahlungsfristItemViewModel zahlungsfristItemViewModel && e.PropertyName == nameof(ZahlungsfristItemViewModel.Tage))
            {

                // Writes the item's Tage to the DTO and reports old and new values to the base.
                // The DTO's own change event then runs the Zahlungsfrist branch above, which sets
                // the same value back on this item.
                var oldValue = rechnungDto.Zahlungsfrist;
                rechnungDto.Zahlungsfrist = zahlungsfristItemViewModel.Tage;
                OnValueChanged(oldValue, rechnungDto.Zahlungsfrist, true);
            }
        }

        private void Zahlungsbedingungen_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSkontogrenzen();
        }

        private bool isUpdatingSkontogrenzen;

        /// <summary>
        /// Projects the tiers in their current list order into new DTOs, keeping each Id. A tier
        /// added after a rebuild stays before the Zahlungsfrist item but is not re-sorted until the
        /// next Update.
        /// </summary>
        private void UpdateSkontogrenzen()
        {
            // The finally block clears the flag even if setting Value throws, so later outside
            // changes still trigger rebuilds.
            isUpdatingSkontogrenzen = true;
            try
            {

                Value = Zahlungsbedingungen.OfType<SkontogrenzeItemViewModel>().Select(s => new SkontogrenzeDto
                {
                    Id = s.Id,
                    Tage = s.Tage,
                    SkontoProzent = s.SkontoProzent
                }).ToArray();
            }
            finally
            {
                isUpdatingSkontogrenzen = false;
            }
        }

        /// <summary>
        /// An iterator, so validation runs only when the caller enumerates the result; property
        /// names other than Value yield nothing.
        /// </summary>
        public override IEnumerable GetErrors(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(ControlItem.Value):
                {
                    // Validates the whole DTO but passes on only errors for the two properties
                    // this item handles.
                    rechnungDto.Validate();
                    foreach (var error in rechnungDto.ValidationErrors.Where(e => e.PropertyName == nameof(RechnungDto.Skontogrenzen) || e.PropertyName == nameof(RechnungDto.Zahlungsfrist)))
                        yield return error;
                        
                    // Count > 1 means at least one tier exists. The check then covers every item,
                    // the trailing Zahlungsfrist item included.
                    if (Zahlungsbedingungen.Count > 1 && Zahlungsbedingungen.Any(z => !z.Tage.HasValue))
                    {
                        yield return new ValidationError("Tage", "Für alle Skontogrenzen müssen Tage angegeben werden.");
                    }
                }
                break;
            }
        }

        #region Printer service

        private class ZahlungsbedingungenPrinter : IControlItemPrinter<ZahlungsbedingungenControlItem>
        {
            public string Caption { get; } = "Zahlungsfristen";

            public bool HasLabel { get; } = true;

            public System.Windows.Documents.Block GetContent(ZahlungsbedingungenControlItem controlItem, IEnumerable<PrintOption> printOptions, PageOrientation orientation)
            {
                // Returns no content for ExternalProvider, while the on-screen list is visible
                // only for Reimbursement.
                if (controlItem.SourceObject is RechnungDto rechnung && rechnung.Zahlungsart == PaymentMethod.ExternalProvider)
                {
                    return null;
                }

                System.Windows.Documents.Paragraph p = new System.Windows.Documents.Paragraph();
                // Prints every item, also those without Tage, unlike Rows. Each tier gets a
                // "Skonto" prefix and a line break; the Zahlungsfrist item comes last with no
                // break after it.
                foreach (var z in controlItem.Zahlungsbedingungen)
                {
                    if (z is SkontogrenzeItemViewModel)
                    {
                        p.Inlines.Add(new System.Windows.Documents.Run($"Skonto {z}"));
                        p.Inlines.Add(new System.Windows.Documents.LineBreak());
                    }
                    else
                    {
                        p.Inlines.Add(new System.Windows.Documents.Run($"{z}"));
                    }
                }
                return p;
            }
        }

        #endregion
    }
}
