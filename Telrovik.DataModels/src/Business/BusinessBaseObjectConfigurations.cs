/*
 * Fluent EF6 mappings for the four cost hierarchies. Each configuration class links an entity's
 * optional Parent to that parent's Children through ParentId, and adds a separate many-to-many
 * AllParents/AllChildren relation. ProjektBase also gets its Kostenstelle link. Kostenträger gets
 * its Kostenstelle link and its Leistungsgruppen.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Business
{
    class KostenartBaseConfiguration : EntityTypeConfiguration<KostenartBase>
    {
        public KostenartBaseConfiguration()
        {
            // ParentId is the foreign key, and because the relation is optional a null ParentId
            // makes the entity a root of its hierarchy.
            HasOptional(e => e.Parent).WithMany(e => e.Children).HasForeignKey(e => e.ParentId);
            // EF stores this many-to-many relation in its own join table, independent of ParentId,
            // so these links hold only what code writes into them.
            HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
        }
    }

    class KostenstelleBaseConfiguration : EntityTypeConfiguration<KostenstelleBase>
    {
        public KostenstelleBaseConfiguration()
        {
            HasOptional(e => e.Parent).WithMany(e => e.Children).HasForeignKey(e => e.ParentId);
            HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
        }
    }

    class KostenträgerBaseConfiguration : EntityTypeConfiguration<KostenträgerBase>
    {
        public KostenträgerBaseConfiguration()
        {
            HasOptional(e => e.Parent).WithMany(e => e.Children).HasForeignKey(e => e.ParentId);
            HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
        }
    }

    class ProjektBaseConfiguration : EntityTypeConfiguration<ProjektBase>
    {
        public ProjektBaseConfiguration()
        {
            HasOptional(e => e.Parent).WithMany(e => e.Children).HasForeignKey(e => e.ParentId);
            HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
            // A project may have no Kostenstelle; the inverse collection is
            // KostenstelleBase.Projekte.
            HasOptional(e => e.Kostenstelle).WithMany(e => e.Projekte).HasForeignKey(e => e.KostenstelleId);
        }
    }

    class KostenträgerConfiguration : EntityTypeConfiguration<Kostenträger>
    {
        public KostenträgerConfiguration()
        {
            HasOptional(e => e.Kostenstelle).WithMany(e => e.Kostenträger).HasForeignKey(e => e.KostenstelleId);
            // A many-to-many relation with no foreign key on either side, so EF keeps it in a join
            // table.
            HasMany(e => e.Leistungsgruppen).WithMany(e => e.Kostenträger);
        }
    }
}
