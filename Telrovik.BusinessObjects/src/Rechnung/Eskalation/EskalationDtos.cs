/*
 * Data contracts for invoice escalations. EskalationDto holds a name, a day count and a colour,
 * and each kind (Gesamt, Prüfung, Skonto, Zahlung) is an empty subclass, so the runtime type alone
 * tells the kind. The WithNotifications variants add the persons and groups to notify. The
 * KnownType list on the base lets the data contract serializer read and write the four plain kinds
 * wherever EskalationDto is the declared type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Rechnung.Eskalation
{
    /// <summary>
    /// An escalation: after Days the invoice is marked in its colour.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(GesamteskalationDto))]
    [KnownType(typeof(PrüfungseskalationDto))]
    [KnownType(typeof(SkontoeskalationDto))]
    [KnownType(typeof(ZahlungseskalationDto))]
    [EntityDisplay("Eskalation", "Eskalationen", Gender.Female)]
    public abstract class EskalationDto : Dto
    {
        [DataMember]
        [Required]
        [Display(Order = 1)]
        public string Name { get; set; }
        [DataMember]
        [Display(Order = 2, Name = "Tage")]
        public int Days { get; set; }
        /// <summary>
        /// Only ColorValue is serialized; it holds the colour as a 32-bit ARGB integer, so opaque
        /// red 0xFFFF0000 is stored as -65536.
        /// </summary>
        [DataMember]
        public int ColorValue { get; set; }
        /// <summary>
        /// Color is rebuilt from ColorValue on every read, so a named colour comes back unnamed:
        /// FromArgb(Color.Red.ToArgb()) has the same ARGB value but does not compare equal to
        /// Color.Red.
        /// </summary>
        [IgnoreDataMember]
        public System.Drawing.Color Color { get => System.Drawing.Color.FromArgb(ColorValue); set => ColorValue = value.ToArgb(); }
        public override string ToString() => Name;
    }

    [Serializable]
    [DataContract]
    public class GesamteskalationDto : EskalationDto
    {
    }

    [Serializable]
    [DataContract]
    public class PrüfungseskalationDto : EskalationDto
    {
    }

    [Serializable]
    [DataContract]
    public class SkontoeskalationDto : EskalationDto
    {
    }

    [Serializable]
    [DataContract]
    public class ZahlungseskalationDto : EskalationDto
    {
    }

    /// <summary>
    /// An escalation with the persons and groups that are notified.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class EskalationWithNotificationsDto : EskalationDto
    {
        [DataMember]
        public IEnumerable<PersonListDto> Persons { get; set; }
        [DataMember]
        public IEnumerable<GroupListDto> Groups { get; set; }
    }

    [Serializable]
    [DataContract]
    public class GesamteskalationWithNotificationsDto : EskalationWithNotificationsDto
    {
    }

    [Serializable]
    [DataContract]
    public class PrüfungseskalationWithNotificationsDto : EskalationWithNotificationsDto
    {
    }

    [Serializable]
    [DataContract]
    public class SkontoeskalationWithNotificationsDto : EskalationWithNotificationsDto
    {
    }

    [Serializable]
    [DataContract]
    public class ZahlungseskalationWithNotificationsDto : EskalationWithNotificationsDto
    {
    }
}
