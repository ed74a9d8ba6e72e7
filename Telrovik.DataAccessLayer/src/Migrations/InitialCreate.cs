/*
 * Undoes the initial schema through Entity Framework 6 migration calls, in three passes: first the
 * listed foreign key constraints, then the indexes, then the tables. The constraint pass has to
 * come first. SQL Server refuses to drop a table that another table's foreign key still
 * references, and several tables here reference one another in both directions. Each call only
 * records an operation, and the migrator runs the operations in the order written. The migration's
 * Id and target model come from the IMigrationMetadata side of the same partial class.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// Runs when the database is migrated back past this migration. The calls form three
        /// consecutive blocks: foreign keys, indexes, tables. Any table or relationship added to
        /// this schema needs matching entries in the relevant blocks, with its constraint drop
        /// placed before the drop of its principal table. A constraint left behind makes that later
        /// DropTable fail, and the downgrade stops with a database error at that step.
        /// </summary>
        public override void Down()
        {
            // DropForeignKey takes the dependent table, the dependent column and the principal
            // table, and EF rebuilds the constraint name from them by its default convention. For
            // this call that name is FK_dbo.Steigerungs_dbo.People_ModifiedById. The three
            // arguments therefore have to match the ones the constraint was created with exactly,
            // or the generated DROP CONSTRAINT names a constraint that does not exist.
            DropForeignKey("dbo.Steigerungs", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Steigerungs", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Steigerungs", "CreatedById", "dbo.People");
            // The three Umlage tables KTrKTrUmlages, KStKTrUmlages and KStKStUmlages each point at
            // a source row through QuelleId and at a key through VerteilungsschlüsselId, plus
            // audit columns to People. No constraint in this list points at any of the three, so
            // they appear here only as dependents.
            DropForeignKey("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel");
            DropForeignKey("dbo.KTrKTrUmlages", "QuelleId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.KTrKTrUmlages", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.KTrKTrUmlages", "DeletedById", "dbo.People");
            DropForeignKey("dbo.KTrKTrUmlages", "CreatedById", "dbo.People");
            // KStKTrUmlages pairs a source in KostenstelleBases with a key in
            // Kostenträgerschlüssel, while KStKStUmlages below uses Kostenstellenschlüssel for the
            // same source table. Both also reference KostenartBases through UmlagenkostenartId,
            // which KTrKTrUmlages does not.
            DropForeignKey("dbo.KStKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel");
            DropForeignKey("dbo.KStKTrUmlages", "UmlagenkostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.KStKTrUmlages", "QuelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.KStKTrUmlages", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.KStKTrUmlages", "DeletedById", "dbo.People");
            DropForeignKey("dbo.KStKTrUmlages", "CreatedById", "dbo.People");
            DropForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel");
            DropForeignKey("dbo.KStKStUmlages", "UmlagenkostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.KStKStUmlages", "QuelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.KStKStUmlages", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.KStKStUmlages", "DeletedById", "dbo.People");
            DropForeignKey("dbo.KStKStUmlages", "CreatedById", "dbo.People");
            // Kostenträgerwert reaches its key through Kostenträgerschlüssel_Id, which has an
            // underscore before Id unlike most columns here. The derived name is therefore
            // FK_dbo.Kostenträgerwert_dbo.Kostenträgerschlüssel_Kostenträgerschlüssel_Id, and the
            // column string must keep that spelling. Kostenstellenwerts repeats the pattern with
            // Kostenstellenschlüssel_Id.
            DropForeignKey("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id", "dbo.Kostenträgerschlüssel");
            DropForeignKey("dbo.Kostenträgerwert", "ZielId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Kostenträgerschlüssel", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Kostenträgerschlüssel", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id", "dbo.Kostenstellenschlüssel");
            DropForeignKey("dbo.Kostenstellenwerts", "ZielId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Kostenstellenschlüssel", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Kostenstellenschlüssel", "CreatedById", "dbo.People");
            // StorniertId points from a Planbuchungs row to another row of the same table, so
            // Planbuchungs stands on both sides and the derived name is
            // FK_dbo.Planbuchungs_dbo.Planbuchungs_StorniertId. Istbuchungs and Forecastbuchungs
            // carry the same self-reference below.
            DropForeignKey("dbo.Planbuchungs", "StorniertId", "dbo.Planbuchungs");
            DropForeignKey("dbo.Planbuchungs", "ProjektId", "dbo.ProjektBases");
            DropForeignKey("dbo.Planbuchungs", "PlanstandId", "dbo.Planstands");
            DropForeignKey("dbo.Planbuchungs", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Planbuchungs", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Planbuchungs", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Planbuchungs", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Planbuchungs", "CreatedById", "dbo.People");
            // Istbuchungs has seven constraints against six principal tables, counting itself.
            // Unlike Planbuchungs and Forecastbuchungs, it has none to Planstands or Artikels. Its
            // index block further down drops indexes on the same seven columns, so the two lists
            // have to stay in step.
            DropForeignKey("dbo.Istbuchungs", "StorniertId", "dbo.Istbuchungs");
            DropForeignKey("dbo.Istbuchungs", "ProjektId", "dbo.ProjektBases");
            DropForeignKey("dbo.Istbuchungs", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Istbuchungs", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Istbuchungs", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Istbuchungs", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Istbuchungs", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Forecastbuchungs", "StorniertId", "dbo.Forecastbuchungs");
            DropForeignKey("dbo.Forecastbuchungs", "ProjektId", "dbo.ProjektBases");
            DropForeignKey("dbo.Forecastbuchungs", "PlanstandId", "dbo.Planstands");
            DropForeignKey("dbo.Forecastbuchungs", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Forecastbuchungs", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Forecastbuchungs", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Forecastbuchungs", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Forecastbuchungs", "CreatedById", "dbo.People");
            // The ArtikelId constraint of Planbuchungs sits apart from that table's other
            // constraints. Constraint drops do not depend on each other's order, so its position
            // matters only relative to the later DropTable calls for Planbuchungs and Artikels.
            DropForeignKey("dbo.Planbuchungs", "ArtikelId", "dbo.Artikels");
            DropForeignKey("dbo.Planstands", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Planstands", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Forecastbuchungs", "ArtikelId", "dbo.Artikels");
            // GroupGroup1 holds pairs of Groups rows, with both columns referencing Groups. It is
            // a second table of this kind next to GroupGroups, whose constraints close this block.
            // The two share identical column names, so the table argument is all that tells their
            // calls apart.
            DropForeignKey("dbo.GroupGroup1", "Group_Id1", "dbo.Groups");
            DropForeignKey("dbo.GroupGroup1", "Group_Id", "dbo.Groups");
            DropForeignKey("dbo.Groups", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.GroupFunctionAllocations", "PrincipalId", "dbo.Groups");
            DropForeignKey("dbo.Groups", "CreatedById", "dbo.People");
            // People references itself through ModifiedById here and through DeletedById and
            // CreatedById further down, so a person row can name another person in its audit
            // columns. These self-references are released together with the others before the
            // table drop.
            DropForeignKey("dbo.People", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.LoginInformations", "PersonId", "dbo.People");
            DropForeignKey("dbo.LoginInformations", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.LoginInformations", "CreatedById", "dbo.People");
            DropForeignKey("dbo.People", "KategorieId", "dbo.Personalkategories");
            // Kapazitätsverteilung depends on Kostenstellenkapazität through
            // KostenstellenverteilungId, and Kostenstellenkapazität in turn depends on People and
            // KostenstelleBases. Both dependent tables also carry audit columns that reference
            // People.
            DropForeignKey("dbo.Kostenstellenkapazität", "PersonId", "dbo.People");
            DropForeignKey("dbo.Kapazitätsverteilung", "KostenstellenverteilungId", "dbo.Kostenstellenkapazität");
            DropForeignKey("dbo.Kapazitätsverteilung", "ProjektId", "dbo.ProjektBases");
            DropForeignKey("dbo.Kapazitätsverteilung", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Kapazitätsverteilung", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Kapazitätsverteilung", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Kostenstellenkapazität", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Kostenstellenkapazität", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Kostenstellenkapazität", "CreatedById", "dbo.People");
            // PersonGroups is a join table with one column per side, Person_Id to People and
            // Group_Id to Groups, so each row records one person-group pair.
            DropForeignKey("dbo.PersonGroups", "Group_Id", "dbo.Groups");
            DropForeignKey("dbo.PersonGroups", "Person_Id", "dbo.People");
            // The column name PrincipalId points to People in PersonFunctionAllocations and to
            // Groups in GroupFunctionAllocations, and likewise in AccessListPersons and
            // AccessListGroups. Only the principal table argument distinguishes these constraints.
            DropForeignKey("dbo.PersonFunctionAllocations", "PrincipalId", "dbo.People");
            DropForeignKey("dbo.People", "DeletedById", "dbo.People");
            DropForeignKey("dbo.People", "CreatedById", "dbo.People");
            // People.AbteilungId references KostenstelleBases, while KostenstelleBases references
            // People through VerantwortlicherId, StellvertreterId and its audit columns. With this
            // cycle, no order of DropTable calls alone could succeed, which is why the constraints
            // are released in this first block.
            DropForeignKey("dbo.People", "AbteilungId", "dbo.KostenstelleBases");
            // Artikels references Steuerschlüssel, and Steuerschlüssel in turn references People
            // through its two audit columns.
            DropForeignKey("dbo.Artikels", "SteuerschlüsselId", "dbo.Steuerschlüssel");
            DropForeignKey("dbo.Steuerschlüssel", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Steuerschlüssel", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Artikels", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Artikels", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.KostenträgerBase", "LeistungstypId", "dbo.Leistungstyps");
            DropForeignKey("dbo.KostenträgerBase", "KostenstelleId", "dbo.KostenstelleBases");
            // Kostenträgerkommentar references both KostenträgerBase and KostenstelleBases. Its
            // index, Uniq_Kostenträgerkommentar_KArt_KSt_Basis, is a named one and is removed by
            // that name in the index block.
            DropForeignKey("dbo.Kostenträgerkommentar", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Kostenträgerkommentar", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.KostenträgerBase", "VerantwortlicherId", "dbo.People");
            DropForeignKey("dbo.KostenträgerBase", "StellvertreterId", "dbo.People");
            // ProjektBases carries two references to KostenträgerBase, Geschäftsfeld_Id here and
            // KostenträgerId below, and two to KostenstelleBases, UmlageKostenstelleId and
            // KostenstelleId. Each gets its own constraint because the column is part of the
            // derived name.
            DropForeignKey("dbo.ProjektBases", "Geschäftsfeld_Id", "dbo.KostenträgerBase");
            DropForeignKey("dbo.ProjektBases", "UmlageKostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.ProjektBases", "PrüferId", "dbo.People");
            DropForeignKey("dbo.ProjektBases", "LeistungstypId", "dbo.Leistungstyps");
            DropForeignKey("dbo.Leistungstyps", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Leistungstyps", "DeletedById", "dbo.People");
            DropForeignKey("dbo.Leistungstyps", "CreatedById", "dbo.People");
            DropForeignKey("dbo.ProjektBases", "VerantwortlicherId", "dbo.People");
            DropForeignKey("dbo.ProjektBases", "StellvertreterId", "dbo.People");
            // ParentId links a ProjektBases row to a parent row in the same table. The separate
            // ProjektBaseProjektBases table, whose two columns both reference ProjektBases, holds
            // further row pairs. KostenträgerBase, FinanzpositionBases, BilanzpositionBases,
            // KostenartBases and KostenstelleBases repeat this pattern of ParentId plus pair table
            // below.
            DropForeignKey("dbo.ProjektBases", "ParentId", "dbo.ProjektBases");
            DropForeignKey("dbo.ProjektBases", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.ProjektBases", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.ProjektBases", "KostenstelleId", "dbo.KostenstelleBases");
            // EntityHistories is the principal of an EntityHistoryId column in six tables:
            // ProjektBases, KostenträgerBase, FinanzpositionBases, BilanzpositionBases,
            // KostenartBases and KostenstelleBases. It is also the principal of HistoryRecords
            // through EntityHistory_Id. No constraint owned by EntityHistories itself is dropped
            // here.
            DropForeignKey("dbo.ProjektBases", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.ProjektBases", "DeletedById", "dbo.People");
            DropForeignKey("dbo.ProjektBases", "CreatedById", "dbo.People");
            DropForeignKey("dbo.ProjektBaseProjektBases", "ProjektBase_Id1", "dbo.ProjektBases");
            DropForeignKey("dbo.ProjektBaseProjektBases", "ProjektBase_Id", "dbo.ProjektBases");
            // AccessControlLists is referenced through AccessControlListId by ProjektBases,
            // KostenträgerBase, KostenartBases and KostenstelleBases, and also by
            // AccessListPersons and AccessListGroups. It has no outgoing constraint in this list.
            DropForeignKey("dbo.ProjektBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.KostenträgerBase", "ParentId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.KostenträgerBase", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.KostenträgerBase", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.KostenträgerBase", "DeletedById", "dbo.People");
            DropForeignKey("dbo.KostenträgerBase", "CreatedById", "dbo.People");
            DropForeignKey("dbo.KostenträgerBaseKostenträgerBase", "KostenträgerBase_Id1", "dbo.KostenträgerBase");
            DropForeignKey("dbo.KostenträgerBaseKostenträgerBase", "KostenträgerBase_Id", "dbo.KostenträgerBase");
            DropForeignKey("dbo.KostenträgerBase", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.Artikels", "KostenstelleId", "dbo.KostenstelleBases");
            // SaisonkurveVerteilungs belongs to a Saisonkurves row through ParentId, and
            // KostenartBases points at Saisonkurves through SaisonkurveId.
            DropForeignKey("dbo.KostenartBases", "SaisonkurveId", "dbo.Saisonkurves");
            DropForeignKey("dbo.SaisonkurveVerteilungs", "ParentId", "dbo.Saisonkurves");
            DropForeignKey("dbo.SaisonkurveVerteilungs", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.SaisonkurveVerteilungs", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Saisonkurves", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Saisonkurves", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Kostenartkommentars", "KostenartId", "dbo.KostenartBases");
            // Finanzpositionszuordnungs links KostenartBases and FinanzpositionBases through one
            // column each. Its index, FPosZ_Finanzposition_KArt, is named and is dropped by that
            // name later.
            DropForeignKey("dbo.Finanzpositionszuordnungs", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Finanzpositionszuordnungs", "FinanzpositionId", "dbo.FinanzpositionBases");
            DropForeignKey("dbo.FinanzpositionBases", "ParentId", "dbo.FinanzpositionBases");
            DropForeignKey("dbo.FinanzpositionBases", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.FinanzpositionBases", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.FinanzpositionBases", "DeletedById", "dbo.People");
            DropForeignKey("dbo.FinanzpositionBases", "CreatedById", "dbo.People");
            DropForeignKey("dbo.FinanzpositionBaseFinanzpositionBases", "FinanzpositionBase_Id1", "dbo.FinanzpositionBases");
            DropForeignKey("dbo.FinanzpositionBaseFinanzpositionBases", "FinanzpositionBase_Id", "dbo.FinanzpositionBases");
            DropForeignKey("dbo.Artikels", "KostenartId", "dbo.KostenartBases");
            // KostenartBases references BilanzpositionBases twice, through BilanzpositionId and
            // AlternativeBilanzpositionId. The column in the derived name keeps the two
            // constraints apart, as in
            // FK_dbo.KostenartBases_dbo.BilanzpositionBases_AlternativeBilanzpositionId.
            DropForeignKey("dbo.KostenartBases", "BilanzpositionId", "dbo.BilanzpositionBases");
            DropForeignKey("dbo.Bilanzpositionskommentars", "BilanzpositionId", "dbo.BilanzpositionBases");
            DropForeignKey("dbo.KostenartBases", "AlternativeBilanzpositionId", "dbo.BilanzpositionBases");
            DropForeignKey("dbo.BilanzpositionBases", "ParentId", "dbo.BilanzpositionBases");
            DropForeignKey("dbo.BilanzpositionBases", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.BilanzpositionBases", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.BilanzpositionBases", "DeletedById", "dbo.People");
            DropForeignKey("dbo.BilanzpositionBases", "CreatedById", "dbo.People");
            DropForeignKey("dbo.BilanzpositionBaseBilanzpositionBases", "BilanzpositionBase_Id1", "dbo.BilanzpositionBases");
            DropForeignKey("dbo.BilanzpositionBaseBilanzpositionBases", "BilanzpositionBase_Id", "dbo.BilanzpositionBases");
            DropForeignKey("dbo.KostenartBases", "ParentId", "dbo.KostenartBases");
            DropForeignKey("dbo.KostenartBases", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.KostenartBases", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.KostenartBases", "DeletedById", "dbo.People");
            DropForeignKey("dbo.KostenartBases", "CreatedById", "dbo.People");
            DropForeignKey("dbo.KostenartBaseKostenartBases", "KostenartBase_Id1", "dbo.KostenartBases");
            DropForeignKey("dbo.KostenartBaseKostenartBases", "KostenartBase_Id", "dbo.KostenartBases");
            DropForeignKey("dbo.KostenartBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.Artikels", "DeletedById", "dbo.People");
            DropForeignKey("dbo.Artikels", "CreatedById", "dbo.People");
            DropForeignKey("dbo.KostenstelleBases", "VerantwortlicherId", "dbo.People");
            DropForeignKey("dbo.KostenstelleBases", "StellvertreterId", "dbo.People");
            DropForeignKey("dbo.KostenstelleBases", "ParentId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.KostenstelleBases", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.KostenstelleBases", "EntityHistoryId", "dbo.EntityHistories");
            // HistoryRecordValues points to HistoryRecords through RecordId, and HistoryRecords
            // points to EntityHistories. This three-level chain is dropped from the value end
            // upwards near the end of this method.
            DropForeignKey("dbo.HistoryRecordValues", "RecordId", "dbo.HistoryRecords");
            DropForeignKey("dbo.HistoryRecords", "EntityHistory_Id", "dbo.EntityHistories");
            DropForeignKey("dbo.KostenstelleBases", "DeletedById", "dbo.People");
            DropForeignKey("dbo.KostenstelleBases", "CreatedById", "dbo.People");
            DropForeignKey("dbo.KostenstelleBaseKostenstelleBases", "KostenstelleBase_Id1", "dbo.KostenstelleBases");
            DropForeignKey("dbo.KostenstelleBaseKostenstelleBases", "KostenstelleBase_Id", "dbo.KostenstelleBases");
            DropForeignKey("dbo.KostenstelleBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.AccessListPersons", "PrincipalId", "dbo.People");
            DropForeignKey("dbo.AccessListPersons", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.AccessListGroups", "PrincipalId", "dbo.Groups");
            // AccessListIntermediates ties an AccessListGroups row to a People row.
            // AccessListGroups itself references Groups and AccessControlLists, so the chain runs
            // from a list, over a group entry, to a person.
            DropForeignKey("dbo.AccessListIntermediates", "AccessListGroupId", "dbo.AccessListGroups");
            DropForeignKey("dbo.AccessListIntermediates", "PersonId", "dbo.People");
            DropForeignKey("dbo.AccessListGroups", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.GroupGroups", "Group_Id1", "dbo.Groups");
            DropForeignKey("dbo.GroupGroups", "Group_Id", "dbo.Groups");
            // DropIndex with a column array rebuilds the index name by EF's default rule: IX_
            // followed by the column names joined with underscores. This call therefore removes
            // IX_Group_Id1 on GroupGroup1. Index names only need to be unique per table, which is
            // why a name such as IX_ModifiedById recurs across tables in this block.
            DropIndex("dbo.GroupGroup1", new[] { "Group_Id1" });
            DropIndex("dbo.GroupGroup1", new[] { "Group_Id" });
            DropIndex("dbo.PersonGroups", new[] { "Group_Id" });
            DropIndex("dbo.PersonGroups", new[] { "Person_Id" });
            DropIndex("dbo.ProjektBaseProjektBases", new[] { "ProjektBase_Id1" });
            DropIndex("dbo.ProjektBaseProjektBases", new[] { "ProjektBase_Id" });
            DropIndex("dbo.KostenträgerBaseKostenträgerBase", new[] { "KostenträgerBase_Id1" });
            DropIndex("dbo.KostenträgerBaseKostenträgerBase", new[] { "KostenträgerBase_Id" });
            DropIndex("dbo.FinanzpositionBaseFinanzpositionBases", new[] { "FinanzpositionBase_Id1" });
            DropIndex("dbo.FinanzpositionBaseFinanzpositionBases", new[] { "FinanzpositionBase_Id" });
            DropIndex("dbo.BilanzpositionBaseBilanzpositionBases", new[] { "BilanzpositionBase_Id1" });
            DropIndex("dbo.BilanzpositionBaseBilanzpositionBases", new[] { "BilanzpositionBase_Id" });
            DropIndex("dbo.KostenartBaseKostenartBases", new[] { "KostenartBase_Id1" });
            DropIndex("dbo.KostenartBaseKostenartBases", new[] { "KostenartBase_Id" });
            DropIndex("dbo.KostenstelleBaseKostenstelleBases", new[] { "KostenstelleBase_Id1" });
            DropIndex("dbo.KostenstelleBaseKostenstelleBases", new[] { "KostenstelleBase_Id" });
            DropIndex("dbo.GroupGroups", new[] { "Group_Id1" });
            DropIndex("dbo.GroupGroups", new[] { "Group_Id" });
            DropIndex("dbo.Steigerungs", new[] { "ModifiedById" });
            DropIndex("dbo.Steigerungs", new[] { "CreatedById" });
            DropIndex("dbo.Steigerungs", new[] { "KostenartId" });
            DropIndex("dbo.KTrKTrUmlages", new[] { "ModifiedById" });
            DropIndex("dbo.KTrKTrUmlages", new[] { "CreatedById" });
            DropIndex("dbo.KTrKTrUmlages", new[] { "VerteilungsschlüsselId" });
            DropIndex("dbo.KTrKTrUmlages", new[] { "QuelleId" });
            DropIndex("dbo.KTrKTrUmlages", new[] { "DeletedById" });
            DropIndex("dbo.KStKTrUmlages", new[] { "ModifiedById" });
            DropIndex("dbo.KStKTrUmlages", new[] { "CreatedById" });
            DropIndex("dbo.KStKTrUmlages", new[] { "VerteilungsschlüsselId" });
            DropIndex("dbo.KStKTrUmlages", new[] { "QuelleId" });
            DropIndex("dbo.KStKTrUmlages", new[] { "DeletedById" });
            DropIndex("dbo.KStKTrUmlages", new[] { "UmlagenkostenartId" });
            DropIndex("dbo.KStKStUmlages", new[] { "ModifiedById" });
            DropIndex("dbo.KStKStUmlages", new[] { "CreatedById" });
            DropIndex("dbo.KStKStUmlages", new[] { "VerteilungsschlüsselId" });
            DropIndex("dbo.KStKStUmlages", new[] { "QuelleId" });
            DropIndex("dbo.KStKStUmlages", new[] { "DeletedById" });
            DropIndex("dbo.KStKStUmlages", new[] { "UmlagenkostenartId" });
            DropIndex("dbo.Kostenträgerwert", new[] { "Kostenträgerschlüssel_Id" });
            DropIndex("dbo.Kostenträgerwert", new[] { "ZielId" });
            DropIndex("dbo.Kostenträgerschlüssel", new[] { "ModifiedById" });
            DropIndex("dbo.Kostenträgerschlüssel", new[] { "CreatedById" });
            DropIndex("dbo.Kostenstellenwerts", new[] { "Kostenstellenschlüssel_Id" });
            DropIndex("dbo.Kostenstellenwerts", new[] { "ZielId" });
            DropIndex("dbo.Kostenstellenschlüssel", new[] { "ModifiedById" });
            DropIndex("dbo.Kostenstellenschlüssel", new[] { "CreatedById" });
            DropIndex("dbo.Istbuchungs", new[] { "ModifiedById" });
            DropIndex("dbo.Istbuchungs", new[] { "CreatedById" });
            DropIndex("dbo.Istbuchungs", new[] { "StorniertId" });
            DropIndex("dbo.Istbuchungs", new[] { "ProjektId" });
            DropIndex("dbo.Istbuchungs", new[] { "KostenträgerId" });
            DropIndex("dbo.Istbuchungs", new[] { "KostenstelleId" });
            DropIndex("dbo.Istbuchungs", new[] { "KostenartId" });
            DropIndex("dbo.Planbuchungs", new[] { "ArtikelId" });
            DropIndex("dbo.Planbuchungs", new[] { "ModifiedById" });
            DropIndex("dbo.Planbuchungs", new[] { "CreatedById" });
            DropIndex("dbo.Planbuchungs", new[] { "StorniertId" });
            DropIndex("dbo.Planbuchungs", new[] { "ProjektId" });
            DropIndex("dbo.Planbuchungs", new[] { "KostenträgerId" });
            DropIndex("dbo.Planbuchungs", new[] { "KostenstelleId" });
            DropIndex("dbo.Planbuchungs", new[] { "KostenartId" });
            DropIndex("dbo.Planbuchungs", new[] { "PlanstandId" });
            DropIndex("dbo.Planstands", new[] { "ModifiedById" });
            DropIndex("dbo.Planstands", new[] { "CreatedById" });
            // Planstands has an index on Datum, a column with no foreign key in this list, so not
            // each index here backs a constraint. The Username, Name, Nummer, PN and Schlüssel
            // indexes below are further such cases.
            DropIndex("dbo.Planstands", new[] { "Datum" });
            DropIndex("dbo.Forecastbuchungs", new[] { "ArtikelId" });
            DropIndex("dbo.Forecastbuchungs", new[] { "ModifiedById" });
            DropIndex("dbo.Forecastbuchungs", new[] { "CreatedById" });
            DropIndex("dbo.Forecastbuchungs", new[] { "StorniertId" });
            DropIndex("dbo.Forecastbuchungs", new[] { "ProjektId" });
            DropIndex("dbo.Forecastbuchungs", new[] { "KostenträgerId" });
            DropIndex("dbo.Forecastbuchungs", new[] { "KostenstelleId" });
            DropIndex("dbo.Forecastbuchungs", new[] { "KostenartId" });
            DropIndex("dbo.Forecastbuchungs", new[] { "PlanstandId" });
            DropIndex("dbo.GroupFunctionAllocations", new[] { "PrincipalId" });
            DropIndex("dbo.LoginInformations", new[] { "ModifiedById" });
            DropIndex("dbo.LoginInformations", new[] { "CreatedById" });
            DropIndex("dbo.LoginInformations", new[] { "Username" });
            DropIndex("dbo.LoginInformations", new[] { "PersonId" });
            DropIndex("dbo.Personalkategories", new[] { "Name" });
            DropIndex("dbo.Kapazitätsverteilung", new[] { "ModifiedById" });
            DropIndex("dbo.Kapazitätsverteilung", new[] { "CreatedById" });
            // This overload takes the index name directly. Kapazitätsverteilung,
            // Kostenstellenkapazität, Kostenträgerkommentar, Kostenartkommentars,
            // Finanzpositionszuordnungs and Bilanzpositionskommentars have explicitly named
            // indexes. A column-array call would derive an IX_ name that does not match them, so
            // renaming such an index means changing the string here too.
            DropIndex("dbo.Kapazitätsverteilung", "UniqueVerteilung");
            DropIndex("dbo.Kostenstellenkapazität", new[] { "ModifiedById" });
            DropIndex("dbo.Kostenstellenkapazität", new[] { "CreatedById" });
            DropIndex("dbo.Kostenstellenkapazität", "Uniq_Person_KSt_Basis");
            DropIndex("dbo.PersonFunctionAllocations", new[] { "PrincipalId" });
            DropIndex("dbo.Steuerschlüssel", new[] { "ModifiedById" });
            DropIndex("dbo.Steuerschlüssel", new[] { "CreatedById" });
            DropIndex("dbo.Steuerschlüssel", new[] { "Schlüssel" });
            DropIndex("dbo.Kostenträgerkommentar", "Uniq_Kostenträgerkommentar_KArt_KSt_Basis");
            DropIndex("dbo.Leistungstyps", new[] { "ModifiedById" });
            DropIndex("dbo.Leistungstyps", new[] { "CreatedById" });
            DropIndex("dbo.Leistungstyps", new[] { "DeletedById" });
            DropIndex("dbo.ProjektBases", new[] { "Geschäftsfeld_Id" });
            DropIndex("dbo.ProjektBases", new[] { "LeistungstypId" });
            DropIndex("dbo.ProjektBases", new[] { "PrüferId" });
            DropIndex("dbo.ProjektBases", new[] { "UmlageKostenstelleId" });
            DropIndex("dbo.ProjektBases", new[] { "ModifiedById" });
            DropIndex("dbo.ProjektBases", new[] { "CreatedById" });
            DropIndex("dbo.ProjektBases", new[] { "ParentId" });
            DropIndex("dbo.ProjektBases", new[] { "DeletedById" });
            DropIndex("dbo.ProjektBases", new[] { "EntityHistoryId" });
            // Nummer is indexed on seven tables: ProjektBases, KostenträgerBase,
            // FinanzpositionBases, BilanzpositionBases, KostenartBases, Artikels and
            // KostenstelleBases.
            DropIndex("dbo.ProjektBases", new[] { "Nummer" });
            DropIndex("dbo.ProjektBases", new[] { "AccessControlListId" });
            DropIndex("dbo.ProjektBases", new[] { "KostenträgerId" });
            DropIndex("dbo.ProjektBases", new[] { "KostenstelleId" });
            DropIndex("dbo.ProjektBases", new[] { "StellvertreterId" });
            DropIndex("dbo.ProjektBases", new[] { "VerantwortlicherId" });
            DropIndex("dbo.KostenträgerBase", new[] { "LeistungstypId" });
            DropIndex("dbo.KostenträgerBase", new[] { "KostenstelleId" });
            DropIndex("dbo.KostenträgerBase", new[] { "ModifiedById" });
            DropIndex("dbo.KostenträgerBase", new[] { "CreatedById" });
            DropIndex("dbo.KostenträgerBase", new[] { "ParentId" });
            DropIndex("dbo.KostenträgerBase", new[] { "DeletedById" });
            DropIndex("dbo.KostenträgerBase", new[] { "EntityHistoryId" });
            DropIndex("dbo.KostenträgerBase", new[] { "Nummer" });
            DropIndex("dbo.KostenträgerBase", new[] { "AccessControlListId" });
            DropIndex("dbo.KostenträgerBase", new[] { "StellvertreterId" });
            DropIndex("dbo.KostenträgerBase", new[] { "VerantwortlicherId" });
            DropIndex("dbo.SaisonkurveVerteilungs", new[] { "ModifiedById" });
            DropIndex("dbo.SaisonkurveVerteilungs", new[] { "CreatedById" });
            DropIndex("dbo.SaisonkurveVerteilungs", new[] { "ParentId" });
            DropIndex("dbo.Saisonkurves", new[] { "ModifiedById" });
            DropIndex("dbo.Saisonkurves", new[] { "CreatedById" });
            DropIndex("dbo.Saisonkurves", new[] { "Name" });
            DropIndex("dbo.Kostenartkommentars", "Uniq_Kostenartkommentar_KArt_Basis");
            DropIndex("dbo.FinanzpositionBases", new[] { "ModifiedById" });
            DropIndex("dbo.FinanzpositionBases", new[] { "CreatedById" });
            DropIndex("dbo.FinanzpositionBases", new[] { "ParentId" });
            DropIndex("dbo.FinanzpositionBases", new[] { "DeletedById" });
            DropIndex("dbo.FinanzpositionBases", new[] { "EntityHistoryId" });
            DropIndex("dbo.FinanzpositionBases", new[] { "Nummer" });
            DropIndex("dbo.Finanzpositionszuordnungs", "FPosZ_Finanzposition_KArt");
            DropIndex("dbo.Bilanzpositionskommentars", "Uniq_Bilanzpositionskommentar_KArt_Basis");
            DropIndex("dbo.BilanzpositionBases", new[] { "ModifiedById" });
            DropIndex("dbo.BilanzpositionBases", new[] { "CreatedById" });
            DropIndex("dbo.BilanzpositionBases", new[] { "ParentId" });
            DropIndex("dbo.BilanzpositionBases", new[] { "DeletedById" });
            DropIndex("dbo.BilanzpositionBases", new[] { "EntityHistoryId" });
            DropIndex("dbo.BilanzpositionBases", new[] { "Nummer" });
            DropIndex("dbo.KostenartBases", new[] { "AlternativeBilanzpositionId" });
            DropIndex("dbo.KostenartBases", new[] { "BilanzpositionId" });
            DropIndex("dbo.KostenartBases", new[] { "SaisonkurveId" });
            DropIndex("dbo.KostenartBases", new[] { "ModifiedById" });
            DropIndex("dbo.KostenartBases", new[] { "CreatedById" });
            DropIndex("dbo.KostenartBases", new[] { "ParentId" });
            DropIndex("dbo.KostenartBases", new[] { "DeletedById" });
            DropIndex("dbo.KostenartBases", new[] { "EntityHistoryId" });
            DropIndex("dbo.KostenartBases", new[] { "Nummer" });
            DropIndex("dbo.KostenartBases", new[] { "AccessControlListId" });
            DropIndex("dbo.Artikels", new[] { "ModifiedById" });
            DropIndex("dbo.Artikels", new[] { "CreatedById" });
            DropIndex("dbo.Artikels", new[] { "DeletedById" });
            DropIndex("dbo.Artikels", new[] { "SteuerschlüsselId" });
            DropIndex("dbo.Artikels", new[] { "KostenartId" });
            DropIndex("dbo.Artikels", new[] { "KostenträgerId" });
            DropIndex("dbo.Artikels", new[] { "KostenstelleId" });
            DropIndex("dbo.Artikels", new[] { "Nummer" });
            DropIndex("dbo.HistoryRecordValues", new[] { "RecordId" });
            DropIndex("dbo.HistoryRecords", new[] { "EntityHistory_Id" });
            DropIndex("dbo.AccessListPersons", new[] { "PrincipalId" });
            DropIndex("dbo.AccessListPersons", new[] { "AccessControlListId" });
            DropIndex("dbo.AccessListIntermediates", new[] { "PersonId" });
            DropIndex("dbo.AccessListIntermediates", new[] { "AccessListGroupId" });
            DropIndex("dbo.AccessListGroups", new[] { "AccessControlListId" });
            DropIndex("dbo.AccessListGroups", new[] { "PrincipalId" });
            DropIndex("dbo.KostenstelleBases", new[] { "ModifiedById" });
            DropIndex("dbo.KostenstelleBases", new[] { "CreatedById" });
            DropIndex("dbo.KostenstelleBases", new[] { "ParentId" });
            DropIndex("dbo.KostenstelleBases", new[] { "DeletedById" });
            DropIndex("dbo.KostenstelleBases", new[] { "EntityHistoryId" });
            DropIndex("dbo.KostenstelleBases", new[] { "Nummer" });
            DropIndex("dbo.KostenstelleBases", new[] { "AccessControlListId" });
            DropIndex("dbo.KostenstelleBases", new[] { "StellvertreterId" });
            DropIndex("dbo.KostenstelleBases", new[] { "VerantwortlicherId" });
            DropIndex("dbo.People", new[] { "ModifiedById" });
            DropIndex("dbo.People", new[] { "CreatedById" });
            DropIndex("dbo.People", new[] { "DeletedById" });
            DropIndex("dbo.People", new[] { "KategorieId" });
            DropIndex("dbo.People", new[] { "AbteilungId" });
            DropIndex("dbo.People", new[] { "PN" });
            DropIndex("dbo.Groups", new[] { "ModifiedById" });
            DropIndex("dbo.Groups", new[] { "CreatedById" });
            // Tables go last, join tables first. With the constraints named above already gone,
            // none of them can block a DROP TABLE here. That is what lets tables which reference
            // each other, such as People and KostenstelleBases, be dropped one after the other.
            DropTable("dbo.GroupGroup1");
            DropTable("dbo.PersonGroups");
            DropTable("dbo.ProjektBaseProjektBases");
            DropTable("dbo.KostenträgerBaseKostenträgerBase");
            DropTable("dbo.FinanzpositionBaseFinanzpositionBases");
            DropTable("dbo.BilanzpositionBaseBilanzpositionBases");
            DropTable("dbo.KostenartBaseKostenartBases");
            DropTable("dbo.KostenstelleBaseKostenstelleBases");
            DropTable("dbo.GroupGroups");
            DropTable("dbo.Steigerungs");
            DropTable("dbo.KTrKTrUmlages");
            DropTable("dbo.KStKTrUmlages");
            DropTable("dbo.KStKStUmlages");
            DropTable("dbo.Kostenträgerwert");
            DropTable("dbo.Kostenträgerschlüssel");
            DropTable("dbo.Kostenstellenwerts");
            DropTable("dbo.Kostenstellenschlüssel");
            DropTable("dbo.Istbuchungs");
            DropTable("dbo.Planbuchungs");
            DropTable("dbo.Planstands");
            DropTable("dbo.Forecastbuchungs");
            DropTable("dbo.GroupFunctionAllocations");
            DropTable("dbo.LoginInformations");
            DropTable("dbo.Personalkategories");
            DropTable("dbo.Kapazitätsverteilung");
            DropTable("dbo.Kostenstellenkapazität");
            DropTable("dbo.PersonFunctionAllocations");
            DropTable("dbo.Steuerschlüssel");
            DropTable("dbo.Kostenträgerkommentar");
            DropTable("dbo.Leistungstyps");
            DropTable("dbo.ProjektBases");
            DropTable("dbo.KostenträgerBase");
            DropTable("dbo.SaisonkurveVerteilungs");
            DropTable("dbo.Saisonkurves");
            DropTable("dbo.Kostenartkommentars");
            DropTable("dbo.FinanzpositionBases");
            DropTable("dbo.Finanzpositionszuordnungs");
            DropTable("dbo.Bilanzpositionskommentars");
            DropTable("dbo.BilanzpositionBases");
            DropTable("dbo.KostenartBases");
            DropTable("dbo.Artikels");
            DropTable("dbo.HistoryRecordValues");
            DropTable("dbo.HistoryRecords");
            DropTable("dbo.EntityHistories");
            DropTable("dbo.AccessListPersons");
            DropTable("dbo.AccessListIntermediates");
            DropTable("dbo.AccessListGroups");
            DropTable("dbo.AccessControlLists");
            DropTable("dbo.KostenstelleBases");
            // People and Groups are dropped after every table whose listed constraints pointed at
            // them, which mirrors the direction of those references.
            DropTable("dbo.People");
            DropTable("dbo.Groups");
        }
    }
}
