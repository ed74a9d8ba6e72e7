/*
 * Builds and drives the cells of a timeline grid in which each part-time block of a person sits in
 * a row for its basis type and spans date columns. GetAll turns the block DTOs and a date axis
 * into positioned view models, deriving each block's end from the start of the next block of the
 * same type or from the person's exit date for that type. Each instance then offers commands that
 * edit, move, split or merge blocks by changing the parent's Collection, and that set, move or
 * remove the exit date through the Ende property. The parent's collection and the person's
 * Austritt dictionary are the state all instances share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Prompt;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Extensions;
using Telrovik.BusinessObjects.Staff;
using Microsoft.WindowsAPICodePack.Dialogs;
// ReSharper disable ImplicitlyCapturedClosure

namespace Telrovik.Client.Business.Staff
{
    internal class TeilzeitblockViewModel : ViewModel
    {
        /// <summary>
        /// Lazily yields one view model per block whose basis type is in the parent's BasisTypes;
        /// every block's Beginn must be present in dates, since it is looked up with the dictionary
        /// indexer.
        /// </summary>
        public static IEnumerable<TeilzeitblockViewModel> GetAll(IEnumerable<TeilzeitblockWithKategorieDto> teilzeitblöcke, DateTime[] dates, TeilzeitblöckeItem parent)
        {
            // Maps each date on the axis to its column index, so a date can be turned into a grid
            // column in one lookup.
            var dateDict = dates.Select((v, i) => new KeyValuePair<DateTime, int>(v, i)).ToDictionary(e => e.Key, e => e.Value);

            // Sorting newest first means that, inside each group, the block handled before the
            // current one is the one that follows it in time.
            var groups = teilzeitblöcke.OrderByDescending(e => e.Beginn).GroupBy(g => g.BasisType).Where(g => parent.BasisTypes.Contains(g.Key));
            foreach (var blöckeOfType in groups)
            {
                DateTime former;
                DateTime? austritt;
                // The exit date is kept per basis type; a missing dictionary or entry leaves the
                // last block open-ended.
                if (parent.Person.Austritt != null && parent.Person.Austritt.TryGetValue(blöckeOfType.Key, out former))
                {
                    austritt = former;
                }
                else
                {
                    austritt = null;
                }

                // Holds the start column of the later block already handled; 0 means none yet,
                // since a later block always starts at a column above 0.
                var previousStartIndex = 0;

                foreach (var block in blöckeOfType.Select(g=>g))
                {
                    var isFirst = !blöckeOfType.Any(e => e.Beginn < block.Beginn);
                    var isLast = !blöckeOfType.Any(e => e.Beginn > block.Beginn);

                    var columnStartIndex = dateDict[block.Beginn];
                    int columnSpan;
                    // Only the last block can end at the exit date, and only if the day after it
                    // is on the axis; otherwise it runs to the next block's start or to the end of
                    // the axis.
                    if (!isLast || !austritt.HasValue || !dateDict.TryGetValue(austritt.Value.AddDays(1), out int endIndex))
                    {
                        endIndex = previousStartIndex > 0 ? previousStartIndex : dates.Length;
                    }
                    // Example: dates Jan 1 to Jan 10 at columns 0 to 9, blocks at Jan 1 and Jan 5,
                    // exit Jan 7. Jan 5 comes first and is last: Jan 8 is column 7, so span 7 - 4
                    // = 3, until Jan 7. Jan 1 then ends at column 4: span 4, until Jan 4.
                    columnSpan = endIndex - columnStartIndex;

                    // The end date passed in is the day before the next block's start, found by
                    // searching the dictionary for that column, or the exit date for the last
                    // block.
                    yield return new TeilzeitblockViewModel(block, columnStartIndex, columnSpan,
                        previousStartIndex > 0 ? dateDict.FirstOrDefault(e => e.Value == previousStartIndex).Key.AddDays(-1) : austritt, isFirst, isLast, parent);

                    previousStartIndex = columnStartIndex;
                }
            }
        }

        readonly TeilzeitblöckeItem parent;
        TeilzeitblockWithKategorieDto teilzeitblock;
        DateTime? ende;

        TeilzeitblockViewModel(TeilzeitblockWithKategorieDto teilzeitblock, int column, int columnSpan, DateTime? until, bool isFirst, bool isLast, TeilzeitblöckeItem parent)
        {
            // Every command is disabled while the parent is not enabled; the position flags then
            // limit merging and exit-date actions to the ends of the row.
            EditCommand = new RelayCommand(OnEdit, _=>parent.IsEnabled);
            MoveCommand = new RelayCommand(OnMove, _=>parent.IsEnabled);
            SplitCommand = new RelayCommand(OnSplit, _=>parent.IsEnabled);
            CombinePrevCommand = new RelayCommand(_=>OnCombine(true), _=>parent.IsEnabled && !IsFirst);
            CombineNextCommand = new RelayCommand(_=>OnCombine(false), _=>parent.IsEnabled && !IsLast);
            SetAustrittCommand = new RelayCommand(OnSetAustritt, _ => parent.IsEnabled && IsLast);
            MoveAustrittCommand = new RelayCommand(OnMoveAustritt, _ => parent.IsEnabled && IsLast && Ende.HasValue);
            RemoveAustrittCommand = new RelayCommand(OnRemoveAustritt, _ => parent.IsEnabled && IsLast && Ende.HasValue);
            Teilzeitblock = teilzeitblock;
            Column = column;
            ColumnSpan = columnSpan;
            // The parent field is still null here, so OnEndeChanged skips SetAustritt and building
            // the view model does not write the exit date back.
            Ende = until;
            this.parent = parent;
            IsFirst = isFirst;
            IsLast = isLast;
        }

        public TeilzeitblockWithKategorieDto Teilzeitblock
        {
            get => teilzeitblock;
            set
            {
                // Row and IsCurrent depend on the block, so their change notices go out with it.
                if (Equals(teilzeitblock, value))
                    return;
                teilzeitblock = value;
                OnPropertyChanged(nameof(Row));
                OnPropertyChanged(nameof(IsCurrent));
                OnPropertyChanged(nameof(Teilzeitblock));
            }
        }

        public DateTime? Ende
        {
            get => ende;
            set
            {
                // An unchanged value returns early, so the parent is not told about an exit date
                // that stays the same.
                if (ende == value) 
                    return;
                ende = value;
                OnPropertyChanged(nameof(IsCurrent));
                OnEndeChanged();
                OnPropertyChanged(nameof(Ende));
            }
        }

        /// <summary>
        /// Pushes the end date back to the parent as the exit date of this block's basis type; a
        /// null Ende is passed on as well.
        /// </summary>
        void OnEndeChanged()
        {
            parent?.SetAustritt(Teilzeitblock.BasisType, Ende);
        }

        /// <summary>
        /// Row is the position of the basis type in the parent's list, which GetAll only yields for
        /// listed types.
        /// </summary>
        public int Row => parent.BasisTypes.IndexOf(Teilzeitblock.BasisType);
        public int Column { get; }
        public int ColumnSpan { get; }
        public bool IsFirst { get; }
        public bool IsLast { get; }

        /// <summary>
        /// A block is current from its start through its end date inclusive; with no end it stays
        /// current from its start on.
        /// </summary>
        public bool IsCurrent => Teilzeitblock.Beginn <= DateTime.Today && (Ende == null || Ende >= DateTime.Today);

        public ICommand EditCommand { get; }

        void OnEdit(object parameter)
        {
            var dialog = new TeilzeitblockEditor(Teilzeitblock.BasisType, Teilzeitblock.Beginn, Ende, parent.Kategorien, parent.Kostenstellen)
            {
                Abteilung = Teilzeitblock.Abteilung,
                Kategorie = Teilzeitblock.Kategorie,
                Kommentar = Teilzeitblock.Kommentar,
                HoursPerWeek = Teilzeitblock.HoursPerWeek
            };
            if (dialog.ShowDialog(this) ?? false)
            {
                // The index is taken before editing, and the edited object is then written back to
                // that slot so the collection sees a write even though the fields were changed in
                // place.
                var index = parent.Collection.IndexOf(Teilzeitblock);
                Teilzeitblock.Abteilung = dialog.Abteilung;
                Teilzeitblock.Kategorie = dialog.Kategorie;
                Teilzeitblock.Kommentar = dialog.Kommentar;
                Teilzeitblock.HoursPerWeek = dialog.HoursPerWeek;
                parent.Collection[index] = Teilzeitblock;
            }
        }

        public ICommand MoveCommand { get; }
        void OnMove(object parameter)
        {
            // For a block that is not last, Ende is the day before the next start, so with the
            // next block at Jan 5 the latest new start is Jan 3; with no end there is no limit.
            var maxDate = Ende?.Date.AddDays(-1);
            var infoBuilder = new System.Text.StringBuilder("Legen Sie mit dem Eintrittsdatum den Beginn des ersten Zeitabschnitts fest.");
            if (IsLast && parent.Person.Austritt != null && parent.Person.Austritt.ContainsKey(Teilzeitblock.BasisType))
            {
                infoBuilder.Append($" Sie können das Eintrittsdatum spätestens an den {maxDate:d} schieben, da die Person danach austreten wird.");
            }
            else if (!IsLast)
            {
                infoBuilder.Append($" Sie können das Eintrittsdatum spätestens an den {maxDate:d} schieben, da danach der nächste Zeitabschnitt beginnt.");
            }
            var dateControl = new PromptDialogDatePicker
            {
                Label = "Eintrittsdatum:",
                MaxDate = maxDate,
                Value = Teilzeitblock.Beginn.Date,
            };
            var dialog = new PromptDialog
            {
                ActionText = "Verschieben",
                Caption = "Eintrittsdatum verschieben",
                Controls = new[] { dateControl },
                InstructionText = "Eintrittsdatum verschieben",
                Text = infoBuilder.ToString()
            };
            if (dialog.ShowDialog(this) ?? false)
            {
                // The pattern test skips a confirmed dialog whose date picker was left empty.
                if (dateControl.Value is DateTime beginn)
                {
                    var index = parent.Collection.IndexOf(Teilzeitblock);
                    Teilzeitblock.Beginn = dateControl.Value.Value;
                    parent.Collection[index] = Teilzeitblock;
                }
            }
        }

        public ICommand SplitCommand { get; }
        void OnSplit(object parameter)
        {
            // Comparing against a null Ende is false, so an open-ended block can always be split.
            if (Teilzeitblock.Beginn == Ende)
            {
                new TaskDialog
                {
                    Caption = "Teilen nicht möglich",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = "Dieser Zeitabschnitt kann nicht geteilt werden",
                    Text = "Der Zeitabschnitt hat eine Länge von einem Tag."
                }.ShowDialog();
                return;
            }
            var minDate = Teilzeitblock.Beginn.Date.AddDays(1);
            var maxDate = Ende?.Date.AddDays(-1);
            DateTime? defaultDate;
            // The proposed split date is today clamped to the allowed range; e.g. a block from Mar
            // 1 to Mar 31 with today Apr 10 proposes Mar 30.
            if (DateTime.Now.Date < minDate)
            {
                defaultDate = minDate;
            }
            else if (maxDate != null && DateTime.Now.Date > maxDate)
            {
                defaultDate = maxDate;
            }
            else
            {
                defaultDate = DateTime.Now.Date;
            }
            var dateControl = new PromptDialogDatePicker
            {
                Label = "Datum:",
                MinDate = minDate,
                MaxDate = maxDate,
                Value = defaultDate
            };
            var dialog = new PromptDialog
            {
                ActionText = "Teilen",
                Caption = "Zeitabschnitt teilen",
                Controls = new[] { dateControl },
                InstructionText = "Zeitabschnitt teilen",
                Text = "Der Zeitabschnitt wird zum ausgewählten Datum geteilt."
            };
            if (dialog.ShowDialog(this) ?? false)
            {
                if (dateControl.Value is DateTime date)
                {
                    // The original block keeps its start; because ends are derived from the next
                    // block's start in GetAll, the added copy cuts it at the chosen date once the
                    // grid is rebuilt from the collection.
                    parent.Collection.Add(new TeilzeitblockWithKategorieDto
                    {
                        Beginn = dateControl.Value.Value,
                        Abteilung = Teilzeitblock.Abteilung,
                        BasisType = Teilzeitblock.BasisType,
                        Kategorie = Teilzeitblock.Kategorie,
                        Kommentar = Teilzeitblock.Kommentar,
                        HoursPerWeek = Teilzeitblock.HoursPerWeek,
                    });
                }
            }
        }

        public ICommand CombinePrevCommand { get; }
        public ICommand CombineNextCommand { get; }
        void OnCombine(bool previous)
        {
            var result = new TaskDialog
            {
                Caption = "Zeitabschnitte zusammenführen",
                InstructionText = "Zeitabschnitte wirklich zusammenführen?",
                Text = "Dadurch werden für den ausgewählten Zeitabschnitt die Werte des " + (previous ? "vorherigen" : "nachfolgenden") + " Zeitabschnitts übernommen.",
                StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
                Icon = TaskDialogStandardIcon.Warning
            }.Show();
            if (result == TaskDialogResult.Yes)
            {
                // To merge with the next block, that block is found as the cell of the same type
                // starting where this one ends, and is stretched back to this start; exactly one
                // such cell is expected.
                if (!previous)
                {
                    var nextBlock = parent.TeilzeitblockGridItems
                        .Single(e => e.Teilzeitblock.BasisType == Teilzeitblock.BasisType && e.Column == Column + ColumnSpan);
                    nextBlock.Teilzeitblock.Beginn = Teilzeitblock.Beginn;
                }
                // Removing this block alone merges it into the previous one, which then runs up to
                // the following start; the timeline is rebuilt afterwards so columns and flags are
                // derived again.
                parent.Collection.Remove(Teilzeitblock);
                parent.ResetTimeline();
            }
        }

        public ICommand SetAustrittCommand { get; }
        void OnSetAustritt(object obj)
        {
            // The exit date must be at least one day after the last block starts.
            var minDate = Teilzeitblock.Beginn.AddDays(1);
            var dateControl = new PromptDialogDatePicker
            {
                Label = "Austrittsdatum:",
                MinDate = minDate,
                Value = DateTime.Today
            };
            var dialog = new PromptDialog
            {
                ActionText = "Festlegen",
                Caption = "Austrittsdatum festlegen",
                Controls = new[] { dateControl },
                InstructionText = "Austrittsdatum festlegen",
                Text = "Legen Sie mit dem Austrittsdatum das Ende des letzten Zeitabschnitts fest."
            };
            if (dialog.ShowDialog(this) ?? false)
            {
                if (dateControl.Value != null)
                {
                    // Assigning Ende also stores it in the parent through OnEndeChanged.
                    Ende = dateControl.Value.Value;
                }
            }
        }

        public ICommand MoveAustrittCommand { get; }
        void OnMoveAustritt(object obj)
        {
            var minDate = Teilzeitblock.Beginn.AddDays(1);
            var dateControl = new PromptDialogDatePicker
            {
                Label = "Austrittsdatum:",
                MinDate = minDate,
                Value = parent.Person.Austritt[Teilzeitblock.BasisType]
            };
            var dialog = new PromptDialog
            {
                ActionText = "Verschieben",
                Caption = "Austrittsdatum verschieben",
                Controls = new[] { dateControl },
                InstructionText = "Austrittsdatum verschieben",
                Text = $"Sie können das Austrittsdatum frühestens an den {minDate:d} schieben, weil davor der letzte Zeitabschnitt beginnt."
            };
            if (dialog.ShowDialog(this) ?? false)
            {
                if (dateControl.Value.HasValue && (dateControl.Value.Value != Ende))
                {
                    Ende = dateControl.Value.Value;
                }
            }
        }

        public ICommand RemoveAustrittCommand { get; }
        void OnRemoveAustritt(object obj)
        {
            // Removes the entry directly and then clears Ende, which also hands null to the
            // parent's SetAustritt; no confirmation is asked.
            parent.Person.Austritt.Remove(Teilzeitblock.BasisType);
            Ende = null;
        }
    }
}
