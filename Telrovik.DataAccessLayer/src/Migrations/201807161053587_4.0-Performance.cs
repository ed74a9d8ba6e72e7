/*
 * Replaces the single-column indexes on the two access-list tables with composite indexes, and
 * adds composite indexes to the three booking tables. Down drops these and restores the
 * single-column indexes, so the two methods must stay mirror images for a rollback to reach the
 * prior schema.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class _40Performance : DbMigration
    {
        public override void Up()
        {
            // Dropping by column list makes EF derive the default name, here IX_AccessListGroupId,
            // so an existing index must carry that exact name or the drop fails.
            DropIndex("dbo.AccessListIntermediates", new[] { "AccessListGroupId" });
            DropIndex("dbo.AccessListIntermediates", new[] { "PersonId" });
            DropIndex("dbo.AccessListPersons", new[] { "AccessControlListId" });
            DropIndex("dbo.AccessListPersons", new[] { "PrincipalId" });
            // Lookups on AccessListGroupId, or on AccessListGroupId with PersonId, can be served
            // from this index alone; lookups on PersonId alone lose their leading-column index.
            CreateIndex("dbo.AccessListIntermediates", new[] { "AccessListGroupId", "PersonId", "CanWrite" }, name: "IX_Combined");
            CreateIndex("dbo.AccessListPersons", new[] { "AccessControlListId", "PrincipalId", "Permission" }, name: "IX_Combined");
            // Only Planperiode forms the index key; the further column list reaches the SQL
            // generator solely through anonymousArguments.
            CreateIndex("dbo.Istbuchungs", new[] { "Planperiode" }, name: "IX_GrundobjektId_Betrag_Combined",
                anonymousArguments: new IndexColumnsAnnotation<string[]>(new[] { "KostenartId", "KostenstelleId", "KostenträgerId", "ProjektId", "Betrag" }));
            CreateIndex("dbo.Forecastbuchungs", new[] { "Planperiode", "Discriminator" }, name: "IX_GrundobjektId_Combined",
                anonymousArguments: new IndexColumnsAnnotation<string[]>(new[] { "KostenartId", "KostenstelleId", "KostenträgerId", "ProjektId" }));
            CreateIndex("dbo.Planbuchungs", new[] { "Planperiode", "Discriminator" }, name: "IX_GrundobjektId_Combined",
                anonymousArguments: new IndexColumnsAnnotation<string[]>(new[] { "KostenartId", "KostenstelleId", "KostenträgerId", "ProjektId" }));
        }
        
        public override void Down()
        {
            // New indexes are dropped before the single-column ones are recreated, reversing Up.
            DropIndex("dbo.Istbuchungs", "IX_GrundobjektId_Betrag_Combined");
            DropIndex("dbo.Forecastbuchungs", "IX_GrundobjektId_Combined");
            DropIndex("dbo.Planbuchungs", "IX_GrundobjektId_Combined");
            DropIndex("dbo.AccessListPersons", "IX_Combined");
            DropIndex("dbo.AccessListIntermediates", "IX_Combined");
            CreateIndex("dbo.AccessListPersons", "PrincipalId");
            CreateIndex("dbo.AccessListPersons", "AccessControlListId");
            CreateIndex("dbo.AccessListIntermediates", "PersonId");
            CreateIndex("dbo.AccessListIntermediates", "AccessListGroupId");
        }
    }
}
