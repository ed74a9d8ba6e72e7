/*
 * Edge from an audit step to the end of the workflow: it has a source but no target, and it is
 * deleted together with its source step.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Rechnung
{
    /// <summary>Verbindung einer Prüfung zum Ende des Workflows.</summary>
    public class Endbeziehung : PrüfungsbeziehungBase, IHasSource
    {
    }

    class EndbeziehungConfiguration : EntityTypeConfiguration<Endbeziehung>
    {
        public EndbeziehungConfiguration()
        {
            HasRequired(e => e.Source)
                .WithMany()
                .WillCascadeOnDelete();
        }
    }
}
