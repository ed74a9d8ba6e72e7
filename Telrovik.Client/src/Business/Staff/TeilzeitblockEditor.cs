/*
 * Backs a dialog for editing HoursPerWeek, Abteilung, Kategorie and Kommentar, while the
 * constructor fixes Start, End, BasisType and the pick lists Kategories and Kostenstelles. Each
 * editable setter ignores an equal value and otherwise raises PropertyChanged. The view pushes its
 * binding errors into AdditionalErrors. DefaultAction merges them with GetValidationErrors and
 * either lists them in an error TaskDialog or sets DialogResult and closes.
 */
using Telrovik.BusinessObjects.Business.Kostenstelle;
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Staff
{
    [CorrespondingView(typeof(TeilzeitblockEditorWindow))]
    class TeilzeitblockEditor : DialogViewModel
    {
        private decimal hoursPerWeek;
        private KostenstelleListDto abteilung;
        private PersonalkategorieDto kategorie;
        private string kommentar;

        /// <summary>
        /// Errors reported by the view, such as hours text that could not be converted, which are
        /// added to the list DefaultAction shows.
        /// </summary>
        private IEnumerable<string> additionalErrors;
        public decimal HoursPerWeek
        {
            get => hoursPerWeek;
            set
            {
                // Skipping equal values keeps PropertyChanged from firing when a binding writes
                // back the value it just read.
                if(Object.Equals(hoursPerWeek, value))
                {
                    return;
                }

                hoursPerWeek = value;
                OnPropertyChanged(nameof(HoursPerWeek));
            }
        }

        [Required]
        public KostenstelleListDto Abteilung
        {
            get => abteilung;
            set
            {
                if (Object.Equals(abteilung, value))
                {
                    return;
                }

                abteilung = value;
                OnPropertyChanged(nameof(Abteilung));
            }
        }

        [Required]
        public PersonalkategorieDto Kategorie
        {
            get => kategorie;
            set
            {
                if (Object.Equals(kategorie, value))
                {
                    return;
                }

                kategorie = value;
                OnPropertyChanged(nameof(Kategorie));
            }
        }

        public string Kommentar
        {
            get => kommentar;
            set
            {
                // string.Equals treats two nulls as equal, so null over null raises nothing, while
                // an empty string over null still notifies.
                if (string.Equals(kommentar, value))
                {
                    return;
                }

                kommentar = value;
                OnPropertyChanged(nameof(Kommentar));
            }
        }

        public IEnumerable<KostenstelleListDto> Kostenstelles { get; }

        /// <summary>
        /// Only the four editable properties change after construction; the period, BasisType and
        /// both selection lists stay fixed for the dialog's lifetime.
        /// </summary>
        public TeilzeitblockEditor(BasisType basisType, DateTime start, DateTime? end, IEnumerable<PersonalkategorieDto> kategories, IEnumerable<KostenstelleListDto> kostenstelles) 
        {
            Kostenstelles = kostenstelles;
            BasisType = basisType;
            Start = start;
            End = end;
            Kategories = kategories;
        }

        public BasisType BasisType { get; }

        public DateTime Start { get; }

        public DateTime? End { get; }

        public IEnumerable<PersonalkategorieDto> Kategories { get; }

        public IEnumerable<string> AdditionalErrors
        {
            get => additionalErrors;
            set
            {
                if (Object.Equals(additionalErrors, value))
                {
                    return;
                }

                additionalErrors = value;
                OnPropertyChanged(nameof(AdditionalErrors));
            }
        }

        protected override void DefaultAction(object parameter)
        {
            // Model validation errors come first, then the view's errors; the sequence is lazy, so
            // both sources are read again by Any and by the loop.
            IEnumerable<string> errors = GetValidationErrors().Concat(AdditionalErrors);
            if (errors.Any())
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (string error in errors)
                {
                    // Each error becomes its own bulleted line, e.g. two errors give two lines,
                    // each starting with ●.
                    stringBuilder.AppendLine("● " + error);
                }

                TaskDialog dialog = new TaskDialog
                {
                    Caption = "Fehlerhafte Angaben",
                    InstructionText = "Ihre Angaben enthalten Fehler",
                    Text = stringBuilder.ToString(),
                    Icon = TaskDialogStandardIcon.Error
                };
                // The dialog stays open, so the user can correct the entries and confirm again.
                ShowDialog(dialog);
            }
            else
            {
                // The result is set before CloseAction so it is already true when the window
                // closes.
                DialogResult = true;
                CloseAction();
            }
        }
    }
}
