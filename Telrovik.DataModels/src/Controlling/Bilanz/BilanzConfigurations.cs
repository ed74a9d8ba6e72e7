/*
 * Entity Framework mappings for balance and finance positions. Each has an optional Parent through
 * ParentId, forming a tree whose roots have no parent, plus a separate many-to-many
 * AllParents/AllChildren relation that is mapped independently of Parent.
 */
using System.Data.Entity.ModelConfiguration;

namespace Telrovik.DataModels.Controlling.Bilanz
{
    class BilanzpositionBaseConfiguration : EntityTypeConfiguration<BilanzpositionBase>
    {
        public BilanzpositionBaseConfiguration()
        {
            HasOptional(e => e.Parent).WithMany(e => e.Children).HasForeignKey(e => e.ParentId);
            HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
            // Every comment requires its BilanzpositionBase, linked by the key BilanzpositionId.
            HasMany(e => e.Kommentare).WithRequired(k => k.BilanzpositionBase).HasForeignKey(k => k.BilanzpositionId);
        }
    }

    class FinanzpositionBaseConfiguration : EntityTypeConfiguration<FinanzpositionBase>
    {
        public FinanzpositionBaseConfiguration()
        {
            HasOptional(e => e.Parent).WithMany(e => e.Children).HasForeignKey(e => e.ParentId);
            HasMany(e => e.AllParents).WithMany(e => e.AllChildren);
        }
    }
}
