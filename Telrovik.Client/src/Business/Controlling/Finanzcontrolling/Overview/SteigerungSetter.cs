/*
 * Dialog view model for the increase column. It holds the DTO it was given and has no validation,
 * so confirming always sets DialogResult to true and closes.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    [CorrespondingView(typeof(SteigerungSetterDialog))]
    [HelpPage("Steigerungsspalte")]
    class SteigerungSetter : DialogViewModel
    {

        public SteigerungSetter(SteigerungDto steigerung)
        {
            SteigerungDto = steigerung;
        }
        protected override void DefaultAction(object parameter)
        {
            DialogResult = true;

            CloseAction();
        }

        /// <summary>
        /// Returns the same instance passed to the constructor, so edits to it are visible to
        /// whoever holds that instance.
        /// </summary>
        public SteigerungDto SteigerungDto { get; }
    }
}
