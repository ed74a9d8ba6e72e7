/*
 * Requires every Kapazitätsverteilung to have a Kostenstellenverteilung, which lists it in its
 * Verteilungen collection.
 */
using System.Data.Entity.ModelConfiguration;
using Telrovik.DataModels.Controlling.IBL;

namespace Telrovik.DataModels.Controlling.Kapazitäten
{
    class KapazitätsverteilungConfiguration : EntityTypeConfiguration<Kapazitätsverteilung>
    {
        public KapazitätsverteilungConfiguration()
        {
            this.HasRequired(e => e.Kostenstellenverteilung)
                .WithMany(e => e.Verteilungen);
        }
    }
}
