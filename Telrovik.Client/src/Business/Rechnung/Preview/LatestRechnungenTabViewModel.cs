/*
 * Shows a preview tab in the invoice editor that lists recent closed invoices of the current
 * invoice's Kreditor, each followed by its Aufteilungen, and lets the user copy or apply the
 * selected Aufteilungen and header data to the edited invoice. Loading is lazy: reading
 * PreviewItems starts an async fetch when nothing is cached and no load is running, and Update
 * clears the cache so the next read fetches again. A change on any loaded Aufteilung is routed to
 * OnAufteilungSelectedChanged, which recomputes the command enable flags, the button captions and
 * which invoice's open commands are exposed. The apply commands pass the data to the editor view
 * model and its Aufteilung collection.
 */
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.AttachedCommand;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.List.Preview;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using static Telrovik.Client.ServiceClient.Service;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Telrovik.Client.Business.Rechnung.Preview
{
    [CorrespondingView(typeof(LatestRechnungenTab))]
    class LatestRechnungenTabViewModel : RechnungPreviewTabBaseViewModel
    {
        private string _Message;
        private bool _IsLoading;
        private IEnumerable<ElementListItem> _PreviewItems;
        private ICommand _PreviewOpenRechnungCommand;
        private ICommand _PreviewOpenRechnungArchiveDocumentCommand;
        private string _ApplyAufteilungenText;
        private string _ApplyKopfdatenAndAufteilungenText;

        public LatestRechnungenTabViewModel(RechnungEditorViewModel vm) : base(vm) 
        {
            // The same copy command is also reached through ApplicationCommands.Copy in the
            // context menu bindings below. The can-execute lambdas read flags that only
            // OnAufteilungSelectedChanged updates, and applying header data requires exactly one
            // invoice among the selection.
            CopyCommand = new UICommand("Kopieren", "CopyIcon", new KeyGesture(Key.C, ModifierKeys.Control), CopyAufteilungen);
            ApplyAufteilungenCommand = new RelayCommand(ApplyAufteilungen, _ => canApplyAufteilungen);
            ApplyKopfdatenCommand = new RelayCommand(ApplyKopfdaten, _ => canApplyKopfdaten);
            ApplyKopfdatenAndAufteilungenCommand = new RelayCommand(ApplyKopfdatenAndAufteilungen, _ => canApplyKopfdaten && canApplyAufteilungen);
            PreviewContextMenuCommandBindings = new RoutedCommandBindingCollection
            {
                new RoutedCommandBinding(ApplicationCommands.Copy, CopyCommand)
            };
            EntityBrush = vm.EntityBrush;

            // Without a Kreditor the PreviewItems getter never starts a load, so this message is
            // all the tab shows.
            if (!vm.SourceObject.IdentNr.HasValue)
            {
                Message = "Für die aktuelle Rechnung ist noch kein Kreditor hinterlegt";
            }
        }

        public Brush EntityBrush { get; }

        public override string Header
        {
            get => "Letzte Rechnungen";
        }

        public string Message
        {
            get => _Message;
            private set
            {
                // Ordinal comparison skips the change notification when the text is unchanged.
                if (string.Equals(_Message, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public bool IsLoading
        {
            get => _IsLoading;
            private set
            {
                if (_IsLoading == value)
                {
                    return;
                }
                _IsLoading = value;
                // PreviewItems and PreviewSelectedAufteilungen are raised here too, so bindings
                // read the list again when a load starts and again when it ends.
                OnPropertyChanged(nameof(PreviewItems));
                OnPropertyChanged(nameof(PreviewSelectedAufteilungen));
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public IEnumerable<ElementListItem> PreviewItems
        {
            get
            {
                // Lazy load. The async load returns at its first await with the field still null,
                // so the first read returns null and the list reaches the view through the
                // notifications raised by IsLoading and by the setter.
                if (_PreviewItems == null && !IsLoading)
                {
                    if (vm.SourceObject.IdentNr.HasValue)
                    {
                        GetPreviewItems();
                    }
                }
                return _PreviewItems;
            }
            private set
            {
                if (Equals(_PreviewItems, value))
                {
                    return;
                }
                _PreviewItems = value;
                OnPropertyChanged(nameof(PreviewSelectedAufteilungen));
                OnPropertyChanged(nameof(PreviewItems));
            }
        }

        /// <summary>
        /// Setting IsLoading first matters: its notification makes bindings read PreviewItems
        /// again, and that getter must see IsLoading as true so it does not start a second load.
        /// The method is async void, so every failure is handled in the catch block below.
        /// </summary>
        async void GetPreviewItems()
        {
            try
            {
                IsLoading = true;

                List<ElementListItem> previewItemList = new List<ElementListItem>();

                var previewItems = await Instance.Client.GetRechnungenAsync(new RechnungListQuery()
                {
                    KreditorNumber = vm.SourceObject.IdentNr.Value,
                    PrüfungenIds = new[] { -5 } // abgeschlossen
                },
                nameof(RechnungListItem.ModifiedAt), false, 25);

                // Flattens the result so each invoice is followed directly by its Aufteilungen.
                // For example, invoice A with two Aufteilungen followed by invoice B gives A, A1,
                // A2, B, and so on. The local sort by ModifiedAt, newest first, fixes the display
                // order.
                foreach (var r in previewItems.Objects
                    .Where(r => r.Id != vm.SourceObject.Id) // ausschließen von aktuell editierter Rechnung
                    .Select(r => new RechnungListItem(r))
                    .OrderByDescending(r => r.Dto.ModifiedAt))
                {
                    previewItemList.Add(r);
                    previewItemList.AddRange(r.Aufteilungen);
                    foreach (var a in r.Aufteilungen)
                    {
                        // The handler runs on every property change of an Aufteilung, not only on
                        // changes to its selection.
                        a.PropertyChanged += OnAufteilungSelectedChanged;
                    }
                }

                PreviewItems = previewItemList;

                // The list holds the invoice items as well, so this message appears only when no
                // invoice other than the current one was returned.
                if (!PreviewItems.Any())
                {
                    Message = "Für den Kreditor liegen noch keine abgeschlossenen Rechnungen vor";
                }
            }
            catch
            {
                // The field is written directly, without a notification. The empty list stops the
                // getter from retrying, and the IsLoading change in finally still makes bindings
                // read it.
                _PreviewItems = Enumerable.Empty<ElementListItem>();
                Message = "Fehler beim Laden";
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Drops the cached list and disables the apply commands. Only the visible tab reloads at
        /// once; any other tab reloads the next time its PreviewItems is read.
        /// </summary>
        protected override void Update()
        {
            _PreviewItems = null;
            canApplyAufteilungen = false;
            canApplyKopfdaten = false;
            if (IsSelected)
            {
                OnPropertyChanged(nameof(PreviewItems));
            }
        }

        /// <summary>
        /// Both flags are read by the command predicates set in the constructor.
        /// </summary>
        bool canApplyAufteilungen;
        bool canApplyKopfdaten;

        /// <summary>
        /// Groups the selected Aufteilungen by their parent invoice. For example, two selected from
        /// invoice A and one from invoice B give a count of 3 and two groups: Aufteilungen can be
        /// applied but header data cannot, the captions read "3 Aufteilungen übernehmen", and the
        /// disabled open commands are used.
        /// </summary>
        private void OnAufteilungSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            var aufteilungCount = PreviewSelectedAufteilungen.Count();
            var groups = PreviewSelectedAufteilungen.GroupBy(g => g.RechnungListItem);

            canApplyAufteilungen = aufteilungCount > 0;
            canApplyKopfdaten = groups.Count() == 1;

            if (aufteilungCount > 1)
            {
                ApplyAufteilungenText = $"{aufteilungCount} Aufteilungen übernehmen";
                ApplyKopfdatenAndAufteilungenText = $"Rechnungskopfdaten und {aufteilungCount} Aufteilungen übernehmen";
            }
            else if (aufteilungCount == 1)
            {
                ApplyAufteilungenText = $"Eine Aufteilung übernehmen";
                ApplyKopfdatenAndAufteilungenText = $"Rechnungskopfdaten und eine Aufteilung übernehmen";
            }
            else
            {
                ApplyAufteilungenText = $"Aufteilungen übernehmen";
                ApplyKopfdatenAndAufteilungenText = $"Rechnungskopfdaten und Aufteilungen übernehmen";
            }

            // The open commands point to an invoice only when every selected Aufteilung belongs to
            // it.
            if (groups.Count() == 1)
            {
                RechnungListItem rechnungListItem = groups.First().Key;
                PreviewOpenRechnungCommand = rechnungListItem.OpenRechnungCommand;
                PreviewOpenRechnungArchiveDocumentCommand = rechnungListItem.OpenRechnungArchiveDocument;
            }
            else
            {
                PreviewOpenRechnungCommand = RechnungListItem.OpenRechnungCommandDisabled;
                PreviewOpenRechnungArchiveDocumentCommand = RechnungListItem.OpenRechnungArchiveDocumentDisabled;
            }
        }
        public ICommand PreviewOpenRechnungCommand
        {
            get => _PreviewOpenRechnungCommand;
            protected set
            {
                if (Equals(_PreviewOpenRechnungCommand, value))
                {
                    return;
                }
                _PreviewOpenRechnungCommand = value;
                OnPropertyChanged(nameof(PreviewOpenRechnungCommand));
            }
        }

        public ICommand PreviewOpenRechnungArchiveDocumentCommand
        {
            get => _PreviewOpenRechnungArchiveDocumentCommand;
            protected set
            {
                if (Equals(_PreviewOpenRechnungArchiveDocumentCommand, value))
                {
                    return;
                }
                _PreviewOpenRechnungArchiveDocumentCommand = value;
                OnPropertyChanged(nameof(PreviewOpenRechnungArchiveDocumentCommand));
            }
        }

        /// <summary>
        /// Evaluated anew on each enumeration from the current PreviewItems.
        /// </summary>
        private IEnumerable<AufteilungListItem> PreviewSelectedAufteilungen => PreviewItems.OfType<AufteilungListItem>().Where(a => a.IsSelected);

        // Copy

        public ICommand CopyCommand { get; }
        private void CopyAufteilungen(object obj)
        {
            // ToArray builds the lazy sequence once, so the clipboard holds a fixed snapshot under
            // this custom format name.
            Clipboard.SetData("AufteilungWithRechnungsbetrag", GetAufteilungenWithRechnungsbetrag().ToArray());
        }

        // Menu
        public RoutedCommandBindingCollection PreviewContextMenuCommandBindings { get; }

        // ApplyAufteilungen

        public ICommand ApplyAufteilungenCommand { get; }
        private void ApplyAufteilungen(object obj)
        {
            // If the editor has no Aufteilung collection, nothing is inserted.
            vm.AufteilungCollection?.InsertAufteilungen(GetAufteilungenWithRechnungsbetrag());
        }

        private IEnumerable<AufteilungWithRechnungsbetrag> GetAufteilungenWithRechnungsbetrag()
        {
            // Pairs each selected Aufteilung with the Betrag of its parent invoice; a missing
            // Betrag becomes the type's default value.
            return PreviewItems.OfType<AufteilungListItem>()
                .Where(i => i.IsSelected)
                .Select(a => new AufteilungWithRechnungsbetrag()
                {
                    Aufteilung = CreateAufteilungDto(a),
                    Rechnungsbetrag = a.RechnungListItem.Betrag.GetValueOrDefault()
                });
        }

        public string ApplyAufteilungenText
        {
            get => _ApplyAufteilungenText;
            protected set
            {
                if (string.Equals(_ApplyAufteilungenText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ApplyAufteilungenText = value;
                OnPropertyChanged(nameof(ApplyAufteilungenText));
            }
        }

        // Kopfdaten

        public ICommand ApplyKopfdatenCommand { get; }
        private void ApplyKopfdaten(object obj)
        {
            // Relies on the can-execute check: exactly one group means at least one Aufteilung is
            // selected and all of them share one invoice.
            vm.ApplyKopfdaten(PreviewSelectedAufteilungen.First().RechnungListItem.Dto);
        }

        // Kopfdaten+Aufteilungen
        public string ApplyKopfdatenAndAufteilungenText
        {
            get => _ApplyKopfdatenAndAufteilungenText;
            protected set
            {
                if (string.Equals(_ApplyKopfdatenAndAufteilungenText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ApplyKopfdatenAndAufteilungenText = value;
                OnPropertyChanged(nameof(ApplyKopfdatenAndAufteilungenText));
            }
        }

        public ICommand ApplyKopfdatenAndAufteilungenCommand { get; }
        private void ApplyKopfdatenAndAufteilungen(object obj)
        {
            // Header data is applied before the Aufteilungen are inserted.
            ApplyKopfdaten(obj);
            ApplyAufteilungen(obj);
        }

        private AufteilungDto CreateAufteilungDto(AufteilungListItem a)
        {
            return new AufteilungDto()
            {
                Buchungstext = string.IsNullOrEmpty(a.Buchungstext) ? a.RechnungListItem.Buchungstext : a.Buchungstext,
                Betrag = a.Betrag,
                Kostenart = a.Kostenart,
                Kostenstelle = a.Kostenstelle,
                Kostenträger = a.Kostenträger,
                Projekt = a.Projekt,
                Steuerschlüssel = a.Steuerschlüssel,
                Verantwortlicher = a.Verantwortlicher,
                Notiz = a.Notiz,
                Tags = a.Tags
            };
        }
    }
}
