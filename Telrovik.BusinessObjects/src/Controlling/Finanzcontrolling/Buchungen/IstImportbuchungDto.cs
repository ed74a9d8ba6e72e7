/*
 * Carries one imported actual booking on top of the shared import booking fields: document date
 * and number, booking date, and a journal reference held both as a number and as a GUID. Every
 * setter returns early when the new value equals the stored one, and only otherwise stores it and
 * raises OnPropertyChanged with the property's name, so bindings hear of real changes only.
 */
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using System;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    [Serializable]
    public class IstImportbuchungDto : ImportbuchungDto
    {
        #region Properties

        /// <summary>
        ///     Belegdatum
        /// </summary>
        [Display(Order = 1)]
        [DataType(DataType.Date)]
        public DateTime? Belegdatum
        {
            get { return vc; }
            set
            {
                // The lifted nullable comparison treats two nulls as equal, so clearing an already
                // empty date raises no event.
                if (vc == value)
                    return;
                vc = value;
                OnPropertyChanged("Belegdatum");
            }
        }
        private DateTime? vc;

        /// <summary>
        ///     Belegnummer
        /// </summary>
        [Display(Order = 2, GroupName = "^")]
        public string Belegnummer
        {
            get { return vd; }
            set
            {
                // String == compares content, so assigning an equal string from another source
                // stores nothing and does not notify.
                if (vd == value)
                    return;
                vd = value;
                OnPropertyChanged("Belegnummer");
            }
        }
        private string vd;

        /// <summary>
        ///     Buchungsdatum
        /// </summary>
        [Required]
        [Display(Order = 2)]
        [DataType(DataType.Date)]
        public DateTime? Buchungsdatum
        {
            // Buchungsdatum is nullable so it can start empty, but the Required attribute makes
            // DataAnnotations validation report it until a date is set.
            get { return ve; }
            set
            {
                if (ve == value)
                    return;
                ve = value;
                OnPropertyChanged("Buchungsdatum");
            }
        }
        private DateTime? ve;

        /// <summary>
        ///     Journalnummer vom Importjournal
        /// </summary>
        public long? Journalnummer
        {
            get { return vf; }
            set
            {
                if (vf == value)
                    return;
                vf = value;
                OnPropertyChanged("Journalnummer");
            }
        }
        private long? vf;

        /// <summary>
        ///     Guid Journalnummer vom Importjournal
        /// </summary>
        public Guid? JournalnummerGuid
        {
            get { return vg; }
            set
            {
                if (vg == value)
                    return;
                vg = value;
                OnPropertyChanged("JournalnummerGuid");
            }
        }
        private Guid? vg;
        #endregion
    }
}
