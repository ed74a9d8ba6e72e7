using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{
    /// <summary>
    /// Amount booked on a Kostenart and Kostenstelle, optionally on a Kostenträger and a Projekt,
    /// for the month Periode.
    /// </summary>
    public abstract class Buchung : EntityBase, IHasPeriode, IHasKostenart, IHasKostenstelle, IHasKostenträger, IHasProjekt, IHasTags, Attachment.IHasAttachments
    {
        /// <summary>First day of the booked month.</summary>
        [DataType(DataType.Date)]
        public DateTime Periode { get; set; }

        public virtual decimal Betrag { get; set; }

        public string Text { get; set; }

        [Index("IX_GrundobjektId_Combined", 1)]
        public int KostenartId { get; set; }

        public virtual Kostenart Kostenart { get; set; }

        [Index("IX_GrundobjektId_Combined", 2)]
        public int KostenstelleId { get; set; }

        public virtual Kostenstelle Kostenstelle { get; set; }

        [Index("IX_GrundobjektId_Combined", 3)]
        public int? KostenträgerId { get; set; }

        public virtual Kostenträger Kostenträger { get; set; }

        [Index("IX_GrundobjektId_Combined", 4)]
        public int? ProjektId { get; set; }

        public virtual Projekt Projekt { get; set; }

        public virtual HashSet<Tag> Tags { get; set; }

        /// <summary>
        /// How the booking counts in the Finanzrechnung: Positiv normally, Neutral not at all,
        /// Negativ with debit and credit swapped.
        /// </summary>
        public NBFinanz NBFinanz { get; set; }

        /// <summary>Where the booking came from, e.g. the import, an Umlage or "IBL".</summary>
        public string Quelle { get; set; }

        /// <summary>The booking this one cancels.</summary>
        public int? StorniertId { get; set; }

        /// <summary>Attachments of the booking.</summary>
        public int? AttachedId { get; set; }

        public virtual Attachment.AttachmentList Attached { get; set; }
    }

    /// <summary>
    /// Booking from accounting (actual figures).
    /// </summary>
    [Permission.PermissionHandler(typeof(IstbuchungPermissionHandler))]
    public class Istbuchung : Buchung, IStornobuchung
    {
        [DataType(DataType.Date)]
        public DateTime Buchungsdatum { get; set; }

        /// <summary>Identifies the import the booking came with.</summary>
        public Guid? JournalnummerGuid { get; set; }

        public int? RechnungId { get; set; }

        public virtual Rechnung.Rechnung Rechnung { get; set; }

        public int? VerteilungsartId { get; set; }

        public virtual IBL.Verteilungsart Verteilungsart { get; set; }

        public virtual Istbuchung Storniert { get; set; }

        public string Belegnummer { get; set; }

        [DataType(DataType.Date)]
        public DateTime? Belegdatum { get; set; }

        [DataType(DataType.Date)]
        public DateTime? InvoiceDate { get; set; }

        /// <summary>Number of the import journal the booking came with.</summary>
        public long? Journalnummer { get; set; }

        public string Beschreibung { get; set; }

        Buchung IStornobuchung.Storniert
        {
            get => Storniert;
            set => Storniert = (Istbuchung)value;
        }
    }

    /// <summary>
    /// Booking of planned figures; IsEntireYear spreads the amount over the whole year.
    /// </summary>
    public abstract class Planungsbuchung : Buchung
    {
        public bool IsEntireYear { get; set; }

        /// <summary>The planning state the booking was frozen with, null while current.</summary>
        public int? PlanstandId { get; set; }

        public virtual Planstand Planstand { get; set; }

        /// <summary>The current booking this frozen copy was taken from.</summary>
        public int? OriginalBuchungId { get; set; }

        /// <summary>
        /// New booking of type T with the values of the given one (amount, text, period, base
        /// objects, financing and, for article bookings, article, quantity and unit price).
        /// </summary>
        public static T CreateFrom<T>(Planungsbuchung buchung) where T : Planungsbuchung, new()
        {
            var result = new T
            {
                Periode = buchung.Periode,
                Betrag = buchung.Betrag,
                Text = buchung.Text,
                KostenartId = buchung.KostenartId,
                KostenstelleId = buchung.KostenstelleId,
                KostenträgerId = buchung.KostenträgerId,
                ProjektId = buchung.ProjektId,
                NBFinanz = buchung.NBFinanz,
                Quelle = buchung.Quelle,
                IsEntireYear = buchung.IsEntireYear,
                Tags = buchung.Tags != null ? new HashSet<Tag>(buchung.Tags) : null
            };
            if (buchung is IArtikelbuchung quelle && result is IArtikelbuchung ziel)
            {
                ziel.ArtikelId = quelle.ArtikelId;
                ziel.Einzelpreis = quelle.Einzelpreis;
                ziel.Menge = quelle.Menge;
            }

            return result;
        }
    }

    [Permission.PermissionHandler(typeof(PlanbuchungPermissionHandler))]
    public class Planbuchung : Planungsbuchung, IStornobuchung
    {
        public virtual Planbuchung Storniert { get; set; }

        Buchung IStornobuchung.Storniert
        {
            get => Storniert;
            set => Storniert = (Planbuchung)value;
        }
    }

    [Permission.PermissionHandler(typeof(ForecastbuchungPermissionHandler))]
    public class Forecastbuchung : Planungsbuchung, IStornobuchung
    {
        public virtual Forecastbuchung Storniert { get; set; }

        Buchung IStornobuchung.Storniert
        {
            get => Storniert;
            set => Storniert = (Forecastbuchung)value;
        }
    }

    /// <summary>
    /// Booking that can cancel (stornieren) another booking of its kind.
    /// </summary>
    public interface IStornobuchung
    {
        int? StorniertId { get; set; }

        Buchung Storniert { get; set; }
    }

    /// <summary>
    /// Whether and with which sign a booking counts in the Finanzrechnung. NONE only marks lines
    /// that are not split by it.
    /// </summary>
    public enum NBFinanz : byte
    {
        Positiv = 0,
        Neutral = 1,
        Negativ = 2,
        Ignorieren = 3,
        NONE = 4
    }

    /// <summary>
    /// Month of a booking or of an aggregate of bookings.
    /// </summary>
    public interface IHasPeriode
    {
        DateTime Periode { get; }
    }

    /// <summary>
    /// Planned booking of a quantity of an Artikel at a unit price.
    /// </summary>
    public interface IArtikelbuchung
    {
        int Menge { get; set; }

        decimal Einzelpreis { get; set; }

        Artikel Artikel { get; set; }

        int ArtikelId { get; set; }

        int KostenartId { get; set; }

        Kostenart Kostenart { get; set; }

        int KostenstelleId { get; set; }

        Kostenstelle Kostenstelle { get; set; }
    }

    public class Artikelplanbuchung : Planbuchung, IArtikelbuchung
    {
        public int Menge { get; set; }

        public decimal Einzelpreis { get; set; }

        public virtual Artikel Artikel { get; set; }

        public int ArtikelId { get; set; }

        /// <summary>
        /// Amount is always quantity times unit price; assigned values are discarded.
        /// </summary>
        public override decimal Betrag
        {
            get
            {
                return Menge * Einzelpreis;
            }

            set
            { }
        }

        public new Artikelplanbuchung Storniert { get; set; }
    }

    /// <summary>
    /// Frozen state of the plan or of the forecast at Datum.
    /// </summary>
    public class Planstand : EntityBase
    {
        [Index("Uniq_Planstand", 1, IsUnique = true)]
        public bool IsForecast { get; set; }

        [Index("Uniq_Planstand", 2, IsUnique = true)]
        public DateTime Datum { get; set; }

        public string Name { get; set; }

        public virtual ICollection<Planungsbuchung> Buchungen { get; set; }
    }

    /// <summary>
    /// Yearly increase (as a factor) applied to the plan of a Kostenart.
    /// </summary>
    public class Steigerung : EntityBase, IHasKostenart
    {
        public int KostenartId { get; set; }

        public virtual Kostenart Kostenart { get; set; }

        public int Wirtschaftsjahr { get; set; }

        public decimal Wert { get; set; }

        public string Bezeichnung { get; set; }
    }
}
