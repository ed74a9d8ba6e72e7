/*
 * Workflow edge from the start to a Prüfung. The mapping makes its Target required and deletes
 * these edges when the target is deleted.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>Verbindung vom Start des Workflows zu einer Prüfung.</summary>
    public class Startbeziehung : PrüfungsbeziehungBase, IHasTarget
    {
    }

    class StartbeziehungConfiguration : EntityTypeConfiguration<Startbeziehung>
    {
        public StartbeziehungConfiguration()
        {
            HasRequired(e => e.Target)
                .WithMany()
                .WillCascadeOnDelete();
        }
    }
}
