/*
 * Edge between two audit steps. Source and Target are both required, and deleting either step does
 * not cascade to the edge.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>Verbindung zwischen zwei Prüfungen</summary>
    public class Prüfungsbeziehung : PrüfungsbeziehungBase, IHasSource, IHasTarget
    {
    }

    class PrüfungsbeziehungConfiguration : EntityTypeConfiguration<Prüfungsbeziehung>
    {
        public PrüfungsbeziehungConfiguration()
        {
            HasRequired(e => e.Source)
                .WithMany()
                .WillCascadeOnDelete(false);
            HasRequired(e => e.Target)
                .WithMany()
                .WillCascadeOnDelete(false);
        }
    }
}
