/*
 * Incoming invoice entity with supplier, amount, payment and workflow data, plus the Entity
 * Framework mapping of its relations. Prüfung, PastPrüfungen and Ergebnisse carry the review
 * workflow. Aufteilungen are required children, and CurrentAufteilungen filters out those with
 * IsDeleted set. Skontogrenze rows hold the cash-discount tiers. The static Serialize and
 * Deserialize pair converts the ArchiveData object to ArchiveDataSerialized and back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using System.Linq;
using DelegateDecompiler;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>
    /// Incoming invoice. While in the workflow, Prüfung is the step it waits at; PastPrüfungen holds
    /// the steps already passed.
    /// </summary>
    public class Rechnung : EntityBase, IHasTags, IKeepsHistory
    {
        /// <summary>Name des Kreditors.</summary>
        [RequiredForWorkflow]
        public string Name { get; set; }

        public int? IdentNr { get; set; }

        [RequiredForWorkflow]
        public string Rechnungsnummer { get; set; }

        public DateTime? Rechnungsdatum { get; set; }

        public DateTime? Buchungsdatum { get; set; }

        public string Sequenznummer { get; set; }

        public decimal? Betrag { get; set; }

        public string Währung { get; set; }

        public string Buchungstext { get; set; }

        public string Notiz { get; set; }

        public string IBAN { get; set; }

        public string BIC { get; set; }

        /// <summary>Zahlungsfrist in Tagen.</summary>
        public byte? Zahlungsfrist { get; set; }

        public bool IsNetto { get; set; }

        public bool ExternerZahlungsdienstleister { get; set; }

        public bool AnFiBuÜbermittelt { get; set; }

        /// <summary>
        /// Required key of Abteilung, which is a Kostenstelle.
        /// </summary>
        public int AbteilungId { get; set; }

        public virtual Kostenstelle Abteilung { get; set; }

        public int? VerantwortlicherId { get; set; }

        public virtual Person Verantwortlicher { get; set; }

        public int? PrüfungId { get; set; }

        public virtual Prüfung Prüfung { get; set; }

        public DateTime? WorkflowStart { get; set; }

        public virtual ICollection<Prüfung> PastPrüfungen { get; set; }

        public virtual ICollection<Aufteilung> Aufteilungen { get; set; }

        [Computed]
        public IEnumerable<Aufteilung> CurrentAufteilungen => Aufteilungen.Where(a => !a.IsDeleted);

        public virtual ICollection<Rechnungsprüfungsergebnis> Ergebnisse { get; set; }

        public virtual ICollection<Skontogrenze> Skontogrenzen { get; set; }

        public virtual HashSet<Tag> Tags { get; set; }

        public string RückstellungKommentar { get; set; }

        public DateTime? RückstellungDatum { get; set; }

        public DateTime? RückstellungFrist { get; set; }

        public int? RückstellungPersonId { get; set; }

        public virtual Person RückstellungPerson { get; set; }

        public DateTime? RejectedAt { get; set; }

        public int? RejectedById { get; set; }

        public virtual Person RejectedBy { get; set; }

        public string RejectedComment { get; set; }

        /// <summary>
        /// Where the invoice document is archived: the archive's own data, binary serialized.
        /// </summary>
        public byte[] ArchiveDataSerialized { get; set; }

        /// <summary>
        /// Each get deserializes afresh, so changes to the returned object are lost unless it is
        /// assigned back. A null byte array reads as null, and assigning null stores null.
        /// </summary>
        [NotMapped]
        public object ArchiveData
        {
            get => Deserialize(ArchiveDataSerialized);
            set => ArchiveDataSerialized = Serialize(value);
        }

        /// <summary>A negative amount makes the invoice a credit note.</summary>
        [NotMapped]
        public bool Gutschrift => Betrag < 0;

        /// <summary>
        /// Computed and not stored. A null Betrag compares as false, so it reads Rechnung; a Betrag
        /// of -150.00 reads Gutschrift.
        /// </summary>
        [NotMapped]
        public string Discriminator => Gutschrift ? "Gutschrift" : "Rechnung";

        public int? EntityHistoryId { get; set; }

        public virtual EntityHistory EntityHistory { get; set; }

        public override string ToString()
        {
            // Sequenznummer may be null, so ToString can return null.
            return Sequenznummer;
        }

        /// <summary>
        /// Null maps to null. Otherwise the object graph must be serializable, or BinaryFormatter
        /// throws SerializationException.
        /// </summary>
        public static byte[] Serialize(object value)
        {
            if (value == null)
                return null;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reverses Serialize; null bytes give null.
        /// </summary>
        public static object Deserialize(byte[] valueSerialized)
        {
            if (valueSerialized == null)
                return null;
            using (var stream = new MemoryStream(valueSerialized))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// Tags and PastPrüfungen are many-to-many relations with no inverse navigation, each stored in
    /// a join table. Prüfung is optional with no inverse, so several invoices may point to the same
    /// one. Every Aufteilung requires its Rechnung.
    /// </summary>
    class RechnungConfiguration : EntityTypeConfiguration<Rechnung>
    {
        public RechnungConfiguration()
        {
            HasMany(o => o.Tags).WithMany();
            HasMany(o => o.PastPrüfungen).WithMany();
            HasOptional(o => o.Prüfung).WithMany();
            HasMany(o => o.Aufteilungen).WithRequired(o => o.Rechnung);
        }
    }

    /// <summary>
    /// Cash discount of SkontoProzent when paid within Tage days.
    /// </summary>
    public class Skontogrenze : Minimal
    {
        public int RechnungId { get; set; }

        public virtual Rechnung Rechnung { get; set; }

        /// <summary>
        /// Tage is a byte, so 0 to 255 days. An invoice holds several tiers in
        /// Rechnung.Skontogrenzen.
        /// </summary>
        public byte Tage { get; set; }

        public decimal SkontoProzent { get; set; }
    }
}
