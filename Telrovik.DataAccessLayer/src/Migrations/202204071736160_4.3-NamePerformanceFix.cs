/*
 * Renames four foreign-key constraints and adds two indexes; Down reverts the names and drops the
 * indexes. EF derives a constraint name from the dependent table, the principal table and the
 * column, so dropping by the underscored column and re-adding on the plain column renames the
 * constraint. No column itself is changed.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity.Migrations;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class _43NamePerformanceFix : DbMigration
    {
        public override void Up()
        {
            // Targets the constraint named FK_dbo.Auftragsausführung_dbo.Auftrags_Auftrag_Id; the
            // following add creates FK_dbo.Auftragsausführung_dbo.Auftrags_AuftragId.
            DropForeignKey("dbo.Auftragsausführung", "Auftrag_Id", "dbo.Auftrags");
            AddForeignKey("dbo.Auftragsausführung", "AuftragId", "dbo.Auftrags", "Id", cascadeDelete: true);
            DropForeignKey("dbo.Auftragsleistungs", "Auftrag_Id", "dbo.Auftrags");
            AddForeignKey("dbo.Auftragsleistungs", "AuftragId", "dbo.Auftrags", "Id", cascadeDelete: true);
            DropForeignKey("dbo.HistoryRecords", "EntityHistory_Id", "dbo.EntityHistories");
            // With no principal column given, EF uses Id.
            AddForeignKey("dbo.HistoryRecords", "EntityHistoryId", "dbo.EntityHistories", cascadeDelete: true);
            DropForeignKey("dbo.ProjektBases", "Geschäftsfeld_Id", "dbo.KostenträgerBase");
            // Without cascadeDelete, deleting a referenced KostenträgerBase row fails while
            // ProjektBases rows still point to it.
            AddForeignKey("dbo.ProjektBases", "GeschäftsfeldId", "dbo.KostenträgerBase");
            // The index takes its default name from PersonId alone, which is how Down finds it
            // again.
            CreateIndex("dbo.AccessListIntermediates", "PersonId", anonymousArguments: new IndexColumnsAnnotation<string[]>(new[] { "ExtendedPermissionsString" }));
            CreateIndex("dbo.KostenträgerBase", new[] { "DeletedAt", "Discriminator" });
        }
        
        public override void Down()
        {
            // Down drops the indexes first and then rebuilds each constraint under its old name.
            DropIndex("dbo.AccessListIntermediates", new[] { "PersonId" });
            DropIndex("dbo.KostenträgerBase", new[] { "DeletedAt", "Discriminator" });
            DropForeignKey("dbo.Auftragsausführung", "AuftragId", "dbo.Auftrags");
            // The explicit name restores the old constraint name, but the key stays on AuftragId
            // because Up never moved the column.
            AddForeignKey("dbo.Auftragsausführung", "AuftragId", "dbo.Auftrags", "Id", cascadeDelete: true, name: "FK_dbo.Auftragsausführung_dbo.Auftrags_Auftrag_Id");
            DropForeignKey("dbo.Auftragsleistungs", "AuftragId", "dbo.Auftrags");
            AddForeignKey("dbo.Auftragsleistungs", "AuftragId", "dbo.Auftrags", "Id", cascadeDelete: true, name: "FK_dbo.Auftragsleistungs_dbo.Auftrags_Auftrag_Id");
            DropForeignKey("dbo.HistoryRecords", "EntityHistoryId", "dbo.EntityHistories");
            AddForeignKey("dbo.HistoryRecords", "EntityHistoryId", "dbo.EntityHistories", cascadeDelete: true, name: "FK_dbo.HistoryRecords_dbo.EntityHistories_EntityHistory_Id");
            DropForeignKey("dbo.ProjektBases", "GeschäftsfeldId", "dbo.KostenträgerBase");
            AddForeignKey("dbo.ProjektBases", "GeschäftsfeldId", "dbo.KostenträgerBase", name: "FK_dbo.ProjektBases_dbo.KostenträgerBase_Geschäftsfeld_Id");
        }
    }
}
