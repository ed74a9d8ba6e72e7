using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Rechnung.Controls;
using Telrovik.Client.Business.Rechnung.Controls.WorkflowStatus;
using Telrovik.Client.Business.Rechnung.Preview;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Prompt;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Rechnung
{
    /// <summary>
    /// Editor for an invoice: header data, payment terms and Aufteilungen, with the history and the
    /// latest invoices of the same Kreditor in the preview.
    /// </summary>
    [HelpPage("Rechnungskopfdaten")]
    [CorrespondingView(typeof(RechnungEditor))]
    internal sealed class RechnungEditorViewModel : EditorViewModel<RechnungDto, RechnungEditorDto>
    {
        private AufteilungCollection aufteilungCollection;
        private RechnungPreviewTabControlViewModel previewTabControl;
        private bool isRechnungElementFocused = true;
        private bool isAuteilungElementFocused;

        public RechnungEditorViewModel(int id) : base(id)
        {
            HasProperty(r => r.Skontogrenzen).As<ZahlungsbedingungenControlItem>();
            HasProperty(r => r.Zahlungsfrist).Hidden();
            HasProperty(r => r.IsNetto).As<BruttoNettoControlItem>();
            HasProperty(r => r.Notiz).As<NotizControlItem>();
            HasProperty(r => r.Abteilung).WithItemsSource(() => EditorDto.Kostenstellen);
            HasProperty(r => r.Verantwortlicher).WithItemsSource(() => EditorDto.People);
            HasProperty(r => r.Aufteilungen).Hidden();
            HasProperty(r => r.Tags).WithItemsSource(() => EditorDto.RechnungTags.Select(t => new Telrovik.BusinessObjects.Business.TagDto { Name = t })).As<Presentation.Editor.ControlItems.TagsItem>();
            SetKreditorCommand = new RelayCommand(_ => SetKreditor(), _ => Id != 0 && !IsChanged);
            DeferCommand = new RelayCommand(_ => Defer(), _ => CanRunWorkflowAction && RechnungWorkflowActions.GetStatus(SourceObject) is WorkflowStatusType.None or WorkflowStatusType.Prüfungen);
            RevertDeferCommand = new RelayCommand(_ => RunWorkflowAction(() => Service.Instance.Client.RevertDeferRechnung(Id)), _ => Id != 0 && SourceObject?.RückstellungInfo != null);
            RejectCommand = new RelayCommand(_ => Reject(), _ => CanRunWorkflowAction && SourceObject.CanRestartOrRejectRechnung);
            RestartCommand = new RelayCommand(_ => Restart(), _ => CanRunWorkflowAction && SourceObject.CanRestartOrRejectRechnung);

            PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(SourceObject))
                {
                    AufteilungCollection = SourceObject == null ? null : new AufteilungCollection(this);
                }
            };
        }

        protected override Func<int, RechnungEditorDto> Get => Service.Instance.Client.GetRechnung;

        protected override int SaveInternal() => Service.Instance.Client.SaveRechnung(SourceObject);

        /// <summary>
        /// Invoices are not deleted but rejected; the editor reports this as a failed delete.
        /// </summary>
        protected override void Delete() => throw new System.ServiceModel.FaultException("Rechnungen können nicht gelöscht werden. Weisen Sie die Rechnung stattdessen ab.");

        /// <summary>
        /// Sets another Kreditor in the <see cref="KreditorSetter"/> and loads the invoice again;
        /// only for a saved invoice without unsaved changes, which the reload would discard.
        /// </summary>
        public System.Windows.Input.ICommand SetKreditorCommand { get; }

        private async void SetKreditor()
        {
            if (new KreditorSetter(SourceObject).ShowDialog(this) == true)
                await Common.SafeExecutor.ExecuteAsync(Load);
        }

        /// <summary>
        /// Defers the invoice with a comment and an optional date up to 90 days ahead.
        /// </summary>
        public ICommand DeferCommand { get; }

        public ICommand RevertDeferCommand { get; }

        /// <summary>
        /// Rejects the invoice with a comment; invoices are rejected instead of deleted.
        /// </summary>
        public ICommand RejectCommand { get; }

        /// <summary>
        /// Sends a falsely checked invoice back to the start of the workflow.
        /// </summary>
        public ICommand RestartCommand { get; }

        /// <summary>
        /// The notes on the invoice's state in the workflow and on its duplicates, shown above the
        /// Aufteilungen.
        /// </summary>
        protected override IEnumerable<Annotation> GetAnnotations()
        {
            var rechnung = SourceObject;
            var result = base.GetAnnotations().ToList();
            if (rechnung == null)
                return result;
            switch (RechnungWorkflowActions.GetStatus(rechnung))
            {
                case WorkflowStatusType.RechnungAbgewiesen:
                    result.Add(new AnnotationAbgewiesen(rechnung.RejectedInfo));
                    break;
                case WorkflowStatusType.RechnungAnFiBuÜbermittelt:
                    result.Add(new AnnotationCompleted(rechnung));
                    break;
                case WorkflowStatusType.RechnungFalschGeprüft:
                    result.Add(new AnnotationFalschGeprüft(RechnungWorkflowActions.GetFalschGeprüftMessage(rechnung))
                    {
                        CanRestartOrRejectRechnung = rechnung.CanRestartOrRejectRechnung,
                        RestartRechnungCommand = RestartCommand,
                        RejectRechnungCommand = RejectCommand
                    });
                    break;
                case WorkflowStatusType.RechnungZurückgestellt:
                    result.Add(new AnnotationZurückgestellt(rechnung.RückstellungInfo, RevertDeferCommand));
                    break;
            }
            // A duplicate that was rejected tells by whom, when and why.
            foreach (var duplicate in EditorDto.Duplicates ?? Enumerable.Empty<RechnungPreviewDto>())
                result.Add(new AnnotationDuplicate($"Die Rechnung {duplicate.Sequenznummer} vom {duplicate.Rechnungsdatum:d} hat dieselbe Rechnungsnummer und denselben Kreditor.",
                    duplicate.RejectedInfo == null ? null : $"Abgewiesen von {duplicate.RejectedInfo.Person} am {duplicate.RejectedInfo.Datum:d}: {duplicate.RejectedInfo.Kommentar}"));
            return result;
        }

        /// <summary>
        /// The workflow actions change the saved invoice and load it again, so unsaved changes
        /// would be lost.
        /// </summary>
        private bool CanRunWorkflowAction => Id != 0 && !IsChanged && SourceObject != null;

        private void Defer()
        {
            var frist = new PromptDialogDatePicker { Label = "Zurückstellen bis (optional):", MinDate = DateTime.Today.AddDays(1), MaxDate = DateTime.Today.AddDays(90) };
            AskAndRunWorkflowAction("Zurückstellen", "Rechnung zurückstellen",
                "Die Rechnung wird bis zum angegebenen Datum, höchstens 90 Tage, oder bis zur Aufhebung der Rückstellung aus der Bearbeitung genommen.",
                true, kommentar => Service.Instance.Client.DeferRechnung(Id, kommentar, frist.Value), frist);
        }

        private void Reject() =>
            AskAndRunWorkflowAction("Abweisen", "Rechnung abweisen", "Die Rechnung wird abgewiesen und ihr Rechnungslauf abgeschlossen.",
                true, kommentar => Service.Instance.Client.RejectRechnung(Id, kommentar));

        private void Restart() =>
            AskAndRunWorkflowAction("Neu starten", "Rechnung neu starten", "Die Prüfungsergebnisse werden aufgehoben und die Rechnung beginnt den Workflow von vorn.",
                false, kommentar => Service.Instance.Client.RestartRechnung(Id, kommentar));

        /// <summary>
        /// Asks for the action's comment (after the given controls) in a dialog whose button is
        /// named as its caption, and runs the action when it is confirmed.
        /// </summary>
        private void AskAndRunWorkflowAction(string caption, string instructionText, string text, bool isKommentarRequired, Action<string> action, params PromptDialogControl[] controls)
        {
            var dialog = new RechnungPromptDialog { Caption = caption, InstructionText = instructionText, Text = text, ActionText = caption, Controls = controls }
                .WithKommentar(isKommentarRequired, out var kommentar);
            if (dialog.ShowDialog(this) == true)
                RunWorkflowAction(() => action(kommentar.Value));
        }

        /// <summary>
        /// Runs the server's workflow action and loads the invoice again, also after a failure,
        /// which may have changed part of it.
        /// </summary>
        private async void RunWorkflowAction(Action action)
        {
            using (new WaitCursor())
                SafeExecutor.Execute(action);
            await SafeExecutor.ExecuteAsync(Load);
        }

        public AufteilungCollection AufteilungCollection
        {
            get => aufteilungCollection;
            private set
            {
                aufteilungCollection = value;
                OnPropertyChanged(nameof(AufteilungCollection));
            }
        }

        /// <summary>
        /// The preview tabs (history of the invoice and of the Aufteilung, latest invoices), made on
        /// first use.
        /// </summary>
        public RechnungPreviewTabControlViewModel PreviewTabControl => previewTabControl ??= new RechnungPreviewTabControlViewModel(this);

        public bool IsRechnungElementFocused
        {
            get => isRechnungElementFocused;
            set
            {
                if (isRechnungElementFocused == value)
                    return;
                isRechnungElementFocused = value;
                OnPropertyChanged(nameof(IsRechnungElementFocused));
            }
        }

        public bool IsAuteilungElementFocused
        {
            get => isAuteilungElementFocused;
            set
            {
                if (isAuteilungElementFocused == value)
                    return;
                isAuteilungElementFocused = value;
                OnPropertyChanged(nameof(IsAuteilungElementFocused));
            }
        }

        internal void OnAufteilungenChanged(IEnumerable<AufteilungDto> aufteilungen)
        {
            SourceObject.Aufteilungen = aufteilungen;
            IsChanged = true;
        }

        /// <summary>
        /// Takes over the header data of another invoice: booking text, department, person
        /// responsible, payment terms, brutto/netto and tags. Kreditor, number, date and amount stay.
        /// </summary>
        public void ApplyKopfdaten(RechnungPreviewDto rechnung)
        {
            SourceObject.Buchungstext = rechnung.Buchungstext;
            SourceObject.Abteilung = rechnung.Abteilung;
            SourceObject.Verantwortlicher = rechnung.Verantwortlicher;
            SourceObject.Zahlungsfrist = rechnung.Zahlungsfrist;
            SourceObject.Skontogrenzen = rechnung.Skontogrenzen?
                .Select(s => new SkontogrenzeDto { Tage = s.Tage, SkontoProzent = s.SkontoProzent })
                .ToArray();
            SourceObject.IsNetto = rechnung.IsNetto;
            SourceObject.Tags = rechnung.Tags?.ToArray();
            IsChanged = true;
        }

        public override void OnClosed()
        {
            previewTabControl?.Dispose();
            base.OnClosed();
        }
    }
}
