/*
 * A dialog model for editing the Beschreibung of a plan comment that belongs to either a Kostenart
 * or a Bilanzposition. The constructor picks the label and the displayed target from whichever of
 * the two is set. DefaultAction validates the Beschreibung before closing with a positive result.
 * Edits go straight into the PlankommentarDto passed in, which the caller reads back through
 * PlankommentarDto.
 */
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    [CorrespondingView(typeof(PlankommentarSetterDialog))]
    [HelpPage("Kommentare")]
    internal class PlankommentarSetter : DialogViewModel
    {
        private string typeLabel;
        private Dto kommentarTarget;

        /// <summary>
        /// When both are set, Kostenart wins. When neither is set, construction fails, so no
        /// instance exists without a target.
        /// </summary>
        public PlankommentarSetter(PlankommentarDto plankommentarDto)
        {
            PlankommentarDto = plankommentarDto;
            if (plankommentarDto.Kostenart != null)
            {
                TypeLabel = "Kostenart:";
                KommentarTarget = plankommentarDto.Kostenart;
            }
            else if (plankommentarDto.Bilanzposition != null)
            {
                TypeLabel = "Bilanzposition:";
                KommentarTarget = plankommentarDto.Bilanzposition;
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(plankommentarDto), "Der Kommentar ist weder einer Kostenart noch einer Bilanzposition zugeordnet.");
            }
        }

        /// <summary>
        /// Errors are collected into a list and shown together as bullet lines in a single
        /// TaskDialog.
        /// </summary>
        protected override void DefaultAction(object parameter)
        {
            var messages = new List<string>();

            // Blank or whitespace-only text counts as empty.
            if (string.IsNullOrWhiteSpace(PlankommentarDto.Beschreibung))
            {
                messages.Add("Die Beschreibung darf nicht leer sein.");
            }

            if (messages.Any())
            {
                ShowDialog(new TaskDialog
                {
                    Caption = "Speichern fehlgeschlagen",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = "Ungültige Eingaben",
                    Text = string.Join(Environment.NewLine, messages.Select(e => "● " + e))
                });

                // Returning here keeps the dialog open and leaves DialogResult unset, so the user
                // can correct the input.
                return;
            }

            // Only valid input reaches this point. The caller sees true and finds the edited
            // values in PlankommentarDto.
            DialogResult = true;
            CloseAction();
        }

        public PlankommentarDto PlankommentarDto { get; }

        /// <summary>
        /// The type and the year of the comment's basis, shown above the comment.
        /// </summary>
        public string PlanTyp => PlankommentarDto.Basis?.Type.ToString();

        /// <summary>
        /// Null when the comment has no Basis, the same as PlanTyp.
        /// </summary>
        public int? PlanungsJahr => PlankommentarDto.Basis?.Year;

        public string TypeLabel
        {
            get => typeLabel;
            private set
            {
                // Ordinal comparison skips the change notification when the label text is
                // unchanged.
                if (string.Equals(typeLabel, value, StringComparison.Ordinal)) return;
                typeLabel = value;
                OnPropertyChanged(nameof(TypeLabel));
            }
        }

        public Dto KommentarTarget
        {
            get => kommentarTarget;
            private set
            {
                // The static Equals also handles a null current value without throwing.
                if (Equals(kommentarTarget, value)) return;
                kommentarTarget = value;
                OnPropertyChanged(nameof(KommentarTarget));
            }
        }
    }

    public partial class PlankommentarSetterDialog : DialogWindow
    {
        public PlankommentarSetterDialog()
        {
            InitializeComponent();
        }
    }
}
