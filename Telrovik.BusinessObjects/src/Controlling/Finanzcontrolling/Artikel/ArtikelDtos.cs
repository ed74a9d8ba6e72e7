/*
 * Data contracts for the article master. The list form has number, name, group and price, and the
 * full form adds the cost type, cost centre and cost object an article books to. A list container
 * ships the articles together with the choices for those three fields. Nummer, Name, Kostenart and
 * Kostenstelle are Required, while Kostenträger may stay empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel
{
    /// <summary>
    /// An article planned in quantities; bookings on it take its price.
    /// </summary>
    [Serializable]
    [DataContract]
    [EntityDisplay("Artikel", "Artikel", Gender.Male)]
    public class ArtikelListDto : Dto
    {
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Nummer { get; set; }
        [DataMember]
        [Required]
        [Display(Order = 2)]
        public string Name { get; set; }
        [DataMember]
        [Display(Order = 3)]
        public string Gruppe { get; set; }
        /// <summary>
        /// Decimal keeps the price exact. DataType.Currency is display metadata only and does not
        /// change the stored value.
        /// </summary>
        [DataMember]
        [Display(Order = 4)]
        [DataType(DataType.Currency)]
        public decimal Preis { get; set; }
        [DataMember]
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Joins number and name with a space, so Nummer "100" and Name "Papier" give "100 Papier".
        /// A null part becomes an empty string, so a null Nummer with Name "Papier" gives "
        /// Papier".
        /// </summary>
        public override string ToString() => $"{Nummer} {Name}";
    }

    [Serializable]
    [DataContract]
    public class ArtikelDto : ArtikelListDto, INotDeletable
    {
        [DataMember]
        [DataType(DataType.MultilineText)]
        [Display(Order = 5)]
        public string Beschreibung { get; set; }
        [DataMember]
        [Required]
        [Display(Order = 6)]
        public KostenartListDto Kostenart { get; set; }
        [DataMember]
        [Required]
        [Display(Order = 7)]
        public KostenstelleListDto Kostenstelle { get; set; }
        /// <summary>
        /// Not Required, unlike Kostenart and Kostenstelle, so an article may have no Kostenträger.
        /// </summary>
        [DataMember]
        [Display(Order = 8)]
        public KostenträgerListDto Kostenträger { get; set; }
        [DataMember]
        public DateTime? DeletedAt { get; set; }
        [DataMember]
        public PersonListDto DeletedBy { get; set; }
    }

    /// <summary>
    /// The articles of one cost type and cost centre.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ArtikelstammListDto : ListDto<ArtikelDto>
    {
        /// <summary>
        /// The element types match ArtikelDto's Kostenart, Kostenstelle and Kostenträger, so these
        /// lists supply the choices for those fields.
        /// </summary>
        [DataMember]
        public IEnumerable<KostenartListDto> AvailableKostenarts { get; set; }
        [DataMember]
        public IEnumerable<KostenstelleListDto> BebuchbareKostenstellen { get; set; }
        [DataMember]
        public IEnumerable<KostenträgerListDto> BebuchbareKostenträger { get; set; }
    }
}
