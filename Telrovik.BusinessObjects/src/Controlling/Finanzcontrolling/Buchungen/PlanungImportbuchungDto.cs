/*
 * Adds a priority from 1 to 3, shown as a slider, to an import booking. The field starts at 1, so
 * a new instance already satisfies the Range rule.
 */
using Telrovik.BusinessObjects.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    [Serializable]
    public class PlanungImportbuchungDto : ImportbuchungDto
    {
        /// <summary>
        ///     Priorität
        /// </summary>
        [Display(Order = 80)]
        [Range(1, 3)]
        [DataType("Slider")]
        public int Priorität
        {
            get { return priorität; }
            set
            {
                // The setter does not clamp, so values outside 1 to 3 are caught only by
                // validation.
                if (priorität == value)
                    return;
                priorität = value;
                OnPropertyChanged("Priorität");
            }
        }
        private int priorität = 1;
    }
}
