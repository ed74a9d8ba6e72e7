/*
 * Fetches controlling sums from the service and pivots them, with one row per Kostenart and one
 * column per Kostenstelle, Kostenträger or Projekt. Load builds the list of bases and the filter
 * objects once, then fetches the values. After that, every change of Basis, ColumnType or a filter
 * goes through Set, which notifies and calls Refresh; Refresh fetches the values again and
 * rebuilds the rows. The values field holds the last fetched sums and selectedColumnIds holds the
 * user's column choice. BuildRows reads both, so it must not run before the first fetch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Serialize.Linq.Extensions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    /// <summary>
    /// Pivot-Auswertung der Controllingwerte, eingeschränkt auf die gewählten Tags: eine Zeile je
    /// Kostenart, eine Spalte je gewähltem Objekt des Spaltentyps.
    /// </summary>
    [TreeMenuItem("Pivot-Auswertung", "Finanzcontrolling", Order = 1, RequiredFunction = FunctionConstants.ControllingFunctions.Finanzcontrolling)]
    [RequiredModule(LicenseModule.Controlling)]
    [CorrespondingView(typeof(PivotAnalysisControl))]
    internal class PivotAnalysis : DocumentViewModel
    {
        private BasisDto basis;
        private ControllingGroupType columnType = ControllingGroupType.Kostenstelle;
        private BusinessBaseObjectListDto kostenart, kostenstelle, kostenträger, projekt;
        private ControllingValueCollection values;
        /// <summary>
        /// Null means no explicit choice; BuildRows then uses every column id present in the
        /// fetched values.
        /// </summary>
        private IEnumerable<int?> selectedColumnIds;
        private RowList rows = new RowList();

        public PivotAnalysis()
        {
            RefreshCommand = new UICommand("Aktualisiere_n", _ => Refresh());
            // Column selection needs fetched values, because it offers and preselects the ids
            // present in them.
            SelectColumnsCommand = new UICommand("_Spalten auswählen", _ => SelectColumns(), _ => values != null);
        }

        public override string Title => "Pivot-Auswertung";

        public override string Subtitle => Basis?.ToString();

        /// <summary>
        /// The tags the values are filtered by; they are printed below the title.
        /// </summary>
        public ObservableCollection<TagDto> SelectedTags { get; } = new ObservableCollection<TagDto>();

        public UICommand SelectColumnsCommand { get; }

        /// <summary>
        /// Ist, Plan and Forecast of the system year and the years around it.
        /// </summary>
        public IEnumerable<BasisDto> Bases { get; private set; } = Enumerable.Empty<BasisDto>();

        public BasisDto Basis
        {
            get => basis;
            set => Set(ref basis, value, nameof(Basis));
        }

        public IEnumerable<ControllingGroupType> ColumnTypes { get; } = new[] { ControllingGroupType.Kostenstelle, ControllingGroupType.Kostenträger, ControllingGroupType.Projekt };

        public ControllingGroupType ColumnType
        {
            get => columnType;
            set
            {
                // Other objects, other columns: all with values are shown again.
                selectedColumnIds = null;
                Set(ref columnType, value, nameof(ColumnType));
            }
        }

        /// <summary>
        /// The objects the filters and the column selection offer.
        /// </summary>
        private BaseObjectsDto BaseObjects { get; set; }

        public IEnumerable<BusinessBaseObjectListDto> Kostenarten => Bebuchbar(BaseObjects?.Kostenarten);

        public IEnumerable<BusinessBaseObjectListDto> Kostenstellen => Bebuchbar(BaseObjects?.Kostenstellen);

        public IEnumerable<BusinessBaseObjectListDto> Kostenträger => Bebuchbar(BaseObjects?.Kostenträger);

        public IEnumerable<BusinessBaseObjectListDto> Projekte => Bebuchbar(BaseObjects?.Projekte);

        /// <summary>
        /// Bookings are made on these objects only, not on their groups.
        /// </summary>
        private static IEnumerable<BusinessBaseObjectListDto> Bebuchbar(IEnumerable<BusinessBaseObjectListDto> objects)
            => objects?.Where(o => o is IBusinessBaseBebuchbarDto).OrderBy(o => o.Nummer).ToArray();

        public BusinessBaseObjectListDto SelectedKostenart
        {
            get => kostenart;
            set => Set(ref kostenart, value, nameof(SelectedKostenart));
        }

        public BusinessBaseObjectListDto SelectedKostenstelle
        {
            get => kostenstelle;
            set => Set(ref kostenstelle, value, nameof(SelectedKostenstelle));
        }

        public BusinessBaseObjectListDto SelectedKostenträger
        {
            get => kostenträger;
            set => Set(ref kostenträger, value, nameof(SelectedKostenträger));
        }

        public BusinessBaseObjectListDto SelectedProjekt
        {
            get => projekt;
            set => Set(ref projekt, value, nameof(SelectedProjekt));
        }

        /// <summary>
        /// The column objects in the order of the rows' values.
        /// </summary>
        public BusinessBaseObjectListDto[] Columns { get; private set; } = new BusinessBaseObjectListDto[0];

        public RowList Rows
        {
            get => rows;
            private set
            {
                rows = value;
                OnPropertyChanged(nameof(Rows));
            }
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            // Equal values do nothing. Otherwise the field is stored, the property and Subtitle
            // are notified, and the values are fetched again, so every filter or column type
            // change costs a service call.
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
            OnPropertyChanged(nameof(Subtitle));
            Refresh();
        }

        public override async Task Load()
        {
            var systemYear = (await Service.Instance.Client.GetSettingsAsync()).SystemYear;
            // With system year Y, the years Y-1, Y and Y+1 each yield Ist, Plan and Forecast: nine
            // bases, ordered by year.
            Bases = Enumerable.Range(systemYear - 1, 3)
                .SelectMany(year => new[] { BasisDto.BasisType.Ist, BasisDto.BasisType.Plan, BasisDto.BasisType.Forecast }.Select(type => new BasisDto(type, year)))
                .ToArray();
            // Assigning the field instead of Basis bypasses Set, so no Refresh runs before
            // BaseObjects is loaded; the notifications below and the explicit LoadValues make up
            // for that. First always finds a match, since the range contains the system year.
            basis = Bases.First(b => b.Type == BasisDto.BasisType.Ist && b.Year == systemYear);
            BaseObjects = await Service.Instance.Client.GetBaseObjectsAsync();
            OnPropertyChanged(nameof(Bases), nameof(Basis), nameof(Subtitle), nameof(Kostenarten), nameof(Kostenstellen), nameof(Kostenträger), nameof(Projekte));
            await LoadValues();
        }

        private async void Refresh()
        {
            // Nothing is fetched while no basis is set, for example before Load has chosen one.
            if (basis != null)
                await SafeExecutor.ExecuteAsync(LoadValues);
        }

        /// <summary>
        /// The sums per Kostenart and column object (GetSums), limited to the chosen objects.
        /// </summary>
        private async Task LoadValues()
        {
            // ColumnType is converted by its numeric value, so the members of both enums must
            // share their numbers. Without any filter, null is sent instead of an expression.
            values = await Service.Instance.Client.GetSumsAsync(Basis, BusinessBaseControllingGroupType.Kostenart, (BusinessBaseControllingGroupType)(int)ColumnType, 1, 12, GetFilter()?.ToExpressionNode());
            // The column command is asked again now that values is set, which enables it.
            SelectColumnsCommand.Requery();
            BuildRows();
        }

        private Expression<Func<BuchungDto, bool>> GetFilter()
        {
            // The ids are copied into locals, so the expression captures this moment's selection
            // rather than fields that later changes would alter.
            int? kostenartId = kostenart?.Id, kostenstelleId = kostenstelle?.Id, kostenträgerId = kostenträger?.Id, projektId = projekt?.Id;
            // No filter at all gives null, which LoadValues sends as no expression.
            if (kostenartId == null && kostenstelleId == null && kostenträgerId == null && projektId == null)
                return null;
            // Each null id switches its condition off. For example, with only Kostenart 5 chosen,
            // bookings with Kostenart id 5 pass on any Kostenstelle, Kostenträger or Projekt.
            return b => (kostenartId == null || b.Kostenart.Id == kostenartId)
                && (kostenstelleId == null || b.Kostenstelle.Id == kostenstelleId)
                && (kostenträgerId == null || b.Kostenträger.Id == kostenträgerId)
                && (projektId == null || b.Projekt.Id == projektId);
        }

        /// <summary>
        /// All objects of the column type, the groups above them included.
        /// </summary>
        private IEnumerable<BusinessBaseObjectListDto> ColumnObjects
        {
            get
            {
                // Any other type falls back to Kostenstellen, the default column type.
                switch (ColumnType)
                {
                    case ControllingGroupType.Kostenträger:
                        return BaseObjects?.Kostenträger;
                    case ControllingGroupType.Projekt:
                        return BaseObjects?.Projekte;
                    default:
                        return BaseObjects?.Kostenstellen;
                }
            }
        }

        /// <summary>
        /// The distinct BGroupId values of the fetched sums, including null for values without a
        /// column object. It reads values, so it needs a completed fetch.
        /// </summary>
        private IEnumerable<int?> IdsWithValues => values.Values.Select(v => v.BGroupId).Distinct().ToArray();

        /// <summary>
        /// A column sums its object's values and those of the objects below it; the empty
        /// object's column the values without an object.
        /// </summary>
        private void BuildRows()
        {
            // Grouping by Id keeps the first object of each id, so duplicate ids do not make
            // ToDictionary throw.
            var objects = (ColumnObjects ?? Enumerable.Empty<BusinessBaseObjectListDto>()).GroupBy(o => o.Id).ToDictionary(g => g.Key, g => g.First());
            var columnIds = (selectedColumnIds ?? IdsWithValues).ToArray();
            // Null ids and ids not among the objects get the column type's empty object. Columns
            // therefore has exactly one entry per id, in the same order as each row's values.
            Columns = columnIds.Select(id => id.HasValue && objects.TryGetValue(id.Value, out var o) ? o : PivotRowGenerator.GetEmptyObject(ColumnType)).ToArray();

            bool IsInColumn(int? objectId, int? columnId)
            {
                // A null column takes only values without an object, and such values fall only
                // into that column.
                if (columnId == null || objectId == null)
                    return objectId == columnId;
                // The walk climbs through ParentId while the id is known. For example, a value on
                // object 7 whose parent is 3 counts in column 7 and in column 3, but not in a
                // sibling column 4.
                for (int? id = objectId; id.HasValue; id = objects.TryGetValue(id.Value, out var o) ? o.ParentId : null)
                {
                    if (id == columnId)
                        return true;
                }
                return false;
            }

            // Rows are ordered by Nummer, and each cell sums the values of its Kostenart that fall
            // into that column. A value therefore counts in several cells when both an object and
            // one of its ancestors are columns.
            Rows = new RowList(values.AGroupObjects
                .OrderBy(k => k.Nummer)
                .Select(k => new PivotRow(k, columnIds
                    .Select(columnId => new RowColumnValue { Value = values.Values.Where(v => v.AGroupId == k.Id && IsInColumn(v.BGroupId, columnId)).Sum(v => v.Value) })
                    .ToArray())));
        }

        private void SelectColumns()
        {
            var all = ColumnObjects.Cast<BusinessBaseObjectListDto>();
            // Values without an object are offered as the empty object's column.
            if (IdsWithValues.Contains(null))
                all = all.Concat(new BusinessBaseObjectListDto[] { null });
            // The dialog receives all offered objects, the current choice (or all ids with values)
            // as preselection, and the ids with values. Its callback clears the choice and
            // rebuilds with every column that has values.
            using (var selector = new TreeViewColumnSelector(all.ToArray(), selectedColumnIds ?? IdsWithValues, IdsWithValues, ColumnType, () =>
            {
                selectedColumnIds = null;
                BuildRows();
            }))
            {
                // Cancelling keeps the earlier column choice and the current rows.
                if (selector.ShowDialog(this) != true)
                    return;
                // A snapshot of the chosen ids is taken before the selector is disposed.
                // Rebuilding only regroups the values already fetched; it makes no service call.
                selectedColumnIds = selector.AllSelectedObjectIds.ToArray();
                BuildRows();
            }
        }
    }
}
