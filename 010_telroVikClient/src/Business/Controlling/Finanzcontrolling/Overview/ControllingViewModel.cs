using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Finanzcontrolling-Übersicht: eine Spalte je Spaltendefinition über den Zeilen der
    /// Kostenarten, gefiltert nach Basisobjekten und Bilanzgruppen.
    /// </summary>
    internal class ControllingViewModel : DocumentViewModel
    {
        private BusinessBaseControllingBilanzgruppeFilter selectedBilanzgruppeFilter;

        public ControllingViewModel()
        {
            BilanzgruppeFilterMenuItems = Enum.GetValues(typeof(BusinessBaseControllingBilanzgruppeFilter))
                .Cast<BusinessBaseControllingBilanzgruppeFilter>()
                .Select(f => new BilanzgruppeFilterMenuItem(f) { IsChecked = f == selectedBilanzgruppeFilter })
                .ToArray();
        }

        public override string Title => "Finanzcontrolling";

        /// <summary>
        /// The columns in display order; a column's position is the index of its values in each row.
        /// </summary>
        public ObservableCollection<ColumnDefinition> ColumnDefinitions { get; } = new ObservableCollection<ColumnDefinition>();

        /// <summary>
        /// The objects the overview is filtered by, e.g. the chosen Kostenstelle; they head the
        /// printout.
        /// </summary>
        public ObservableCollection<BusinessBaseObjectListDto> HeaderTitleBaseObjects { get; } = new ObservableCollection<BusinessBaseObjectListDto>();

        public IEnumerable<BilanzgruppeFilterMenuItem> BilanzgruppeFilterMenuItems { get; }

        public BusinessBaseControllingBilanzgruppeFilter SelectedBilanzgruppeFilter
        {
            get => selectedBilanzgruppeFilter;
            set
            {
                if (selectedBilanzgruppeFilter == value)
                    return;
                selectedBilanzgruppeFilter = value;
                foreach (var menuItem in BilanzgruppeFilterMenuItems)
                    menuItem.IsChecked = menuItem.BilanzgruppeFilter == value;
                OnPropertyChanged(nameof(SelectedBilanzgruppeFilter));
                OnPropertyChanged(nameof(SelectedBilanzgruppeFiltersText));
            }
        }

        public string SelectedBilanzgruppeFiltersText => string.Join(", ", BilanzgruppeFilterMenuItems.Where(m => m.IsChecked).Select(m => m.DisplayName));

        public bool HasSumColumn => ColumnDefinitions.OfType<SumColumnDefinition>().Any();

        /// <summary>
        /// Maps each column id to the index of the column's values in the rows.
        /// </summary>
        public Dictionary<Guid, int> CreateColumnDefinitionIdToColumnIndexMapping()
        {
            return ColumnDefinitions.Select((c, i) => (c.Id, i)).ToDictionary(e => e.Id, e => e.i);
        }
    }
}
