using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Archive;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.Settings.ViewModelSettings;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    /// <summary>
    /// What a booking list shows: the bookings of one basis in a range of months, limited to the
    /// base objects of the overview's row, e.g. from the link
    /// telrovik:Buchungen?type=Plan&amp;year=2024&amp;fromMonth=1&amp;untilMonth=3&amp;planstandId=5.
    /// </summary>
    internal class BuchungListCriteria
    {
        public BasisDto.BasisType Type { get; set; }

        public int Year { get; set; }

        public int FromMonth { get; set; } = 1;

        public int UntilMonth { get; set; } = 12;

        public int? PlanstandId { get; set; }

        public KostenartListBaseDto Kostenart { get; set; }

        public KostenstelleListBaseDto Kostenstelle { get; set; }

        public KostenträgerListBaseDto Kostenträger { get; set; }

        public ProjektListBaseDto Projekt { get; set; }

        public DateTime ZeitraumVon => new DateTime(Year, FromMonth, 1);

        /// <summary>
        /// The first day of the last month: the server counts the whole of that month.
        /// </summary>
        public DateTime ZeitraumBis => new DateTime(Year, UntilMonth, 1);

        /// <summary>
        /// Reads a link of the overview's booking columns; null for any other link.
        /// </summary>
        public static BuchungListCriteria Parse(Uri uri)
        {
            const string prefix = "telrovik:" + SumColumnDefinition.Path + "?";
            if (uri == null || !uri.OriginalString.StartsWith(prefix, StringComparison.Ordinal))
                return null;
            var parameters = uri.OriginalString.Substring(prefix.Length).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : string.Empty);
            string Get(string name) => parameters.TryGetValue(name, out var value) && value.Length > 0 ? value : null;

            var criteria = new BuchungListCriteria
            {
                Type = (BasisDto.BasisType)Enum.Parse(typeof(BasisDto.BasisType), Get(UriParameterNames.Type)),
                Year = int.Parse(Get(UriParameterNames.Year))
            };
            if (Get(UriParameterNames.FromMonth) is string from)
                criteria.FromMonth = int.Parse(from);
            if (Get(UriParameterNames.UntilMonth) is string until)
                criteria.UntilMonth = int.Parse(until);
            if (Get(UriParameterNames.PlanstandId) is string planstandId)
                criteria.PlanstandId = int.Parse(planstandId);
            return criteria;
        }

        /// <summary>
        /// Limits the list to a group object of the overview (a Kostenstelle, Kostenträger or
        /// Projekt); other objects limit nothing.
        /// </summary>
        public void SetBaseObject(BusinessBaseObjectListDto baseObject)
        {
            switch (baseObject)
            {
                case KostenstelleListBaseDto kostenstelle:
                    Kostenstelle = kostenstelle;
                    break;
                case KostenträgerListBaseDto kostenträger:
                    Kostenträger = kostenträger;
                    break;
                case ProjektListBaseDto projekt:
                    Projekt = projekt;
                    break;
            }
        }

        public IEnumerable<BusinessBaseObjectListDto> BaseObjects => new BusinessBaseObjectListDto[] { Kostenart, Kostenstelle, Kostenträger, Projekt }.Where(o => o != null);

        public BasisDto Basis => new BasisDto(Type, Year);

        /// <summary>
        /// The bases the list is compared with: the other bases of its year, then its own of the
        /// year before; the first is the default.
        /// </summary>
        public BasisDto[] ComparisonBases => new[] { BasisDto.BasisType.Plan, BasisDto.BasisType.Ist, BasisDto.BasisType.Forecast }
            .Where(t => t != Type).Select(t => new BasisDto(t, Year))
            .Concat(new[] { new BasisDto(Type, Year - 1) }).ToArray();

        /// <summary>
        /// The bookings of the same base objects in the given months of another basis; the
        /// Planstand counts only for the list's own basis.
        /// </summary>
        public BuchungListCriteria ForBasis(BasisDto basis, int fromMonth, int untilMonth) => new BuchungListCriteria
        {
            Type = basis.Type,
            Year = basis.Year,
            FromMonth = fromMonth,
            UntilMonth = untilMonth,
            PlanstandId = basis.Equals(Basis) ? PlanstandId : null,
            Kostenart = Kostenart,
            Kostenstelle = Kostenstelle,
            Kostenträger = Kostenträger,
            Projekt = Projekt
        };
    }

    /// <summary>
    /// The bookings behind a value of the controlling overview. A booking opens in the editor
    /// dialog and is saved there; one of a Planstand, which the server no longer changes, is
    /// duplicated, replaced or cancelled instead (<see cref="Buchungsaktionen"/>).
    /// </summary>
    [CorrespondingView(typeof(BuchungList))]
    internal abstract class BuchungListViewModel<T> : ListViewModel<T>, IBuchungListPrintViewModel
        where T : BuchungDto
    {
        private readonly ControlItemsGenerator editorControlsGenerator = CreateEditorControlsGenerator();

        private decimal? headerSum;

        protected BuchungListViewModel(BuchungListCriteria criteria)
        {
            Criteria = criteria;
            BasisDto[] bases = criteria.ComparisonBases;
            Comparison = new ComparisonContainerWithZeitraum(this,
                basis => BuchungListViewModel.GetSum(criteria.ForBasis(basis, 1, 12)),
                basis => BuchungListViewModel.GetSum(criteria.ForBasis(basis, criteria.FromMonth, criteria.UntilMonth)),
                basis => SafeExecutor.ExecuteAsync(() => BuchungListViewModel.Create(criteria.ForBasis(basis, criteria.FromMonth, criteria.UntilMonth)).Open()),
                criteria.Year, bases[0], bases);
        }

        public BuchungListCriteria Criteria { get; }

        /// <summary>
        /// The basis the list's sums are compared with, the deviation's type (€ or %) and the
        /// basis's bookings; a saved view keeps basis and type.
        /// </summary>
        public ComparisonContainerWithZeitraum Comparison { get; }

        public override string Title => $"{base.Title} {Criteria.Year}";

        public override string Subtitle => $"{Criteria.ZeitraumVon:MMMM} – {Criteria.ZeitraumBis:MMMM yyyy}";

        public string HeaderTitle => Title;

        public string HeaderSubtitle => Subtitle;

        /// <summary>
        /// The sum of the list's basis in its whole year, loaded with the list.
        /// </summary>
        public decimal? HeaderSum
        {
            get => headerSum;
            private set
            {
                headerSum = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The list holds only the bookings of the period, so its sum is the period's.
        /// </summary>
        public decimal? HeaderSumZeitraum => ListDto == null ? null : SourceDtos.Sum(b => b.Betrag);

        public string FilterBaseObjects => string.Join(", ", Criteria.BaseObjects);

        public IEnumerable<string> FilterTags => Enumerable.Empty<string>();

        /// <summary>
        /// The Übernahme into the other basis (plan and forecast lists), else null.
        /// </summary>
        public UICommand TransferCommand { get; protected set; }

        /// <summary>
        /// The archived document of the selected booking (Istbuchungen), else null.
        /// </summary>
        public UICommand ArchiveCommand { get; protected set; }

        public override Task<ListDto> GetListDto(CancellationToken cancellationToken) => BuchungListViewModel.GetListDto(Criteria, ShowDeletedItems, cancellationToken);

        public override bool CanCreate(object parameter) => false;

        protected override bool CanDelete(object parameter) => SelectedDtos.Any() && !SelectedDtos.Any(Buchungsaktionen.IsShownOnly);

        public override bool CanDuplicate() => SelectedItem != null && !Buchungsaktionen.IsShownOnly(SelectedItem);

        public override void Duplicate()
        {
            Edit(Buchungsaktionen.CopyAsNew(SelectedItem));
        }

        protected override void OnListDtoChanged()
        {
            base.OnListDtoChanged();
            OnPropertyChanged(nameof(HeaderSumZeitraum));
            TransferCommand?.Requery();
        }

        /// <summary>
        /// Loads the bookings, then the year's sum of the list's basis and the sums of the
        /// comparison basis.
        /// </summary>
        public override async Task Load()
        {
            await base.Load();
            HeaderSum = await BuchungListViewModel.GetSum(Criteria.ForBasis(Criteria.Basis, 1, 12));
            await Comparison.RefreshAsync();
        }

        public override ViewModelSettings GetSettings()
        {
            var settings = base.GetSettings();
            Comparison.AddSettings(settings);
            return settings;
        }

        protected override void RestoreSettings(ViewModelSettings viewModelSettings)
        {
            base.RestoreSettings(viewModelSettings);
            Comparison.RestoreSettings(viewModelSettings);
        }

        protected override void OnSelectionChanged()
        {
            ArchiveCommand?.Requery();
        }

        protected override void OpenEditor()
        {
            T buchung = SelectedItem;
            if (buchung == null)
                return;
            if (Buchungsaktionen.IsShownOnly(buchung))
            {
                IsPreviewVisible = true;
                return;
            }
            if (!Buchungsaktionen.IsFrozen(buchung))
            {
                Edit(buchung);
                return;
            }

            var action = AskAction(buchung);
            string beschreibung = null;
            if (action == null || action != BuchungEditorDialogAction.Duplicate && !AskStornoBeschreibung(1, out beschreibung))
                return;
            var neu = Buchungsaktionen.CopyAsNew(buchung);
            bool Apply() => SafeExecutor.Execute(() => Buchungsaktionen.Apply(action.Value, buchung, neu, beschreibung, b => Buchungsaktionen.Save(b), Buchungsaktionen.Delete));
            if (action == BuchungEditorDialogAction.Storno)
            {
                Apply();
                RefreshLists();
            }
            else
            {
                Edit(neu, Apply);
            }
        }

        /// <summary>
        /// Edits the booking in a dialog that saves it on OK; one the person may not change is
        /// shown read-only.
        /// </summary>
        private void Edit(T buchung, Func<bool> save = null)
        {
            new EditorDialogViewModel<T>(buchung, editorControlsGenerator,
                save ?? (() => !buchung.IsWritable || SafeExecutor.Execute(() => buchung.Id = Buchungsaktionen.Save(buchung)))).ShowDialog(this);
            RefreshLists();
        }

        private BuchungEditorDialogAction? AskAction(T buchung)
        {
            BuchungEditorDialogAction? action = null;
            var dialog = new TaskDialog
            {
                Caption = "Buchung eines Planstands",
                InstructionText = $"Die Buchung gehört zum Planstand vom {((PlanungsbuchungDto)(BuchungDto)buchung).PlanstandDatum:d} und kann nicht mehr geändert werden.",
                Text = "Was möchten Sie tun?",
                StandardButtons = TaskDialogStandardButtons.Cancel
            };
            foreach (var (value, text, instruction) in new[]
            {
                (BuchungEditorDialogAction.Duplicate, "Duplizieren", "Eine neue Buchung mit ihren Werten anlegen"),
                (BuchungEditorDialogAction.Replace, "Ersetzen", "Die Buchung stornieren und eine neue mit geänderten Werten anlegen"),
                (BuchungEditorDialogAction.Storno, "Stornieren", "Die Buchung durch eine Gegenbuchung aufheben")
            })
                dialog.WithButton(new TaskDialogCommandLink(value.ToString(), text, instruction), d =>
                {
                    action = value;
                    d.Close(TaskDialogResult.Ok);
                });
            return ShowDialog(dialog) == TaskDialogResult.Ok ? action : null;
        }

        /// <summary>
        /// Asks for the description of the Storno of the given number of bookings.
        /// </summary>
        private bool AskStornoBeschreibung(int count, out string beschreibung)
        {
            var storno = new StornoDto();
            var dialog = new EditorDialogViewModel<StornoDto>(storno, new ControlItemsGenerator(), () => true)
            {
                Title = count == 1 ? "Buchung stornieren" : $"{count} Buchungen stornieren"
            };
            bool confirmed = dialog.ShowDialog(this) == true;
            beschreibung = storno.Beschreibung;
            return confirmed;
        }

        /// <summary>
        /// Bookings of a Planstand are cancelled with a Storno, for which a description is asked;
        /// the others are deleted after the usual question.
        /// </summary>
        protected override void Delete()
        {
            T[] buchungen = SelectedDtos.ToArray();
            int frozen = buchungen.Count(Buchungsaktionen.IsFrozen);
            if (frozen == 0)
            {
                base.Delete();
                return;
            }
            if (!AskStornoBeschreibung(frozen, out var beschreibung))
                return;
            using (new WaitCursor())
                SafeExecutor.Execute(() =>
                {
                    foreach (T buchung in buchungen)
                        Buchungsaktionen.Delete(buchung, beschreibung);
                });
            RefreshLists();
        }

        protected override string GetDeleteDialogText(IEnumerable<T> itemsToDelete) => itemsToDelete.Count() == 1
            ? $"Möchten Sie die Buchung „{itemsToDelete.First().Text}“ über {itemsToDelete.First().Betrag:c} wirklich löschen?"
            : base.GetDeleteDialogText(itemsToDelete);

        protected override void DeleteItem(int id)
        {
            Buchungsaktionen.Delete(SourceDtos.First(b => b.Id == id), null);
        }

        /// <summary>
        /// The fields of the editor dialog: the base objects chosen from those of the person, an
        /// Istbuchung's Belegnummer with its invoice and related bookings.
        /// </summary>
        private static ControlItemsGenerator CreateEditorControlsGenerator()
        {
            var generator = new ControlItemsGenerator();
            ControlItemPropertyConfiguration<BuchungDto>.ForProperty(generator, b => b.Kostenart)
                .WithItemsSource(() => BaseObjectsProvider.Current.GetBaseObjects().Kostenarten.OfType<KostenartListDto>());
            ControlItemPropertyConfiguration<BuchungDto>.ForProperty(generator, b => b.Kostenstelle)
                .WithItemsSource(() => BaseObjectsProvider.Current.GetBaseObjects().Kostenstellen.OfType<KostenstelleListDto>());
            ControlItemPropertyConfiguration<BuchungDto>.ForProperty(generator, b => b.Kostenträger)
                .WithItemsSource(() => BaseObjectsProvider.Current.GetBaseObjects().Kostenträger.OfType<KostenträgerListDto>());
            ControlItemPropertyConfiguration<BuchungDto>.ForProperty(generator, b => b.Projekt)
                .WithItemsSource(() => BaseObjectsProvider.Current.GetBaseObjects().Projekte.OfType<ProjektListDto>());
            ControlItemPropertyConfiguration<BuchungDto>.ForProperty(generator, b => b.Tags).ReadOnly();
            ControlItemPropertyConfiguration<PlanungsbuchungDto>.ForProperty(generator, b => b.PlanstandDatum).ReadOnly();
            ControlItemPropertyConfiguration<IstbuchungDto>.ForProperty(generator, b => b.Belegnummer).As<SequenznummerControlItem>();
            foreach (string group in new[] { "Stammdaten", "Beleg" })
                generator.DisplayGroupConfigurations[group] = new DisplayGroupAttributeConfiguration { ReadOnlyCondition = o => !((Dto)o).IsWritable };
            return generator;
        }
    }

    /// <summary>
    /// A list of plan or forecast bookings, whose bookings are carried into the other basis with
    /// <see cref="Transfer"/>; the list has to be limited to a Kostenart.
    /// </summary>
    internal abstract class PlanungsbuchungList<T> : BuchungListViewModel<T>, ITransferableViewModel
        where T : PlanungsbuchungDto
    {
        protected PlanungsbuchungList(BuchungListCriteria criteria) : base(criteria)
        {
            TransferCommand = new UICommand($"In {(IsForecast ? "den Plan" : "den Forecast")} übernehmen",
                _ => new Transfer(this, SelectedDtos.Select(b => b.Id)).ShowDialog(this), _ => CurrentKostenart != null && SourceDtos.Any());
        }

        public KostenartListDto CurrentKostenart => Criteria.Kostenart as KostenartListDto;

        public KostenstelleListBaseDto CurrentKostenstelle => Criteria.Kostenstelle;

        public KostenträgerListBaseDto CurrentKostenträger => Criteria.Kostenträger;

        public ProjektListBaseDto CurrentProjekt => Criteria.Projekt;

        public DateTime From => Criteria.ZeitraumVon;

        public DateTime Until => Criteria.ZeitraumBis;

        public abstract bool IsForecast { get; }

        public PlanungsbuchungListDto PlanungsbuchungListDto => ListDto as PlanungsbuchungListDto;
    }

    internal static class BuchungListViewModel
    {
        /// <summary>
        /// The list of the criteria's basis type.
        /// </summary>
        public static DocumentViewModel Create(BuchungListCriteria criteria)
        {
            switch (criteria.Type)
            {
                case BasisDto.BasisType.Ist:
                    return new IstbuchungList(criteria);
                case BasisDto.BasisType.Plan:
                    return new PlanbuchungList(criteria);
                case BasisDto.BasisType.Forecast:
                    return new ForecastbuchungList(criteria);
                default:
                    throw new ArgumentOutOfRangeException(nameof(criteria), criteria.Type, "Für diese Basis gibt es keine Buchungsliste.");
            }
        }

        /// <summary>
        /// The bookings of the criteria as their list loads them; null for a basis without bookings.
        /// </summary>
        public static async Task<ListDto> GetListDto(BuchungListCriteria c, bool showDeletedItems, CancellationToken cancellationToken)
        {
            switch (c.Type)
            {
                case BasisDto.BasisType.Ist:
                    return await Service.Instance.Client.GetIstbuchungListAsync(c.Kostenart, c.Kostenstelle, c.Kostenträger, c.Projekt,
                        c.ZeitraumVon, c.ZeitraumBis, null, null, null, null, cancellationToken);
                case BasisDto.BasisType.Plan:
                    return await Service.Instance.Client.GetPlanbuchungListAsync(c.Kostenart, c.Kostenstelle, c.Kostenträger, c.Projekt,
                        c.ZeitraumVon, c.ZeitraumBis, c.PlanstandId, null, null, null, showDeletedItems, null, cancellationToken);
                case BasisDto.BasisType.Forecast:
                    return await Service.Instance.Client.GetForecastbuchungListAsync(c.Kostenart, c.Kostenstelle, c.Kostenträger, c.Projekt,
                        c.ZeitraumVon, c.ZeitraumBis, c.PlanstandId, null, null, null, showDeletedItems, null, cancellationToken);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The sum of the criteria's bookings; null for a basis without bookings.
        /// </summary>
        public static async Task<decimal?> GetSum(BuchungListCriteria criteria) =>
            (await GetListDto(criteria, false, CancellationToken.None))?.List?.OfType<BuchungDto>().Sum(b => b.Betrag);
    }

    internal class IstbuchungList : BuchungListViewModel<IstbuchungDto>
    {
        public IstbuchungList(BuchungListCriteria criteria) : base(criteria)
        {
            ArchiveCommand = new UICommand("Archivdokument öffnen", _ => OpenArchivdokument(), _ => SelectedItem != null);
        }

        private void OpenArchivdokument()
        {
            IstbuchungDto buchung = SelectedItem;
            ArchiveClient.SafeOpen(() => Service.Instance.Client.GetArchiveDataForIstbuchung(buchung));
        }
    }

    internal class PlanbuchungList : PlanungsbuchungList<PlanbuchungDto>
    {
        public PlanbuchungList(BuchungListCriteria criteria) : base(criteria)
        {
        }

        public override bool IsForecast => false;
    }

    internal class ForecastbuchungList : PlanungsbuchungList<ForecastbuchungDto>
    {
        public ForecastbuchungList(BuchungListCriteria criteria) : base(criteria)
        {
        }

        public override bool IsForecast => true;
    }
}
