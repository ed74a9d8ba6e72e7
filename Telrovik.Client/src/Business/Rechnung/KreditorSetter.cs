/*
 * Backs a dialog for changing the creditor of one invoice, adding a choice of which columns the
 * creditor search looks in. Each search field's check change refreshes the criteria text and the
 * "all columns" flag and starts a new search. The search is sent with the OR-combined field flags
 * and the space-split terms. Confirming sends the chosen creditor's number together with the
 * invoice id and its modification stamp to the service. The inherited close runs only after a
 * success or a partial-completion warning.
 */
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.Common;
using Telrovik.Utils;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Telrovik.Client.Business.Rechnung
{
    [CorrespondingView(typeof(KreditorSetterDialog))]
    [HelpPage("Rechnungskopfdaten")]
    internal class KreditorSetter : SimpleKreditorSetter
    {
        /// <summary>
        /// The invoice whose creditor is changed; its Id and ModifiedAt are sent with the update.
        /// </summary>
        private readonly RechnungDto rechnungDto;

        /// <summary>
        /// Get the search fields that can be configured via UI
        /// </summary>
        public IEnumerable<KreditorSearchFieldItem> AvailableSearchFields { get; } = new[]
        {
            new KreditorSearchFieldItem("Nummer", KreditorDtoSearchField.IdentNr),
            new KreditorSearchFieldItem("Name", KreditorDtoSearchField.Name),
            new KreditorSearchFieldItem("Straße", KreditorDtoSearchField.Straße),
            new KreditorSearchFieldItem("PLZ", KreditorDtoSearchField.PLZ),
            new KreditorSearchFieldItem("Ort", KreditorDtoSearchField.Ort),
            new KreditorSearchFieldItem("Land", KreditorDtoSearchField.Land),
        };

        public KreditorSetter(RechnungDto rechnungDto)
        {
            // Subscribing here means any checkbox toggle in the view re-runs the search without a
            // separate command.
            foreach (var searchField in this.AvailableSearchFields)
            {
                searchField.IsCheckedChanged += this.OnSearchFieldIsCheckedChanged;
            }

            this.rechnungDto = rechnungDto;
            this.Title = "Kreditor ändern";
        }

        protected override async void DefaultAction(object parameter)
        {
            try
            {
                // When the executor reports false, the method returns and the dialog stays open,
                // so the user can retry.
                if (!await SafeExecutor.ExecuteAsync(async () =>
                {
                    using (new Presentation.WpfHelpers.WaitCursor())
                    {
                        await Service.Instance.Client.SetKreditorAsync(this.rechnungDto.Id, this.rechnungDto.ModifiedAt,
                            this.SelectedKreditor.IdentNr);
                    }
                }))
                {
                    return;
                }
            }
            catch (FaultException<OperationPartiallyCompletedFault> e)
            {
                // A partial-completion fault only warns; control falls through to the base action,
                // which still closes the dialog with a positive result.
                this.ShowDialog(new TaskDialog
                {
                    Caption = "Kreditor ändern",
                    InstructionText = "Die Bankverbindung wurde nicht geändert",
                    Icon = TaskDialogStandardIcon.Warning,
                    Text = e.Message
                });
            }
            catch (FaultException e)
            {
                // Any other service fault counts as failure: the error is shown and the method
                // returns, so the dialog stays open.
                this.ShowDialog(new TaskDialog
                {
                    Caption = "Kreditor ändern",
                    InstructionText = "Der Kreditor konnte nicht geändert werden",
                    Icon = TaskDialogStandardIcon.Error,
                    Text = e.Message
                });
                return;
            }

            base.DefaultAction(parameter);
        }

        /// <summary>
        /// Both notifications go out first so the criteria label and the "all" checkbox match the
        /// new selection before the search runs.
        /// </summary>
        private async void OnSearchFieldIsCheckedChanged(object sender, EventArgs e)
        {
            this.OnPropertyChanged(nameof(this.SearchCriteriaText));
            this.OnPropertyChanged(nameof(this.IsAllSearchColumns));
            await this.SearchAsync();
        }

        public string SearchCriteriaText
        {
            get
            {
                // Yields null when no field or every field is checked, so a label appears only for
                // a partial choice. With Name and Ort checked it gives "in Name, Ort".
                if (this.AvailableSearchFields.Any(c => c.IsChecked))
                {
                    if (this.AvailableSearchFields.Any(c => c.IsChecked == false))
                        return "in " + string.Join(", ", this.AvailableSearchFields.Where(c => c.IsChecked)
                            .Select(c => c.DisplayName.ToString()).ToArray());
                }

                return null;
            }
        }

        public bool IsAllSearchColumns
        {
            // No checked field means no restriction, so "all columns" is true exactly when every
            // box is clear.
            get { return this.AvailableSearchFields.All(c => c.IsChecked == false); }
            set
            {
                if (this.IsAllSearchColumns == value)
                    return;

                // Setting true clears every checkbox, which the getter then reads as searching all
                // columns.
                foreach (var field in this.AvailableSearchFields)
                {
                    field.IsChecked = false;
                }

                OnPropertyChanged(nameof(this.IsAllSearchColumns));
            }
        }

        private KreditorDtoSearchField GetSearchFieldFlags()
        {
            // Starts from None and ORs each field in. For example, Name and Ort checked give Name
            // | Ort, and with no box checked all six flags are combined.
            return this.GetSearchFields().Aggregate(
                KreditorDtoSearchField.None,
                (current, searchField) => current | searchField);
        }

        private IEnumerable<KreditorDtoSearchField> GetSearchFields()
        {
            // With nothing checked every field is used, so an empty selection searches all columns
            // rather than none.
            var result = this.IsAllSearchColumns
                ? this.AvailableSearchFields.Select(s => s.SearchField)
                : this.AvailableSearchFields.Where(s => s.IsChecked).Select(s => s.SearchField);

            foreach (var item in result)
            {
                yield return item;
            }
        }


        protected override async Task SearchAsync()
        {
            // The old results are cleared at once, so stale rows never stay visible while a new
            // query runs or after the terms become empty.
            Kreditors = new KreditorItem[0];

            // Terms and flags are captured before the await so that the staleness check below has
            // a fixed reference.
            var searchTerms = GetSearchTerms().ToArray();
            var searchFieldFlags = this.GetSearchFieldFlags();

            if (searchTerms.Length == 0)
                return;

            IsLoading = true;
            IEnumerable<KreditorDto> kreditors;
            try
            {
                kreditors = await Service.Instance.Client.FindKreditorsAsync(searchTerms, searchFieldFlags);
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                ShowDialog(new TaskDialog
                {
                    Caption = "Suche fehlgeschlagen",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = "Die Suche ist fehlgeschlagen",
                    Text = e.GetMostInnerException().Message
                });
                return;
            }
            finally
            {
                // Runs on every exit, including the return from the error dialog, so the loading
                // indicator never sticks.
                IsLoading = false;
            }

            // If the user typed or toggled a field while this request was pending, its answer is
            // dropped. The newer search started by that change fills the list instead.
            if (!GetSearchTerms().SequenceEqual(searchTerms) ||
                GetSearchFieldFlags() != searchFieldFlags)
            {
                return;
            }

            // Unlike the base search, the full address columns are copied from each returned
            // creditor.
            Kreditors = kreditors
                .Select(k => new KreditorItem
                {
                    IdentNr = k.IdentNr,
                    Name = k.Name,
                    Straße = k.Straße,
                    PLZ = k.PLZ,
                    Ort = k.Ort,
                    Land = k.Land,
                })
                .ToArray();
        }
    }
}
