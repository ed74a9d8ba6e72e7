/*
 * Wires list screens to the shared service client. The list control hands printing, print headers
 * and Excel export on to its inner ListElement, while the view models below fetch, save and delete
 * Kostenart, Kostenträger, Leistungsgruppe and Leistungstyp records through
 * Service.Instance.Client. TreeMenuItem attributes place each screen in the menu. DialogOpener
 * builds a minimal editor, awaits its Load under a wait cursor, and only then shows it as a
 * dialog. LeistungsgruppeList keeps one cached Kostenträger array that OnListDtoChanged refreshes
 * in the background and the Kostenträgers property fills synchronously when still empty, so the
 * column picker reads the same data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.ToolWindows.TreeMenu;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Extensions;
using Telrovik.Shared;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telrovik.Client.Presentation.Export;
using System;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.WpfHelpers;
using System.ServiceModel;

namespace Telrovik.Client.Business.Base
{
    public partial class BusinessBaseObjectListControl : IPrintable, IExcelExportable
    {
        public BusinessBaseObjectListControl()
        {
            InitializeComponent();
            // Adds a "Numbers" clipboard format: copied grid items are unwrapped from
            // ExpandableWrapper, cast to BusinessBaseObjectListDto, and their Nummer values are
            // joined with single spaces. Items that are not such DTOs, or that have a null Nummer,
            // are dropped, so copying rows numbered 10, null and 12 yields "10 12".
            ListElement.FilterDataGridItems.AddClipboardFormat("Numbers", e => string.Join(" ", e.Select(i => ((i as ExpandableWrapper)?.Object as BusinessBaseObjectListDto)?.Nummer).Where(i => i != null)));
        }

        /// <summary>
        /// Every print and export member casts ListElement to the interface and forwards the call,
        /// so this control keeps no print or export state of its own.
        /// </summary>
        public bool RepeatTableHeaders => ((IPrintable) ListElement).RepeatTableHeaders;

        public Task ExportToExcel() => ((IExcelExportable)ListElement).ExportToExcel();

        FlowDocument IPrintable.GetFlowDocument(IEnumerable<PrintOption> printOptions, Size pageSize, System.Printing.PageOrientation pageOrientation) => ((IPrintable)ListElement).GetFlowDocument(printOptions, pageSize, pageOrientation);

        Action<System.Windows.Media.DrawingContext, Rect, int, int> IPrintable.GetPrintHeader(FlowDocument document, double maxWidth, out double headerHeight) => ((IPrintable)ListElement).GetPrintHeader(document, maxWidth, out headerHeight);

        IEnumerable<PrintOption> IPrintable.GetPrintOptions() => ((IPrintable)ListElement).GetPrintOptions();

        private void ToolbarButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Clicking a toolbar button gives focus back to this control.
            Focus();
        }
    }

    public class BusinessBaseObjectListSettings : Settings.ViewModelSettings.ViewModelSettings
    {
        public bool IsTreeViewEnabled { get; set; }
    }

    /// <summary>
    /// The new() constraint lets each Open call build a fresh editor instance rather than reuse an
    /// old one.
    /// </summary>
    internal class DialogOpener<T> : IOpenable where T : MinimalListEditorViewModel, new()
    {
        public async Task Open()
        {
            var vm = new T();
            // Load is awaited inside the WaitCursor scope, so the cursor is disposed once loading
            // ends or throws, and the dialog is shown only after the data is loaded.
            using (new WaitCursor())
                await vm.Load();
            vm.ShowDialog(this);
        }
    }


    [TreeMenuItem("Kostenarten", "Grundobjekte", Order = 1)]
    [HelpPage("Kostenarten")]
    internal sealed class KostenartListViewModel : BusinessBaseObjectList<KostenartPreviewBaseDto, KostenartBaseDto, KontengruppeDto, KostenartDto, KostenartEditorViewModel>
    {
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            // ShowDeletedItems is passed through, so whether deleted entries come back follows the
            // list's own flag.
            return await Service.Instance.Client.GetKostenartPreviewListAsync(ShowDeletedItems, cancellationToken);

        }

        /// <summary>
        /// Delete maps directly onto the service call that takes the item's int id.
        /// </summary>
        protected override Action<int> Delete => Service.Instance.Client.DeleteKostenart;
    }


    [TreeMenuItem("Kostenträger", "Grundobjekte", Order = 3)]
    [HelpPage("Kostenträger")]
    internal class KostenträgerListViewModel : BusinessBaseObjectList<KostenträgerPreviewBaseDto, KostenträgerBaseDto, GeschäftsfeldDto, KostenträgerDto, KostenträgerEditorViewModel>
    {
        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            return await Service.Instance.Client.GetKostenträgerPreviewListAsync(ShowDeletedItems, cancellationToken);
        }

        protected override Action<int> Delete => Service.Instance.Client.DeleteKostenträger;
    }

    [TreeMenuItem("Leistungsgruppen", "Grundobjekte", Order = 6, RequiredFunction = FunctionConstants.StammdatenBearbeiten)]
    [RequiredModule(LicenseModule.Controlling)]
    [HelpPage("Leistungsgruppe")]
    internal class LeistungsgruppeList : EditableListViewModel<LeistungsgruppeDto>
    {
        private IEnumerable<KostenträgerListDto> kostenträgers;

        public LeistungsgruppeList()
        {
            // Suggestions for NameHauptgruppe are the distinct non-empty names already in the
            // loaded list, and AllowOtherValues lets the user type a new one.
            HasProperty(l => l.NameHauptgruppe)
                .WithItemsSource(() => ListDto.List.OfType<LeistungsgruppeDto>().Where(e => !e.NameHauptgruppe.IsEmpty()).Select(e => e.NameHauptgruppe).Distinct())
                .AllowOtherValues();
            // The Kostenträger column offers the cached list and is revalidated when
            // NameHauptgruppe changes, because CheckKostenträgers compares only rows in the same
            // Hauptgruppe. It is hidden while the row's Id is 0.
            HasProperty(l => l.Kostenträger).WithItemsSource(() => Kostenträgers).DependsOn(e => e.NameHauptgruppe).OnValidate(CheckKostenträgers)
                .HiddenWhen(e => e.Id == 0);
        }

        public override async Task<ListDto> GetListDto(CancellationToken cancellationToken)
        {
            return await Service.Instance.Client.GetLeistungsgruppeListAsync(cancellationToken);
        }

        protected override void DeleteItem(int id)
        {
            Service.Instance.Client.DeleteLeistungsgruppe(id);
        }

        protected override int InternalSave(LeistungsgruppeDto sourceObject)
        {
            return Service.Instance.Client.SaveLeistungsgruppe(sourceObject);
        }

        public override object Icon => "LeistungsgruppeIcon";

        protected override void OnListDtoChanged()
        {
            base.OnListDtoChanged();

            // The refresh is not awaited. OnlyOnRanToCompletion means a faulted or cancelled call
            // leaves the previous array, or null, in place, and the Kostenträgers getter then
            // loads it synchronously on demand.
            Service.Instance.Client.GetKostenträgerPreviewListAsync(false, null).ContinueWith(t => kostenträgers = t.Result.Objects.OfType<KostenträgerPreviewDto>().Select(k => new KostenträgerListDto
            {
                Buchungssperre = k.Buchungssperre,
                Id = k.Id,
                IsDeleted = k.IsDeleted,
                IsWritable = k.IsWritable,
                Name = k.Name,
                Nummer = k.Nummer,
                ParentId = k.ParentId,
                Planungssperre = k.Planungssperre
            }).ToArray(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Loads on first access with a blocking call. A CommunicationException keeps the cache
        /// null, so callers receive null and the next access tries again.
        /// </summary>
        private IEnumerable<KostenträgerListDto> Kostenträgers
        {
            get
            {
                if (kostenträgers == null)
                {
                    try
                    {
                        kostenträgers = Service.Instance.Client.GetKostenträgerPreviewList(false).Objects.OfType<KostenträgerPreviewDto>().Select(k => new KostenträgerListDto
                        {
                            Buchungssperre = k.Buchungssperre,
                            Id = k.Id,
                            IsDeleted = k.IsDeleted,
                            IsWritable = k.IsWritable,
                            Name = k.Name,
                            Nummer = k.Nummer,
                            ParentId = k.ParentId,
                            Planungssperre = k.Planungssperre
                        }).ToArray();
                    }
                    catch (CommunicationException)
                    {
                        kostenträgers = null;
                    }
                }

                return kostenträgers;
            }
        }

        /// <summary>
        /// Collects every (Leistungsgruppe, Kostenträger) pair from other rows with the same
        /// NameHauptgruppe, joins them on Kostenträger Id with the rows's own entries, and yields
        /// one message per clash. Example: rows 1 and 2 both in Hauptgruppe "X", both holding
        /// Kostenträger Id 7; validating row 2 returns one message naming row 1.
        /// </summary>
        private IEnumerable<string> CheckKostenträgers(LeistungsgruppeDto dto)
        {
            var temp = SourceDtos.Where(e => e.NameHauptgruppe == dto.NameHauptgruppe && e.Id != dto.Id).SelectMany(l => l.Kostenträger.Select(k => new { Leistungsgruppe = l, Kostenträger = k }));
            return dto.Kostenträger.Join(temp, k => k.Id, l => l.Kostenträger.Id, (k, l) => $"Der Kostenträger {k} ist bereits der Leistungsgruppe {l.Leistungsgruppe.Name} zugeordnet.");
        }
    }

    [HelpPage("Leistungstyp")]
    internal class LeistungstypListEditorViewModel : MinimalListEditorViewModel<LeistungstypDto>
    {
        /// <summary>
        /// The Leistungstyp list is loaded and saved as a whole, not item by item.
        /// </summary>
        protected override Task<IEnumerable<LeistungstypDto>> GetList()
        {
            return Service.Instance.Client.GetLeistungstypsAsync();
        }

        protected override Task SaveList(IEnumerable<LeistungstypDto> sourceObjects)
        {
            return Service.Instance.Client.SaveLeistungstypsAsync(sourceObjects);
        }

        /// <summary>
        /// The nested class lets a TreeMenuItem attribute add a menu entry that opens this editor
        /// through the generic DialogOpener.
        /// </summary>
        [TreeMenuItem("Leistungstypen", "Stammdaten", RequiredFunction = FunctionConstants.StammdatenBearbeiten)]
        public class DialogOpener : Business.Base.DialogOpener<LeistungstypListEditorViewModel>
        {
        }
    }
}
