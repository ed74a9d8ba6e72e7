/*
 * Dialog view model that collects a target basis, a date and a name for a plan state. After
 * DefaultAction sets DialogResult to true, the caller reads these values from the properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.ServiceClient;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    [CorrespondingView(typeof(PlanstandSetterDialog))]
    [HelpPage("Planstand")]
    class PlanstandSetter : DialogViewModel
    {
        public PlanstandSetter()
        {
            // .Date trims the time, so the default is midnight of today by the local clock.
            Date = DateTime.Now.Date;
            // A synchronous service call in the constructor: the dialog waits for the targets, and
            // any failure leaves the constructor as an exception.
            Targets = Service.Instance.Client.GetPlanstandTargets();
            // With no targets this stays null, and the Required rule then reports a missing
            // target.
            SelectedTarget = Targets.FirstOrDefault();
        }

        protected override void DefaultAction(object parameter)
        {
            // On a failed check the dialog stays open and DialogResult is not touched.
            if (!Validate())
            {
                return;
            }

            DialogResult = true;

            CloseAction();
        }

        public IEnumerable<BasisDto> Targets { get;}

        [Display(Name="Ziel")]
        [Required(ErrorMessage = "Es wurde kein Ziel ausgewählt")]
        public BasisDto SelectedTarget
        {
            get => selectedTarget;
            set
            {
                if (selectedTarget == value)
                {
                    return;
                }
                selectedTarget = value;
                OnPropertyChanged();
            }
        }

        [Display(Name ="Datum")]
        public DateTime Date
        {
            get => date;
            set
            {
                // DateTime.Equals compares ticks only, so the same instant with a different Kind
                // counts as unchanged.
                if (DateTime.Equals(date, value))
                {
                    return;
                }
                date = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gibt den Namen des Planstand wieder (oder setzt diesen).
        /// </summary>
        [Required(ErrorMessage = "Es wurde kein {0} angegeben")]
        public string Name
        {
            get => name;
            set
            {
                // Ordinal comparison, so a change in letter case alone still raises a
                // notification.
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }
                name = value;
                OnPropertyChanged();
            }
        }

        private BasisDto selectedTarget;
        private DateTime date;
        private string name;
    }
}
