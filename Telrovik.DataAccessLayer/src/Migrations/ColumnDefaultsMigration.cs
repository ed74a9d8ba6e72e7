/*
 * Rolls the database schema back from one Entity Framework migration step, and identifies that
 * step to the migration runner. Down works in stages whose order matters: it renames and re-adds
 * columns, then drops foreign keys, indexes and primary keys, then alters and drops columns and
 * tables. After that it rebuilds the primary keys, restores the old index and column names, and
 * recreates indexes and foreign keys in their earlier shape. The explicit interface properties
 * supply the migration's Id, a null Source, and the Target model, which is read from the class's
 * resource file through the shared ResourceManager.
 */
namespace Telrovik.DataAccessLayer.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class ColumnDefaultsMigration : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata {
        
        /// <summary>
        /// Resource lookup is keyed to this class's type, so it reads the resource file belonging
        /// to this migration; Target is the only member here that uses it.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ColumnDefaultsMigration));
        
        /// <summary>
        /// Runs when the database is migrated back to a point before this migration. Foreign keys
        /// come off first because SQL Server refuses to drop a key, table or column that a
        /// constraint still depends on. Indexes go next so that the later AlterColumn and
        /// DropColumn calls do not hit columns that are still indexed.
        /// </summary>
        public override void Down() {
            RenameColumn("dbo.Istbuchungs", "Periode", "Planperiode");
            RenameColumn("dbo.Planbuchungs", "Periode", "Planperiode");
            RenameColumn("dbo.Forecastbuchungs", "Periode", "Planperiode");
            AddColumn("dbo.SaisonkurveVerteilungs", "ModifiedById", c => c.Int());
            AddColumn("dbo.SaisonkurveVerteilungs", "ModifiedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.SaisonkurveVerteilungs", "CreatedById", c => c.Int());
            AddColumn("dbo.SaisonkurveVerteilungs", "CreatedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            // These three columns are added as nullable, so rows that already exist get null
            // instead of needing a value.
            AddColumn("dbo.KostenartBases", "Inventar", c => c.Boolean());
            AddColumn("dbo.KostenartBases", "Detail", c => c.Int());
            AddColumn("dbo.KostenartBases", "Rechnungswesen", c => c.Boolean());
            AddColumn("dbo.HistoryRecordValues", "PropertyTypeString", c => c.String());
            // This foreign key and its index (dropped below) are recreated unchanged near the end.
            // That lets VerteilungsschlüsselId be altered to non-null in between.
            DropForeignKey("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel");
            // The constraint on BilanzpositionBase_Id has to go before that column is dropped; a
            // replacement on BilanzpositionId is added near the end.
            DropForeignKey("dbo.Bilanzpositionskommentars", "BilanzpositionBase_Id", "dbo.BilanzpositionBases");
            DropForeignKey("dbo.Kostenartkommentars", "KostenartId", "dbo.KostenartBases");
            // This three-column constraint points at the composite key of AccessListGroups. It
            // must be dropped before that key is removed and before GroupId and
            // AccessControlListId disappear from AccessListIntermediates.
            DropForeignKey("dbo.AccessListIntermediates", new[] { "AccessListGroupId", "AccessControlListId", "GroupId" }, "dbo.AccessListGroups");
            DropForeignKey("dbo.KTrKTrUmlageKostenträger", "Kostenträger_Id", "dbo.KostenträgerBase");
            DropForeignKey("dbo.KTrKTrUmlageKostenträger", "KTrKTrUmlage_Id", "dbo.KTrKTrUmlages");
            DropForeignKey("dbo.EskalationPersons", "Person_Id", "dbo.People");
            DropForeignKey("dbo.EskalationPersons", "Eskalation_Id", "dbo.Eskalations");
            DropForeignKey("dbo.EskalationGroups", "Group_Id", "dbo.Groups");
            DropForeignKey("dbo.EskalationGroups", "Eskalation_Id", "dbo.Eskalations");
            DropForeignKey("dbo.Prüfungsergebnis", "CheckedById", "dbo.People");
            DropForeignKey("dbo.Aufteilungs", "VerantwortlicherId", "dbo.People");
            DropForeignKey("dbo.AufteilungTags", "Tag_Id", "dbo.Tags");
            DropForeignKey("dbo.AufteilungTags", new[] { "Aufteilung_Id", "Aufteilung_RechnungId" }, "dbo.Aufteilungs");
            DropForeignKey("dbo.Aufteilungs", "SteuerschlüsselId", "dbo.Steuerschlüssel");
            DropForeignKey("dbo.Rechnungs", "VerantwortlicherId", "dbo.People");
            DropForeignKey("dbo.RechnungTags", "Tag_Id", "dbo.Tags");
            DropForeignKey("dbo.RechnungTags", "Rechnung_Id", "dbo.Rechnungs");
            DropForeignKey("dbo.Skontogrenzes", "RechnungId", "dbo.Rechnungs");
            DropForeignKey("dbo.Rechnungs", "RückstellungPersonId", "dbo.People");
            DropForeignKey("dbo.Rechnungs", "RejectedById", "dbo.People");
            DropForeignKey("dbo.Rechnungs", "PrüfungId", "dbo.Prüfung");
            DropForeignKey("dbo.RechnungPrüfung", "Prüfung_Id", "dbo.Prüfung");
            DropForeignKey("dbo.RechnungPrüfung", "Rechnung_Id", "dbo.Rechnungs");
            DropForeignKey("dbo.Rechnungs", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Rechnungs", "KontoId", "dbo.KostenartBases");
            DropForeignKey("dbo.Prüfungsergebnis", "RechnungsprüfungId", "dbo.Prüfung");
            DropForeignKey("dbo.Prüfungsergebnis", "RechnungId", "dbo.Rechnungs");
            DropForeignKey("dbo.Rechnungs", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.Rechnungs", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Aufteilungs", "RechnungId", "dbo.Rechnungs");
            DropForeignKey("dbo.Aufteilungs", "ProjektId", "dbo.ProjektBases");
            DropForeignKey("dbo.Aufteilungs", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Aufteilungs", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Aufteilungs", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Aufteilungs", "IstbuchungId", "dbo.Istbuchungs");
            DropForeignKey("dbo.Prüfungsergebnis", new[] { "AufteilungId", "AufteilungRechnungId" }, "dbo.Aufteilungs");
            DropForeignKey("dbo.Prüfungsergebnis", "AufteilungsprüfungId", "dbo.Prüfung");
            DropForeignKey("dbo.WorkflowDefinitions", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.PrüfungsbeziehungBase", "WorkflowDefinitionId", "dbo.WorkflowDefinitions");
            DropForeignKey("dbo.PrüfungsbeziehungBase", "TargetId", "dbo.Prüfung");
            DropForeignKey("dbo.PrüfungsbeziehungBase", "SourceId", "dbo.Prüfung");
            DropForeignKey("dbo.Conditions", new[] { "PrüfungsbeziehungBase_Id", "PrüfungsbeziehungBase_WorkflowDefinitionId" }, "dbo.PrüfungsbeziehungBase");
            DropForeignKey("dbo.Conditions", "Prüfung_Id", "dbo.Prüfung");
            DropForeignKey("dbo.Prüfung", "WorkflowDefinitionId", "dbo.WorkflowDefinitions");
            DropForeignKey("dbo.PrüfungPerson", "Person_Id", "dbo.People");
            DropForeignKey("dbo.PrüfungPerson", "Prüfung_Id", "dbo.Prüfung");
            DropForeignKey("dbo.PrüfungGroup", "Group_Id", "dbo.Groups");
            DropForeignKey("dbo.PrüfungGroup", "Prüfung_Id", "dbo.Prüfung");
            DropForeignKey("dbo.Conditions", "PersonId", "dbo.People");
            DropForeignKey("dbo.Aufteilungs", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.Kostenartkommentars", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Kostenartkommentars", "CreatedById", "dbo.People");
            DropForeignKey("dbo.HistoryRecords", "ModifiedById", "dbo.People");
            // Indexes are dropped only after every foreign key is gone. Several of them cover
            // columns that are dropped or altered further down, which SQL Server would reject
            // while an index still uses the column.
            DropIndex("dbo.KTrKTrUmlageKostenträger", new[] { "Kostenträger_Id" });
            DropIndex("dbo.KTrKTrUmlageKostenträger", new[] { "KTrKTrUmlage_Id" });
            DropIndex("dbo.EskalationPersons", new[] { "Person_Id" });
            DropIndex("dbo.EskalationPersons", new[] { "Eskalation_Id" });
            DropIndex("dbo.EskalationGroups", new[] { "Group_Id" });
            DropIndex("dbo.EskalationGroups", new[] { "Eskalation_Id" });
            DropIndex("dbo.AufteilungTags", new[] { "Tag_Id" });
            DropIndex("dbo.AufteilungTags", new[] { "Aufteilung_Id", "Aufteilung_RechnungId" });
            DropIndex("dbo.RechnungTags", new[] { "Tag_Id" });
            DropIndex("dbo.RechnungTags", new[] { "Rechnung_Id" });
            DropIndex("dbo.RechnungPrüfung", new[] { "Prüfung_Id" });
            DropIndex("dbo.RechnungPrüfung", new[] { "Rechnung_Id" });
            DropIndex("dbo.PrüfungPerson", new[] { "Person_Id" });
            DropIndex("dbo.PrüfungPerson", new[] { "Prüfung_Id" });
            DropIndex("dbo.PrüfungGroup", new[] { "Group_Id" });
            DropIndex("dbo.PrüfungGroup", new[] { "Prüfung_Id" });
            // A unique index on Datum alone is recreated after Datum is altered below.
            DropIndex("dbo.Planstands", "Uniq_Planstand");
            DropIndex("dbo.KTrKTrUmlages", new[] { "VerteilungsschlüsselId" });
            DropIndex("dbo.Tags", new[] { "Name" });
            DropIndex("dbo.Skontogrenzes", new[] { "RechnungId" });
            DropIndex("dbo.Rechnungs", new[] { "ModifiedById" });
            DropIndex("dbo.Rechnungs", new[] { "CreatedById" });
            DropIndex("dbo.Rechnungs", new[] { "EntityHistoryId" });
            DropIndex("dbo.Rechnungs", new[] { "RejectedById" });
            DropIndex("dbo.Rechnungs", new[] { "PrüfungId" });
            DropIndex("dbo.Rechnungs", new[] { "RückstellungPersonId" });
            DropIndex("dbo.Rechnungs", new[] { "KontoId" });
            DropIndex("dbo.Rechnungs", "IX_CombinedIbanBic");
            DropIndex("dbo.Rechnungs", new[] { "VerantwortlicherId" });
            DropIndex("dbo.Rechnungs", new[] { "Sequenznummer" });
            DropIndex("dbo.Rechnungs", new[] { "Rechnungsnummer" });
            DropIndex("dbo.Conditions", new[] { "PrüfungsbeziehungBase_Id", "PrüfungsbeziehungBase_WorkflowDefinitionId" });
            DropIndex("dbo.Conditions", new[] { "Prüfung_Id" });
            DropIndex("dbo.Conditions", new[] { "PersonId" });
            DropIndex("dbo.PrüfungsbeziehungBase", new[] { "TargetId" });
            DropIndex("dbo.PrüfungsbeziehungBase", new[] { "SourceId" });
            DropIndex("dbo.PrüfungsbeziehungBase", new[] { "WorkflowDefinitionId" });
            DropIndex("dbo.WorkflowDefinitions", new[] { "ModifiedById" });
            DropIndex("dbo.Prüfung", new[] { "WorkflowDefinitionId" });
            DropIndex("dbo.Prüfungsergebnis", new[] { "RechnungsprüfungId" });
            DropIndex("dbo.Prüfungsergebnis", new[] { "RechnungId" });
            DropIndex("dbo.Prüfungsergebnis", new[] { "AufteilungsprüfungId" });
            DropIndex("dbo.Prüfungsergebnis", new[] { "AufteilungId", "AufteilungRechnungId" });
            DropIndex("dbo.Prüfungsergebnis", new[] { "CheckedById" });
            DropIndex("dbo.Aufteilungs", new[] { "EntityHistoryId" });
            DropIndex("dbo.Aufteilungs", new[] { "IstbuchungId" });
            DropIndex("dbo.Aufteilungs", new[] { "VerantwortlicherId" });
            DropIndex("dbo.Aufteilungs", new[] { "SteuerschlüsselId" });
            DropIndex("dbo.Aufteilungs", new[] { "ProjektId" });
            DropIndex("dbo.Aufteilungs", new[] { "KostenträgerId" });
            DropIndex("dbo.Aufteilungs", new[] { "KostenstelleId" });
            DropIndex("dbo.Aufteilungs", new[] { "KostenartId" });
            DropIndex("dbo.Aufteilungs", new[] { "RechnungId" });
            // Both named indexes on these tables are dropped here and recreated under the same
            // names, on the column lists given further down.
            DropIndex("dbo.Kapazitätsverteilung", "UniqueVerteilung");
            DropIndex("dbo.Kapazitätsverteilung", "KapazitätsverteilungBaseObjects");
            DropIndex("dbo.Kostenstellenkapazität", "Uniq_Person_KSt_Basis");
            // Name becomes an unbounded string below, and such a column cannot be an index key.
            // For that reason this index is not recreated.
            DropIndex("dbo.Leistungstyps", new[] { "Name" });
            DropIndex("dbo.Kostenartkommentars", new[] { "ModifiedById" });
            DropIndex("dbo.Kostenartkommentars", new[] { "CreatedById" });
            DropIndex("dbo.Bilanzpositionskommentars", new[] { "BilanzpositionBase_Id" });
            DropIndex("dbo.HistoryRecords", new[] { "ModifiedById" });
            // Replaced further down by an index named IX_Combined on AccessControlListId,
            // PrincipalId and Permission.
            DropIndex("dbo.AccessListPersons", "IX_AccessListPerson_Combined");
            DropIndex("dbo.AccessListIntermediates", new[] { "AccessListGroupId", "AccessControlListId", "GroupId" });
            DropIndex("dbo.AccessListGroups", "IX_AccessListGroup_Combined");
            // Each of these three primary keys is re-added on Id alone after the tables and
            // columns below are removed. The composite foreign key into AccessListGroups was
            // dropped earlier, so its key can go now.
            DropPrimaryKey("dbo.Finanzpositionszuordnungs");
            DropPrimaryKey("dbo.AccessListIntermediates");
            DropPrimaryKey("dbo.AccessListGroups");
            // Making the column non-null fails if any row still holds null in it. Its index and
            // foreign key were removed above and are restored afterwards.
            AlterColumn("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", c => c.Int(nullable: false));
            AlterColumn("dbo.Planstands", "Datum", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            // Precision 18 with scale 2 leaves 16 digits before the decimal point and 2 after it,
            // so the largest value is 9999999999999999.99.
            AlterColumn("dbo.Kostenträgerwert", "Wert", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.Kostenstellenwerts", "Wert", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            // A string column with no length limit; an index covering it would block this alter.
            AlterColumn("dbo.Kapazitätsverteilung", "Kommentar", c => c.String());
            AlterColumn("dbo.Leistungstyps", "Name", c => c.String());
            DropColumn("dbo.Istbuchungs", "Periode");
            DropColumn("dbo.Planbuchungs", "Periode");
            DropColumn("dbo.Forecastbuchungs", "Periode");
            // Dropped before the Kostenstellenkapazität unique index is rebuilt, and the rebuilt
            // index lists PersonId, KostenstelleId, BasisType and BasisYear.
            DropColumn("dbo.Kostenstellenkapazität", "Quartal");
            DropColumn("dbo.Steuerschlüssel", "IsEmpty");
            DropColumn("dbo.Kostenartkommentars", "ModifiedById");
            DropColumn("dbo.Kostenartkommentars", "ModifiedAt");
            DropColumn("dbo.Kostenartkommentars", "CreatedById");
            DropColumn("dbo.Kostenartkommentars", "CreatedAt");
            DropColumn("dbo.Bilanzpositionskommentars", "BilanzpositionBase_Id");
            DropColumn("dbo.KostenartBases", "Rechnungseingang");
            DropColumn("dbo.KostenartBases", "ZentralePlanung");
            DropColumn("dbo.HistoryRecords", "ModifiedById");
            DropColumn("dbo.HistoryRecords", "ModifiedAt");
            // These two columns were part of the three-column foreign key removed above, and the
            // primary key of this table was dropped just before.
            DropColumn("dbo.AccessListIntermediates", "GroupId");
            DropColumn("dbo.AccessListIntermediates", "AccessControlListId");
            // The link tables go first, followed by the tables they joined. All foreign keys among
            // these tables were dropped earlier, so no remaining constraint blocks any of these
            // drops.
            DropTable("dbo.KTrKTrUmlageKostenträger");
            DropTable("dbo.EskalationPersons");
            DropTable("dbo.EskalationGroups");
            DropTable("dbo.AufteilungTags");
            DropTable("dbo.RechnungTags");
            DropTable("dbo.RechnungPrüfung");
            DropTable("dbo.PrüfungPerson");
            DropTable("dbo.PrüfungGroup");
            DropTable("dbo.EditorActions");
            DropTable("dbo.Eskalations");
            DropTable("dbo.Tags");
            DropTable("dbo.Skontogrenzes");
            DropTable("dbo.Rechnungs");
            DropTable("dbo.Conditions");
            DropTable("dbo.PrüfungsbeziehungBase");
            DropTable("dbo.WorkflowDefinitions");
            DropTable("dbo.Prüfung");
            DropTable("dbo.Prüfungsergebnis");
            DropTable("dbo.Aufteilungs");
            // The AccessListGroups key on Id must exist before the single-column foreign key from
            // AccessListIntermediates is added at the end.
            AddPrimaryKey("dbo.Finanzpositionszuordnungs", "Id");
            AddPrimaryKey("dbo.AccessListIntermediates", "Id");
            AddPrimaryKey("dbo.AccessListGroups", "Id");
            // The index is renamed before its column so that each keeps the IX_ plus column naming
            // pattern once both are restored.
            RenameIndex(table: "dbo.HistoryRecords", name: "IX_EntityHistoryId", newName: "IX_EntityHistory_Id");
            RenameColumn(table: "dbo.HistoryRecords", name: "EntityHistoryId", newName: "EntityHistory_Id");
            // Recreated before the matching foreign key below, the same pairing that was removed
            // at the start.
            CreateIndex("dbo.KTrKTrUmlages", "VerteilungsschlüsselId");
            CreateIndex("dbo.Planstands", "Datum", unique: true);
            CreateIndex("dbo.Kapazitätsverteilung", new[] { "KostenstellenverteilungId", "KostenträgerId", "ProjektId" }, unique: true, name: "UniqueVerteilung");
            CreateIndex("dbo.Kostenstellenkapazität", new[] { "PersonId", "KostenstelleId", "BasisType", "BasisYear" }, unique: true, name: "Uniq_Person_KSt_Basis");
            // These index the ModifiedById and CreatedById columns re-added at the top of this
            // method. Their foreign keys to People are added last, without cascade delete.
            CreateIndex("dbo.SaisonkurveVerteilungs", "ModifiedById");
            CreateIndex("dbo.SaisonkurveVerteilungs", "CreatedById");
            CreateIndex("dbo.AccessListPersons", new[] { "AccessControlListId", "PrincipalId", "Permission" }, name: "IX_Combined");
            CreateIndex("dbo.AccessListGroups", "AccessControlListId");
            CreateIndex("dbo.AccessListGroups", "PrincipalId");
            // With cascadeDelete true, deleting a referenced row also deletes the rows that point
            // to it. Here that means a Kostenträgerschlüssel row and the KTrKTrUmlages using it as
            // VerteilungsschlüsselId.
            AddForeignKey("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel", "Id", cascadeDelete: true);
            // The restored reference uses BilanzpositionId in place of the dropped
            // BilanzpositionBase_Id column, and cascades deletes from BilanzpositionBases to its
            // comments.
            AddForeignKey("dbo.Bilanzpositionskommentars", "BilanzpositionId", "dbo.BilanzpositionBases", "Id", cascadeDelete: true);
            AddForeignKey("dbo.Kostenartkommentars", "KostenartId", "dbo.KostenartBases", "Id", cascadeDelete: true);
            // Uses only AccessListGroupId, matching the single-column key just re-added on
            // AccessListGroups.Id.
            AddForeignKey("dbo.AccessListIntermediates", "AccessListGroupId", "dbo.AccessListGroups", "Id", cascadeDelete: true);
            // AddForeignKey defaults to no cascade delete, so a People row still referenced by
            // these columns cannot be deleted.
            AddForeignKey("dbo.SaisonkurveVerteilungs", "ModifiedById", "dbo.People", "Id");
            AddForeignKey("dbo.SaisonkurveVerteilungs", "CreatedById", "dbo.People", "Id");
            // The statement text is handed to the provider as a step of this migration. Passing
            // false keeps it inside the migration's transaction rather than running it on its own,
            // and the third argument goes to the provider as its anonymous arguments.
            Sql("REVALUE FUNCTION", false, new IntPair<int, int>(3, 513));
        }
        
        /// <summary>
        /// Entity Framework records this string in its migration history to tell whether this step
        /// has been applied; it is returned unchanged.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id {
            get { return "202003042205166_4.3"; }
        }
        
        /// <summary>
        /// Returning null means this migration supplies no model snapshot for the state before it.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source {
            get { return null; }
        }
        
        /// <summary>
        /// The model state this migration leads to, stored as the "Target" resource string and read
        /// through the ResourceManager field above.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
