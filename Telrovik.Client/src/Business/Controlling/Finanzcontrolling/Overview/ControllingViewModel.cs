using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.Settings.ViewModelSettings;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Shared;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Finanzcontrolling-Übersicht: eine Spalte je Spaltendefinition über den Zeilen der
    /// Kostenarten, gefiltert nach Basisobjekten und Bilanzgruppen. Die Anordnung lässt sich als
    /// Ansicht speichern (ControllingViewModelSettings).
    /// </summary>
    [TreeMenuItem("Übersicht", "Finanzcontrolling", Order = 0, RequiredFunction = FunctionConstants.ControllingFunctions.Finanzcontrolling)]
    [RequiredModule(LicenseModule.Controlling)]
    [CorrespondingView(typeof(ControllingView))]
    internal class ControllingViewModel : DocumentViewModel, IHasSettings
    {
        private BusinessBaseControllingBilanzgruppeFilter selectedBilanzgruppeFilter;
        private ControllingGroupType groupType;
        private bool isNullSaldoHidden;
        private bool isThousand;
        private string printTitle;
        private string printTitleRight;
        private RowList rows = new RowList();
        /// <summary>
        /// The rows of a restored view to collapse once they are loaded.
        /// </summary>
        private HashSet<RowId> collapsedRowIds;

        public ControllingViewModel()
        {
            // PlanlagerhandelUndBestand is named by the printout only; no code says which
            // Kostenarten it holds, so it is not offered.
            BilanzgruppeFilterMenuItems = new[] { BusinessBaseControllingBilanzgruppeFilter.Alle, BusinessBaseControllingBilanzgruppeFilter.Bilanz, BusinessBaseControllingBilanzgruppeFilter.GuV }
                .Select(f => new BilanzgruppeFilterMenuItem(f) { IsChecked = f == selectedBilanzgruppeFilter })
                .ToArray();
            RefreshCommand = new UICommand("Aktualisiere_n", _ => Refresh());
            AddSumColumnCommand = new UICommand("Buchungsspalte", _ => AddColumn(new SumColumnSelector(SystemYear)));
            AddKommentarColumnCommand = new UICommand("Kommentarspalte", _ => AddColumn(new KommentarColumnSelector(SystemYear)));
            AddSteigerungColumnCommand = new UICommand("Steigerungsspalte", _ => AddColumn(new SteigerungColumnSelector(SystemYear)));
            AddKapazitätColumnCommand = new UICommand("Kapazitätsspalte", _ => AddColumn(new KapazitätColumn.ColumnSelector(SystemYear)));
            AddDeltaColumnCommand = new UICommand("Deltaspalte", _ => AddColumn(new DeltaColumnSelector(SystemYear, GetValueColumnHeaders()), DeltaColumnDefinitions.Add), _ => ValueColumns.Skip(1).Any());
            AddRowSumColumnCommand = new UICommand("Zeilensumme", _ => AddColumn(new RowSumColumn.ColumnSelector(SystemYear), RowSumColumnDefinitions.Add));
            AdjustPeriodCommand = new UICommand("Zeitraum anpassen", _ => AdjustPeriod(), _ => ColumnDefinitions.Any());
            SetPlanstandCommand = new UICommand("Planstand setzen", _ => SetPlanstand());
            FullTransferCommand = new UICommand("Planübernahme", _ => new FullTransfer().ShowDialog(this));
            AnfangsbeständeCommand = new UICommand("Anfangsbestände", _ => ApplyAnfangsbestände());
            SetKommentarCommand = new RelayCommand(SetKommentar, p => GetKommentarCell(p).Row is KostenartRow);
            RemoveKommentarCommand = new RelayCommand(RemoveKommentar, p => GetKommentarCell(p).Value?.Kommentar != null);
        }

        public override string Title => "Finanzcontrolling";

        public override string Subtitle => SystemYear == 0 ? null : $"Systemjahr {SystemYear}";

        /// <summary>
        /// The year the columns' year offsets count from; read from the server's settings on load.
        /// </summary>
        public int SystemYear { get; private set; }

        /// <summary>
        /// The rows: one per Kostenart, under a group row per object of the group type.
        /// </summary>
        public RowList Rows
        {
            get => rows;
            private set
            {
                rows = value;
                OnPropertyChanged(nameof(Rows));
            }
        }

        /// <summary>
        /// The group types the rows can be grouped by; the value is the server's group type.
        /// </summary>
        public IEnumerable<ControllingGroupType> GroupTypes { get; } = new[] { ControllingGroupType.None, ControllingGroupType.Finanzposition, ControllingGroupType.Kostenstelle, ControllingGroupType.Kostenträger, ControllingGroupType.Projekt };

        public ControllingGroupType GroupType
        {
            get => groupType;
            set
            {
                if (groupType == value)
                    return;
                groupType = value;
                OnPropertyChanged(nameof(GroupType));
                Refresh();
            }
        }

        public bool IsNullSaldoHidden
        {
            get => isNullSaldoHidden;
            set
            {
                if (isNullSaldoHidden == value)
                    return;
                isNullSaldoHidden = value;
                OnPropertyChanged(nameof(IsNullSaldoHidden));
                Refresh();
            }
        }

        public UICommand AddSumColumnCommand { get; }

        public UICommand AddKommentarColumnCommand { get; }

        public UICommand AddSteigerungColumnCommand { get; }

        public UICommand AddKapazitätColumnCommand { get; }

        public UICommand AddDeltaColumnCommand { get; }

        public UICommand AddRowSumColumnCommand { get; }

        public UICommand AdjustPeriodCommand { get; }

        public UICommand SetPlanstandCommand { get; }

        public UICommand FullTransferCommand { get; }

        public UICommand AnfangsbeständeCommand { get; }

        /// <summary>
        /// Commands of the comment columns' cells; the parameter is the row and its value of the
        /// column (see DataGridKommentarColumn).
        /// </summary>
        public ICommand SetKommentarCommand { get; }

        public ICommand RemoveKommentarCommand { get; }

        /// <summary>
        /// The columns in display order; a column's position is the index of its values in each row.
        /// </summary>
        public ObservableCollection<ColumnDefinition> ColumnDefinitions { get; } = new ObservableCollection<ColumnDefinition>();

        /// <summary>
        /// Columns comparing two booking or capacity columns; shown after the columns.
        /// </summary>
        public ObservableCollection<DeltaColumnDefinition> DeltaColumnDefinitions { get; } = new ObservableCollection<DeltaColumnDefinition>();

        /// <summary>
        /// Columns summing a row's booking (or capacity) columns; shown last.
        /// </summary>
        public ObservableCollection<RowSumColumn.ColumnDefinition> RowSumColumnDefinitions { get; } = new ObservableCollection<RowSumColumn.ColumnDefinition>();

        /// <summary>
        /// The columns with amounts or capacities, which delta columns compare.
        /// </summary>
        public IEnumerable<ColumnDefinition> ValueColumns => ColumnDefinitions.Where(c => c is SumColumnDefinition || c is KapazitätColumn.ColumnDefinition);

        /// <summary>
        /// Amounts in thousands (T€).
        /// </summary>
        public bool IsThousand
        {
            get => isThousand;
            set
            {
                if (isThousand == value)
                    return;
                isThousand = value;
                OnPropertyChanged(nameof(IsThousand));
            }
        }

        /// <summary>
        /// The printout's title and the text printed right of it.
        /// </summary>
        public string PrintTitle
        {
            get => printTitle;
            set
            {
                if (printTitle == value)
                    return;
                printTitle = value;
                OnPropertyChanged(nameof(PrintTitle));
            }
        }

        public string PrintTitleRight
        {
            get => printTitleRight;
            set
            {
                if (printTitleRight == value)
                    return;
                printTitleRight = value;
                OnPropertyChanged(nameof(PrintTitleRight));
            }
        }

        /// <summary>
        /// What the headers' placeholders need besides the column: the last import's date
        /// (&lt;LetzterImportDatum&gt;) and the Planstände (&lt;Planstand&gt;, &lt;Planstandsdatum&gt;).
        /// </summary>
        public IDictionary<string, object> HeaderData { get; private set; }

        /// <summary>
        /// The hours of a full-time position in a year, for capacities in hours.
        /// </summary>
        public decimal KapazitätHours { get; private set; }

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
                Refresh();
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

        /// <summary>
        /// Reads the system year, starts a new overview with the Ist and Plan columns of that
        /// year and loads the rows.
        /// </summary>
        public override async Task Load()
        {
            var settings = await Service.Instance.Client.GetSettingsAsync();
            SystemYear = settings.SystemYear;
            KapazitätHours = settings.WorkDaysPerYear * settings.WorkHoursPerDay;
            OnPropertyChanged(nameof(Subtitle));
            if (!ColumnDefinitions.Any())
            {
                foreach (var basisType in new[] { BasisDto.BasisType.Ist, BasisDto.BasisType.Plan })
                {
                    var column = new SumColumnDefinition { Id = Guid.NewGuid(), BasisType = basisType };
                    column.Header = column.DefaultHeader;
                    ColumnDefinitions.Add(column);
                }
            }
            await LoadRows();
        }

        /// <summary>
        /// Sums of the booking columns per Kostenart (GetSums) of the chosen Bilanzgruppe, then the
        /// comments and increases of their columns and the capacities of the group rows.
        /// </summary>
        private async Task LoadRows()
        {
            var columns = ColumnDefinitions.ToArray();
            var collapsed = collapsedRowIds ?? Finanzcontrolling.ControllingTreeExpandedStates.GetCollapsedRowIds(Rows);
            collapsedRowIds = null;
            var gruppen = SelectedBilanzgruppeFilter == BusinessBaseControllingBilanzgruppeFilter.Alle ? null
                : (await Service.Instance.Client.GetKostenartPreviewListAsync(true)).Objects.OfType<KostenartPreviewDto>()
                    .ToDictionary(k => k.Id, k => k.Bilanzposition?.Gruppe);
            var sums = new Dictionary<int, ControllingValueCollection>();
            foreach (var i in Indices(columns, c => c is SumColumnDefinition))
            {
                var column = (SumColumnDefinition)columns[i];
                var columnSums = await Service.Instance.Client.GetSumsAsync(column.GetBasis(SystemYear), BusinessBaseControllingGroupType.Kostenart,
                    (BusinessBaseControllingGroupType)(int)GroupType, column.MonthPeriod?.From ?? 1, column.MonthPeriod?.Until ?? 12, null);
                sums[i] = gruppen == null ? columnSums : SelectedBilanzgruppeFilter.Apply(columnSums, gruppen);
            }

            if (columns.OfType<SumColumnDefinition>().Any())
            {
                HeaderData = new Dictionary<string, object>
                {
                    ["LastImportDate"] = await Service.Instance.Client.GetLastImportDateAsync(),
                    ["Planstände"] = (await Service.Instance.Client.GetPlanstandListAsync()).Objects.ToArray()
                };
            }

            // Comments, increases and capacities are no sums, so their group rows stay empty; the
            // capacities of an object are set on its group row below.
            // A Finanzposition has no capacities; its rows (the Finanzrechnung) come from FinanzRowGenerator.
            var kapazitätIndices = GroupType is ControllingGroupType.None or ControllingGroupType.Finanzposition ? new int[0] : Indices(columns, c => c is KapazitätColumn.ColumnDefinition);
            var generator = GroupType == ControllingGroupType.Finanzposition
                ? new FinanzRowGenerator(sums, columns.Select(c => c.Id), Indices(columns, c => !(c is SumColumnDefinition)), columns.Select(c => c.GetUri(SystemYear)).ToArray(), IsNullSaldoHidden)
                : new ControllingRowGenerator(sums, columns.Select(c => c.Id), Indices(columns, c => !(c is SumColumnDefinition)),
                GetParentType(), columns.Select(c => c.GetUri(SystemYear)).ToArray(), IsNullSaldoHidden, kapazitätIndices.Any());
            generator.GenerateRows();

            var kommentarIndices = Indices(columns, c => c is SumColumnDefinition || c is KommentarColumnDefinition);
            if (kommentarIndices.Any())
            {
                var kommentare = await Service.Instance.Client.GetKommentareAsync(kommentarIndices.Select(i => columns[i].GetBasis(SystemYear)).Distinct().ToArray(), false);
                generator.SetKommentars(GroupByColumn(columns, kommentarIndices, kommentare));
            }

            var steigerungIndices = Indices(columns, c => c is SteigerungColumnDefinition);
            if (steigerungIndices.Any())
            {
                var steigerungen = await Service.Instance.Client.GetSteigerungColumnValuesAsync(steigerungIndices.Select(i => columns[i].GetBasis(SystemYear)).Distinct().ToArray());
                generator.SetSteigerungen(GroupByColumn(columns, steigerungIndices, steigerungen), steigerungIndices);
            }

            foreach (var i in kapazitätIndices)
                generator.SetKapazitäten(i, await Service.Instance.Client.GetKapazitätenSumsAsync((BusinessBaseControllingGroupType)(int)GroupType, columns[i].GetBasis(SystemYear)));

            Finanzcontrolling.ControllingTreeExpandedStates.RestoreCollapsedRowIds(generator.Rows, collapsed);
            Rows = generator.Rows;
            AdjustPeriodCommand.Requery();
            AddDeltaColumnCommand.Requery();
        }

        private static int[] Indices(ColumnDefinition[] columns, Func<ColumnDefinition, bool> predicate)
            => columns.Select((c, i) => (c, i)).Where(e => predicate(e.c)).Select(e => e.i).ToArray();

        /// <summary>
        /// The values of each column's basis, keyed by the column's index.
        /// </summary>
        private IEnumerable<IGrouping<int, T>> GroupByColumn<T>(ColumnDefinition[] columns, IEnumerable<int> indices, Dictionary<BasisDto, IEnumerable<T>> values)
            => indices.SelectMany(i => values.TryGetValue(columns[i].GetBasis(SystemYear), out var v) ? v.Select(e => (Index: i, Value: e)) : Enumerable.Empty<(int Index, T Value)>())
                .GroupBy(e => e.Index, e => e.Value)
                .ToArray();

        private Type GetParentType()
        {
            switch (GroupType)
            {
                case ControllingGroupType.Kostenstelle:
                    return typeof(KostenstelleListDto);
                case ControllingGroupType.Kostenträger:
                    return typeof(KostenträgerListDto);
                case ControllingGroupType.Projekt:
                    return typeof(ProjektListDto);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Loads the rows again; before the first load there is no system year to count from.
        /// </summary>
        public async void Refresh()
        {
            if (SystemYear != 0)
                await SafeExecutor.ExecuteAsync(LoadRows);
        }

        /// <summary>
        /// The total of a column over the Kostenart rows, shown in its header; capacities, which
        /// the group rows hold, over the topmost rows.
        /// </summary>
        public decimal? GetColumnSum(int index) => ColumnDefinitions[index] is KapazitätColumn.ColumnDefinition
            ? Rows.OfType<GroupRow>().Where(r => r.Parent == null).Sum(r => r.ColumnValues[index].Value)
            : Rows.OfType<KostenartRow>().Sum(r => r.ColumnValues[index].Value);

        private void AddColumn<T>(ColumnSelector<T> selector) where T : ColumnDefinition, new() => AddColumn(selector, ColumnDefinitions.Add);

        /// <summary>
        /// Adds the column the dialog defines with the given add, e.g. to the delta columns.
        /// </summary>
        private void AddColumn<T>(ColumnSelector<T> selector, Action<T> add) where T : IOverviewColumn, new()
        {
            if (selector.ShowDialog(this) != true)
                return;
            var column = new T { Id = Guid.NewGuid() };
            selector.ApplyColumnDefinition(column);
            add(column);
            Refresh();
        }

        private IEnumerable<KeyValuePair<Guid, string>> GetValueColumnHeaders()
            => ValueColumns.Select(c => new KeyValuePair<Guid, string>(c.Id, c.GetFormattedHeader(SystemYear, HeaderData))).ToArray();

        /// <summary>
        /// Removes a column of any kind; the delta columns comparing a removed column go with it.
        /// </summary>
        public void DeleteColumn(object column)
        {
            switch (column)
            {
                case DeltaColumnDefinition delta:
                    DeltaColumnDefinitions.Remove(delta);
                    break;
                case RowSumColumn.ColumnDefinition rowSum:
                    RowSumColumnDefinitions.Remove(rowSum);
                    break;
                case ColumnDefinition definition:
                    ColumnDefinitions.Remove(definition);
                    foreach (var delta in DeltaColumnDefinitions.Where(d => d.FromColumnDefinitionId == definition.Id || d.ToColumnDefinitionId == definition.Id).ToArray())
                        DeltaColumnDefinitions.Remove(delta);
                    break;
            }
            Refresh();
        }

        /// <summary>
        /// Opens the column's dialog, in which it can also be deleted.
        /// </summary>
        public void EditColumn(object column)
        {
            switch (column)
            {
                case KapazitätColumn.ColumnDefinition kapazität:
                    EditColumn(new KapazitätColumn.ColumnSelector(SystemYear, kapazität), kapazität);
                    break;
                case DeltaColumnDefinition delta:
                    EditColumn(new DeltaColumnSelector(SystemYear, GetValueColumnHeaders(), delta), delta);
                    break;
                case RowSumColumn.ColumnDefinition rowSum:
                    EditColumn(new RowSumColumn.ColumnSelector(SystemYear, rowSum), rowSum);
                    break;
                case SumColumnDefinition sum:
                    EditColumn(new SumColumnSelector(SystemYear, sum), sum);
                    break;
                case KommentarColumnDefinition kommentar:
                    EditColumn(new KommentarColumnSelector(SystemYear, kommentar), kommentar);
                    break;
                case SteigerungColumnDefinition steigerung:
                    EditColumn(new SteigerungColumnSelector(SystemYear, steigerung), steigerung);
                    break;
            }
        }

        private void EditColumn<T>(ColumnSelector<T> selector, T column) where T : IOverviewColumn, new()
        {
            if (selector.ShowDialog(this) != true)
                return;
            if (selector.WasColumnDefinitionDeleted)
            {
                DeleteColumn(column);
                return;
            }
            selector.ApplyColumnDefinition(column);
            Refresh();
        }

        private void AdjustPeriod()
        {
            if (new AdjustPeriod(SystemYear, ColumnDefinitions.ToArray()).ShowDialog(this) == true)
                Refresh();
        }

        private void SetPlanstand()
        {
            PlanstandSetter setter = null;
            // The dialog asks the server for its targets when it is created.
            if (!SafeExecutor.Execute(() => setter = new PlanstandSetter()) || setter.ShowDialog(this) != true)
                return;
            if (SafeExecutor.Execute(() => Service.Instance.Client.SetPlanstand(new PlanstandDto { Basis = setter.SelectedTarget, Datum = setter.Date, Name = setter.Name })))
                Refresh();
        }

        /// <summary>
        /// Takes the closing balances of the year before the system year as opening balances of
        /// the chosen basis; the plan is the next year's, as the dialog shows.
        /// </summary>
        private void ApplyAnfangsbestände()
        {
            var selector = new AnfangsbeständeSelector(SystemYear);
            if (selector.ShowDialog(this) != true)
                return;
            var target = new BasisDto(selector.Target, selector.IsPlan ? selector.NextYear : selector.CurrentYear);
            if (SafeExecutor.Execute(() => Service.Instance.Client.ApplyAnfangsbestände(target)))
                Refresh();
        }

        private static (Row Row, RowColumnValue Value) GetKommentarCell(object parameter)
            => parameter is object[] cell && cell.Length == 2 ? (cell[0] as Row, cell[1] as RowColumnValue) : (null, null);

        private void SetKommentar(object parameter)
        {
            var (row, value) = GetKommentarCell(parameter);
            var kommentar = new PlankommentarDto
            {
                Basis = ColumnDefinitions[Array.IndexOf(row.ColumnValues, value)].GetBasis(SystemYear),
                Kostenart = row.RowObject as KostenartListDto,
                Beschreibung = value.Kommentar?.Beschreibung,
                Bemerkung = value.Kommentar?.Bemerkung,
                Monat = value.Kommentar?.Monat
            };
            if (new PlankommentarSetter(kommentar).ShowDialog(this) == true
                && SafeExecutor.Execute(() => Service.Instance.Client.SavePlankommentar(kommentar)))
                Refresh();
        }

        private void RemoveKommentar(object parameter)
        {
            var (row, value) = GetKommentarCell(parameter);
            if (SafeExecutor.Execute(() => Service.Instance.Client.DeletePlankommentar((BusinessBaseObjectListDto)row.RowObject, value.Kommentar.Basis)))
                Refresh();
        }

        /// <summary>
        /// A value's link: an increase opens its dialog, a booking sum the bookings behind it,
        /// limited to the row's Kostenart and the group object above it.
        /// </summary>
        public async void OpenCell(Row row, ColumnDefinition column)
        {
            if (column is SteigerungColumnDefinition)
            {
                if (row is KostenartRow kostenartRow)
                    EditSteigerung(kostenartRow, column);
                return;
            }

            var criteria = BuchungListCriteria.Parse(column.GetUri(SystemYear));
            if (criteria == null)
                return;
            criteria.Kostenart = (row as KostenartRow)?.Kostenart as KostenartListBaseDto;
            var group = row is KostenartRow ? row.Parent : row;
            criteria.SetBaseObject((group?.Object as PlaceholderBusinessBaseObjectListDto)?.EmptyObject as BusinessBaseObjectListDto ?? group?.Object as BusinessBaseObjectListDto);
            await SafeExecutor.ExecuteAsync(() => BuchungListViewModel.Create(criteria).Open());
        }

        private void EditSteigerung(KostenartRow row, ColumnDefinition column)
        {
            SteigerungDto steigerung = null;
            if (!SafeExecutor.Execute(() => steigerung = Service.Instance.Client.GetSteigerung(row.Kostenart.Id, column.GetBasis(SystemYear).Year)))
                return;
            if (new SteigerungSetter(steigerung).ShowDialog(this) == true && SafeExecutor.Execute(() => Service.Instance.Client.SaveSteigerung(steigerung)))
                Refresh();
        }

        /// <summary>
        /// The view as ControllingViewModelSettings; the grouping and the Bilanzgruppe filter go
        /// into the criteria.
        /// </summary>
        public ViewModelSettings GetSettings()
        {
            var settings = new ControllingViewModelSettings
            {
                ViewModelType = GetType().FullName,
                IsThousand = IsThousand,
                IsNullSaldoHidden = IsNullSaldoHidden,
                PrintTitle = PrintTitle,
                PrintTitleRight = PrintTitleRight
            };
            settings.ColumnDefinitionItems.AddRange(ColumnDefinitions.Select(c => c.GetSettingsItem()));
            settings.DeltaColumnDefinitions.AddRange(DeltaColumnDefinitions);
            settings.SumColumnDefinitions.AddRange(RowSumColumnDefinitions);
            settings.CollapsedRowIds.AddRange(Finanzcontrolling.ControllingTreeExpandedStates.GetCollapsedRowIds(Rows));
            settings.CriteriaPropertyValues.Add(new ViewModelSettingsPropertyValue { PropertyName = nameof(GroupType), Value = (int)GroupType });
            settings.CriteriaPropertyValues.Add(new ViewModelSettingsPropertyValue { PropertyName = nameof(SelectedBilanzgruppeFilter), Value = (int)SelectedBilanzgruppeFilter });
            return settings;
        }

        /// <summary>
        /// Takes over a saved view; before the first load (a view opened from the menu) the
        /// columns are kept by Load, later the rows are loaded again.
        /// </summary>
        public void ApplySettings(ViewModelSettings viewModelSettings)
        {
            if (!(viewModelSettings is ControllingViewModelSettings settings))
                return;
            isThousand = settings.IsThousand;
            isNullSaldoHidden = settings.IsNullSaldoHidden;
            printTitle = settings.PrintTitle;
            printTitleRight = settings.PrintTitleRight;
            if (settings.TryGetCriteriaPropertyValue(nameof(GroupType), out ControllingGroupType savedGroupType))
                groupType = savedGroupType;
            if (settings.TryGetCriteriaPropertyValue(nameof(SelectedBilanzgruppeFilter), out BusinessBaseControllingBilanzgruppeFilter filter))
            {
                selectedBilanzgruppeFilter = filter;
                foreach (var menuItem in BilanzgruppeFilterMenuItems)
                    menuItem.IsChecked = menuItem.BilanzgruppeFilter == filter;
            }

            ColumnDefinitions.Clear();
            foreach (var item in settings.ColumnDefinitionItems)
            {
                switch (item)
                {
                    case ColumnDefinitionSettingsItem sum:
                        ColumnDefinitions.Add(new SumColumnDefinition(sum));
                        break;
                    case ColumnKommentarDefinitionSettingsItem kommentar:
                        ColumnDefinitions.Add(new KommentarColumnDefinition(kommentar));
                        break;
                    case ColumnSteigerungDefinitionSettingsItem steigerung:
                        ColumnDefinitions.Add(new SteigerungColumnDefinition(steigerung));
                        break;
                    case KapazitätColumn.SettingsItem kapazität:
                        ColumnDefinitions.Add(new KapazitätColumn.ColumnDefinition(kapazität));
                        break;
                }
            }
            DeltaColumnDefinitions.Clear();
            var ids = new HashSet<Guid>(ColumnDefinitions.Select(c => c.Id));
            foreach (var delta in settings.DeltaColumnDefinitions.Where(d => ids.Contains(d.FromColumnDefinitionId) && ids.Contains(d.ToColumnDefinitionId)))
                DeltaColumnDefinitions.Add(delta);
            RowSumColumnDefinitions.Clear();
            foreach (var rowSum in settings.SumColumnDefinitions)
                RowSumColumnDefinitions.Add(rowSum);
            collapsedRowIds = new HashSet<RowId>(settings.CollapsedRowIds);

            OnPropertyChanged(nameof(IsThousand), nameof(IsNullSaldoHidden), nameof(PrintTitle), nameof(PrintTitleRight), nameof(GroupType),
                nameof(SelectedBilanzgruppeFilter), nameof(SelectedBilanzgruppeFiltersText));
            Refresh();
        }
    }
}
