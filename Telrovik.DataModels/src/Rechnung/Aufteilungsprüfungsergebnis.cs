/*
 * Result of an audit step for one split, exported as Minimal. It links the split by its two-part
 * key and the Aufteilungsprüfung that produced it.
 */
using System.ComponentModel.Composition;
using System.Data.Entity.ModelConfiguration;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    [Export(typeof(Minimal))]
    public class Aufteilungsprüfungsergebnis : Prüfungsergebnis
    {
        public virtual Aufteilung Aufteilung { get; set; }
        public int AufteilungId { get; set; }
        public int AufteilungRechnungId { get; set; }
        
        public virtual Aufteilungsprüfung Aufteilungsprüfung { get; set; }
        public int AufteilungsprüfungId { get; set; }
    }

    class AufteilungsprüfungsergebnisConfiguration : EntityTypeConfiguration<Aufteilungsprüfungsergebnis>
    {
        public AufteilungsprüfungsergebnisConfiguration()
        {
            // The pair AufteilungId and AufteilungRechnungId forms the foreign key, and deleting a
            // split does not cascade to its results.
            HasRequired(e => e.Aufteilung)
                .WithMany(e => e.Ergebnisse)
                .HasForeignKey(e => new { e.AufteilungId, e.AufteilungRechnungId })
                .WillCascadeOnDelete(false);
        }
    }
}
