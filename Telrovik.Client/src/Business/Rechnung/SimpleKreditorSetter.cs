/*
 * Base dialog model for picking a creditor by free-text search over creditors that appear on
 * invoices. Each text change starts an asynchronous search, and late answers for outdated text are
 * discarded. Confirming is allowed only with a selection and closes the dialog with a positive
 * result. Subclasses replace the search and reuse the text, result, selection and loading state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using Telrovik.Utils;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Rechnung
{
    [CorrespondingView(typeof(SimpleKreditorSetterDialog))]
    [HelpPage("Rechnungsliste_filtern")]
    internal class SimpleKreditorSetter : DialogViewModel
    {
        private string searchText;
        private IEnumerable<KreditorItem> kreditors;
        private KreditorItem selectedKreditor;
        private bool isLoading;
        private string title = "Kreditor auswählen";

        /// <summary>
        /// Sets the result before closing so that the caller can read a positive result.
        /// </summary>
        protected override void DefaultAction(object parameter)
        {
            this.DialogResult = true;
            this.CloseAction();
        }

        public string SearchText
        {
            get => this.searchText;
            set
            {
                // Ordinal comparison avoids re-searching when the binding writes back an identical
                // string.
                if (string.Equals(this.searchText, value, StringComparison.Ordinal))
                    return;

                this.searchText = value;
                this.OnPropertyChanged(nameof(this.SearchText));
                this.Search();
            }
        }

        /// <summary>
        /// Enables confirmation only once a row is selected.
        /// </summary>
        protected override bool CanExecute(object obj)
        {
            return this.SelectedKreditor != null;
        }

        public IEnumerable<KreditorItem> Kreditors
        {
            get => this.kreditors;
            protected set
            {
                // Equals compares list references, so every new array raises a notification even
                // if its contents match.
                if (Equals(this.kreditors, value))
                    return;

                this.kreditors = value;
                OnPropertyChanged(nameof(this.Kreditors));
            }
        }

        public KreditorItem SelectedKreditor
        {
            get => this.selectedKreditor;
            set
            {
                if (Equals(this.selectedKreditor, value))
                    return;

                this.selectedKreditor = value;
                OnPropertyChanged(nameof(this.SelectedKreditor));
            }
        }

        public bool IsLoading
        {
            get => this.isLoading;
            protected set
            {
                if (this.isLoading == value)
                    return;

                this.isLoading = value;
                OnPropertyChanged(nameof(this.IsLoading));
            }
        }

        public string Title
        {
            get => this.title;
            set
            {
                if (string.Equals(this.title, value, StringComparison.Ordinal))
                    return;

                this.title = value;
                OnPropertyChanged(nameof(this.Title));
            }
        }

        protected IEnumerable<string> GetSearchTerms()
        {
            // Splits on spaces and drops empty pieces. "  Müller  Berlin " yields ["Müller",
            // "Berlin"], and null text yields no terms.
            return this.SearchText?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>();
        }

        protected virtual async Task SearchAsync()
        {
            this.Kreditors = new KreditorItem[0];

            var searchTerms = this.GetSearchTerms().ToArray();

            if (searchTerms.Length == 0)
                return;

            IsLoading = true;
            IEnumerable<KeyValuePair<int, string>> kreditors;
            try
            {
                // The service answers with id and name pairs only, so the other item columns stay
                // unset here.
                kreditors = await Service.Instance.Client.FindKreditorsOfRechnungenAsync(searchTerms);
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                this.ShowDialog(new TaskDialog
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
                this.IsLoading = false;
            }

            // Drops the answer if the text changed during the request; only terms are compared,
            // since this search has no field choice.
            if (!this.GetSearchTerms().SequenceEqual(searchTerms))
            {
                return;
            }

            this.Kreditors = kreditors
                .Select(k => new KreditorItem
                {
                    IdentNr = k.Key,
                    Name = k.Value,
                })
                .ToArray();
        }

        /// <summary>
        /// Fire-and-forget wrapper for property setters. Exceptions other than communication and
        /// timeout failures escape the async void method.
        /// </summary>
        protected async void Search()
        {
            await this.SearchAsync();
        }
    }
}
