/*
 * Lets the user pick a year for a SteigerungColumnDefinition and stores it in the definition as an
 * offset from the system year. When an existing definition is edited, the stored offset is turned
 * back into a full date. The chosen date is a bindable property, and each change refreshes the
 * formatted header. Confirming is refused with an error dialog while no year is set.
 */
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using System;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn
{
    [CorrespondingView(typeof(SteigerungColumnSelectorWindow))]
    [HelpPage("Steigerungsspalte")]
    internal class SteigerungColumnSelector : ColumnSelector<SteigerungColumnDefinition>
    {
        /// <summary>
        /// Defaults to January 1 of the current calendar year, and only its year part is used
        /// later.
        /// </summary>
        private DateTime? yearDateTime = new DateTime(DateTime.Now.Year, 1, 1);

        public SteigerungColumnSelector(int systemYear, bool editMode = false)
            : base(systemYear, editMode)
        {
        }

        public SteigerungColumnSelector(int systemYear, SteigerungColumnDefinition columnDefinition)
            : base(systemYear, columnDefinition)
        {
            // An offset of 3 yields January 1 three years after the system year. Setting the
            // property rather than the field also runs the header refresh and the change
            // notification.
            this.YearDateTime = new DateTime(systemYear + columnDefinition.SystemYearOffset, 1, 1);
        }

        public DateTime? YearDateTime
        {
            get { return this.yearDateTime; }
            set
            {
                // Equals on the nullable values returns early when nothing changed, including when
                // both values are null, so no redundant notifications fire.
                if (Equals(this.yearDateTime, value))
                    return;
                this.yearDateTime = value;
                this.OnYearDateTimeChanged();
                this.OnPropertyChanged("YearDateTime");
            }
        }

        private void OnYearDateTimeChanged()
        {
            this.UpdateFormattedHeader();
        }

        protected override void DefaultAction(object parameter)
        {
            // A null date shows the error dialog instead of running the base action.
            if (this.YearDateTime == null)
                this.ShowDialog(new TaskDialog()
                {
                    Caption = "Falsche Eingabe",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = "Es ist kein gültiges Jahr ausgewählt",
                    Text = "Bitte wählen Sie ein gültiges Jahr aus."
                });
            else
                base.DefaultAction(parameter);
        }

        public override void ApplyColumnDefinition(SteigerungColumnDefinition columnDefinition)
        {
            // With no year chosen, the definition is left untouched, and not even the base values
            // are applied.
            if (this.YearDateTime == null)
                return;
            base.ApplyColumnDefinition(columnDefinition);
            // The offset is the chosen year minus the system year, so a year two before the system
            // year stores -2. Month and day are ignored.
            columnDefinition.SystemYearOffset = this.YearDateTime.Value.Year - this.systemYear;
        }
    }
}
