/*
 * Dialog view model for copying bookings from one plan basis to another. The user picks a source
 * and a target, which default to Plan and Forecast of the current year. The confirm action checks
 * the choice, then loads the bookings that cannot be copied. If there are any, the dialog closes
 * and that list opens. Otherwise the dialog closes and the copy runs behind a cancellable progress
 * dialog, after which listeners for BuchungDto changes are notified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Common;
using Telrovik.Client.Common.Changes;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.ComponentModel.DataAnnotations;
using BasisDto = Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    [CorrespondingView(typeof(FullTransferWindow))]
    [HelpPage("Planübernahme")]
    class FullTransfer : DialogViewModel
    {
        /// <summary>
        /// Erlaubt das UI zu sperren und entsperren.
        /// </summary>
        public bool WindowIsEnabled
        {
            // Bound by the view to lock the whole dialog while loading runs.
            get => windowIsEnabled;
            set
            {
                if (windowIsEnabled == value)
                {
                    return;
                }

                windowIsEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gibt das ausgewählte Quell-Basisobjekt wieder.
        /// </summary>
        [Required]
        public BasisDto From
        {
            get => from;
            set
            {
                // Uses the == operator of BasisDto, so a value that compares equal raises no
                // change.
                if (from == value)
                {
                    return;
                }
                from = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gibt das ausgewählte Ziel-Basisobjekt wieder.
        /// </summary>
        [Required]
        public BasisDto To
        {
            get => to;
            set
            {
                if (to == value)
                {
                    return;
                }
                to = value;
                OnPropertyChanged();
            }
        }

      
        #region Backing fields
        private bool windowIsEnabled = true;
        /// <summary>
        /// Both defaults take the year from the local clock when the dialog is created.
        /// </summary>
        private BasisDto from = new BasisDto(BasisDto.BasisType.Plan, DateTime.Now.Year);
        private BasisDto to = new BasisDto(BasisDto.BasisType.Forecast, DateTime.Now.Year);
        #endregion

        /// <summary>
        /// Gibt an, dass die Buchungen übertragen werden sollen
        /// </summary>
        protected async override void DefaultAction(object parameter)
        {
            // Checks run in order: missing choice, identical choice, then Ist on either side; each
            // one shows an error and keeps the dialog open.
            if (From == null || To == null)
            {
                ShowError("Bitte wählen Sie eine Quelle und ein Ziel aus.");
                return;
            }

            if (From == To)
            {
                ShowError("Quelle und Ziel dürfen nicht identisch sein.");
                return;
            }

            if (From.Type == BasisDto.BasisType.Ist || To.Type == BasisDto.BasisType.Ist)
            {
                // The wording depends on the target: Plan to Ist gives "in", and Ist to Forecast
                // gives "von". If both sides are Ist, the target check wins and the text uses
                // "in".
                ShowError($"Eine Übernahme ist nur {(To.Type == BasisDto.BasisType.Ist ? "in" : "von")} Plan und Forecast möglich.");

                return;
            }

            // The UI is locked before any service call so the user cannot start a second run.
            WindowIsEnabled = false;

            // When the executor returns false, the dialog is closed by the block below instead of
            // staying open in its locked state.
            if (!await SafeExecutor.ExecuteAsync(async () =>
            {
                // The wait cursor stays up while the list loads and while the chosen branch runs.
                using (new WaitCursor())
                {
                    var vm = new NonTransferableList(this);
                    await vm.Load();

                    // Any booking that cannot be copied blocks the direct copy; the user sees that
                    // list instead of having those bookings skipped silently.
                    if (vm.SourceObjects.Count > 0)
                    {
                        // Dialog schließen
                        CloseAction();

                        // Liste von Buchungen, die nicht übertragen werden können, als eigenen Tab öffnen
                        await vm.Open();
                    }
                    else
                    {
                        // Dialog schließen
                        CloseAction();

                        // Buchungen übertragen
                        vm.Transfer();
                    }
                }
            }))
            {
                // Closes the dialog on the failure path, so the window is not left open and
                // disabled.
                CloseAction();
            }

        }

        /// <summary>
        /// Static so the nested list class and other callers can show the same modal error box with
        /// the "Fehler" caption and the Hand icon.
        /// </summary>
        internal static void ShowError(string message)
        {
            System.Windows.MessageBox.Show(message, "Fehler", MessageBoxButton.OK, MessageBoxImage.Hand);
        }


        /// <summary>
        /// Specializes the shared list of bookings that cannot be copied. It captures source and
        /// target when it is created, so later changes to From or To do not affect it.
        /// </summary>
        private class NonTransferableList : Telrovik.Client.Business.Controlling.Finanzcontrolling.NonTransferableList
        {
            private readonly BasisDto from;
            private readonly BasisDto to;

            public NonTransferableList(FullTransfer source) : base(source.From, source.To)
            {
                this.from = source.From;
                this.to = source.To;
            }

            /// <summary>
            /// Asks the service only for bookings that cannot be copied between the captured source
            /// and target.
            /// </summary>
            protected override Task<IEnumerable<PlanungsbuchungDto>> GetBuchungen()
            {
                return Service.Instance.Client.GetNonTransferableBuchungenAsync(from, to);
            }

            /// <summary>
            /// Runs the copy with an indeterminate progress dialog whose only button is Cancel, and
            /// passes IgnoreKTr from the base list to the service.
            /// </summary>
            public override void Transfer()
            {
                var taskDialog = new TaskDialog
                {
                    Caption = "Buchungen übernehmen",
                    InstructionText = "Die Buchungen werden übernommen",
                    Text = "Dieser Vorgang kann einige Zeit in Anspruch nehmen.",
                    StandardButtons = TaskDialogStandardButtons.Cancel,
                    ProgressBar = new TaskDialogProgressBar
                    {
                        State = TaskDialogProgressBarState.Marquee
                    }
                };

                //Übertragung muss abbrechbar sein.
                var ctSource = new CancellationTokenSource();

                // A cancel skips the change notification and ends quietly. A FaultException from
                // the service becomes an error dialog. Any other exception leaves this method.
                try
                {
                    // ShowWithTask gets the token source so the Cancel button can stop the running
                    // copy.
                    taskDialog.ShowWithTask(Service.Instance.Client.CopyBuchungenAsync(from, to, IgnoreKTr), ctSource);
                    //Wurde Buchung im Forecast angelegt, muss benachrichtigt werden, um Seite neu aufzubauen
                    ChangeNotificationCenter<BuchungDto>.Instance.Notify(this, typeof(FullTransfer));

                }
                catch (OperationCanceledException)
                {
                    // Ausführung abgebrochen
                }
                catch (FaultException ex)
                {
                    // The service's fault message is shown as the dialog text so the user sees the
                    // reason given by the server.
                    var taskDialogError = new TaskDialog()
                    {
                        Caption = "Fehler",
                        Icon = TaskDialogStandardIcon.Error,
                        InstructionText = "Die Buchungen konnten nicht übernommen werden",
                        Text = ex.Message
                    };
                    taskDialogError.ShowModal();
                }
            }
        }
    }
}
