/*
 * Defines the abstract base for planning bookings, with forecast and plan bookings registered as
 * known subtypes for data contract serialization, plus list containers for them. The base adds to
 * BuchungDto a priority, a plan-state date, an amount for the whole planning period and the id of
 * a cancelled booking. The generic list exposes the inherited List narrowed to one booking type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    [Serializable]
    [KnownType(typeof(ForecastbuchungDto))]
    [KnownType(typeof(PlanbuchungDto))]
    public abstract class PlanungsbuchungDto : BuchungDto
    {
        protected PlanungsbuchungDto()
        {

        }

        /// <summary>
        /// Starts at 1, so an untouched booking lies inside the Range of 1 to 3, although the
        /// setter itself accepts any int.
        /// </summary>
        private int priorität = 1;

        /// <summary>
        ///     Priorität
        /// </summary>
        [Display(Order = 15, Name = "Priorität", GroupName = "Stammdaten")]
        [DataType("Slider")]
        [Range(1, 3)]
        public int Priorität
        {
            get { return priorität; }
            set
            {
                if (priorität == value)
                    return;
                priorität = value;
                OnPropertyChanged("Priorität");
            }
        }

        /// <summary>
        ///     Planstandsdatum
        /// </summary>
        [Display(Order = 9, Name = "Planstandsdatum", GroupName = "Stammdaten")]
        [DataType(DataType.Date)]
        [ReadOnly(true)]
        public DateTime? PlanstandDatum
        {
            get { return vp; }
            set
            {
                if (vp == value)
                    return;
                vp = value;
                OnPropertyChanged("PlanstandDatum");
            }
        }
        private DateTime? vp;

        /// <summary>
        ///     Betrag für den gesamten Planungszeitraum
        /// </summary>
        public decimal BetragZeitraum
        {
            get { return vq; }
            set
            {
                if (vq == value)
                    return;
                vq = value;
                OnPropertyChanged("BetragZeitraum");
            }
        }
        private decimal vq;

        /// <summary>
        ///     Id der stornierten Buchung
        /// </summary>
        public int? StorniertId { get; set; }
    }

    /// <summary>
    ///     Liste von PlanungsbuchungDto-Objekten
    /// </summary>
    [DataContract]
    public class PlanungsbuchungListDto : BuchungListDto
    {
        /// <summary>
        /// Under DataContract only DataMember members are written, so Artikel travels with the list
        /// while the generic Objects view does not. Objects is recomputed on each read with OfType,
        /// which skips null entries and entries of other booking types.
        /// </summary>
        [DataMember]
        public IEnumerable<ArtikelListDto> Artikel { get; set; }
    }

    /// <summary>
    ///     Liste von PlanungsbuchungDto-Objekten
    /// </summary>
    [DataContract]
    public class PlanungsbuchungListDto<T> : PlanungsbuchungListDto where T : PlanungsbuchungDto
    {
        /// <summary>
        ///     Objektliste
        /// </summary>
        public IEnumerable<T> Objects { get { return List.OfType<T>(); } }
    }
}
