/*
 * Moves the database one migration step forward in Up and back in Down: it rebuilds the
 * access-list tables around integer permission bit masks and person history, replaces the
 * Prüfung-to-person link table, merges balance-item comments into Plankommentars, and adds columns
 * for tax keys, invoices and split entries. Up first drops the keys and indexes that would block
 * renames, column changes and column drops, then adds the new tables and columns. It then converts
 * the old string and flag data into the new columns and drops the old ones, and last fills derived
 * rows from the converted data. The private helper runs once per cost-object table and keeps a
 * counter field between those calls. Down runs the structural steps in reverse and copies the
 * comment and tax-key data back.
 */
using System;
using System.Data.Entity.Migrations;
namespace Telrovik.DataAccessLayer.Migrations
{
    public partial class AccessControlMigration : DbMigration
    {
        /// <summary>
        /// Every raw Sql step that reads an old column must stay before the DropColumn for that
        /// column. Every step that fills new rows must stay after the tables and columns it writes
        /// exist, so moving statements across those points makes the migration fail.
        /// </summary>
        public override void Up()
        {
            // Renamed first so every later statement, including the index drop and the comment
            // copy, can use the name Plankommentars.
            RenameTable(name: "dbo.Kostenartkommentars", newName: "Plankommentars");
            // Entity Framework names a foreign key after its table, column and target. Dropping
            // these keys and adding them again after the rename gives them names based on
            // PrüfungPerson1, which leaves the old names free for the keys of the new
            // PrüfungPerson table.
            DropForeignKey("dbo.PrüfungPerson", "Person_Id", "dbo.People");
            DropForeignKey("dbo.PrüfungPerson", "Prüfung_Id", "dbo.Prüfung");
            // Keeps the old link rows under another name; they are read back when the new
            // PrüfungPerson table is filled near the end of Up.
            RenameTable(name: "dbo.PrüfungPerson", newName: "PrüfungPerson1");
            AddForeignKey("dbo.PrüfungPerson1", "Person_Id", "dbo.People", "Id", cascadeDelete: true);
            AddForeignKey("dbo.PrüfungPerson1", "Prüfung_Id", "dbo.Prüfung", "Id", cascadeDelete: true);
            // These keys are removed because their column is dropped, altered or renamed below, or
            // because the key returns with another delete rule. For example, the four
            // AccessControlListId keys come back with cascading deletes.
            DropForeignKey("dbo.Leistungsgruppes", "DeletedById", "dbo.People");
            DropForeignKey("dbo.ProjektBases", "LeistungstypId", "dbo.Leistungstyps");
            DropForeignKey("dbo.LoginInformations", "CreatedById", "dbo.People");
            DropForeignKey("dbo.LoginInformations", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.KostenstelleBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.KostenträgerBase", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.KostenträgerBase", "LeistungstypId", "dbo.Leistungstyps");
            DropForeignKey("dbo.ProjektBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.KostenartBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.Aufteilungs", "SteuerschlüsselId", "dbo.Steuerschlüssel");
            DropForeignKey("dbo.Conditions", "Prüfung_Id", "dbo.Prüfung");
            DropForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel");

            // Both indexes are rebuilt below: IX_Combined gains ReflectedGroupId, and the PersonId
            // index gains the new ExtendedPermissions column.
            DropIndex("dbo.AccessListIntermediates", "IX_Combined");
            DropIndex("dbo.AccessListIntermediates", new[] { "PersonId" });
            DropIndex("dbo.ProjektBases", new[] { "LeistungstypId" });
            DropIndex("dbo.Leistungsgruppes", new[] { "DeletedById" });
            DropIndex("dbo.Bilanzpositionskommentars", "Uniq_Bilanzpositionskommentar_KArt_Basis");
            DropIndex("dbo.Bilanzpositionskommentars", new[] { "BilanzpositionBase_Id" });
            // The old unique key on Kostenart and basis is replaced by Unique_Plankommentar, and
            // it must be gone before KostenartId becomes nullable.
            DropIndex("dbo.Plankommentars", "Uniq_Kostenartkommentar_KArt_Basis");
            // SQL Server refuses to drop a column that an index still uses, so these go before the
            // LoginInformations column drops.
            DropIndex("dbo.LoginInformations", new[] { "CreatedById" });
            DropIndex("dbo.LoginInformations", new[] { "ModifiedById" });
            // These three indexes and the Steuerschlüssel key depend on columns that become
            // nullable below, so they are dropped before the change and created again after it.
            DropIndex("dbo.Aufteilungs", new[] { "KostenartId" });
            DropIndex("dbo.Aufteilungs", new[] { "KostenstelleId" });
            DropIndex("dbo.Aufteilungs", new[] { "SteuerschlüsselId" });
            // Dropped so Rechnungsnummer can be widened; the index is recreated afterwards on the
            // wider column.
            DropIndex("dbo.Rechnungs", new[] { "Rechnungsnummer" });

            // The index is renamed along with the column so its name follows the new column name.
            RenameColumn(table: "dbo.Conditions", name: "Prüfung_Id", newName: "PrüfungId");
            RenameIndex(table: "dbo.Conditions", name: "IX_Prüfung_Id", newName: "IX_PrüfungId");
            // Deleting an access control list removes its history rows. A person still referenced
            // as subject or creator cannot be deleted, because both People keys have no cascade.
            CreateTable(
                "dbo.AccessListHistoryItems",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    AccessControlListId = c.Int(nullable: false),
                    CreatedById = c.Int(nullable: false),
                    ExtendedPermission = c.Int(nullable: false),
                    Time = c.DateTime(nullable: false, precision: 7),
                    Permission = c.Int(nullable: false),
                    PersonId = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.AccessControlLists", t => t.AccessControlListId, cascadeDelete: true)
                .ForeignKey("dbo.People", t => t.CreatedById, cascadeDelete: false)
                .ForeignKey("dbo.People", t => t.PersonId, cascadeDelete: false)
                .Index(t => t.AccessControlListId)
                .Index(t => t.PersonId)
                .Index(t => t.CreatedById);

            // One row per person added to or removed from a Prüfung. Deleting the Prüfung removes
            // its rows, while a referenced person cannot be deleted.
            CreateTable(
                "dbo.PrüfungPersonHistoryItem",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    PersonId = c.Int(nullable: false),
                    PrüfungId = c.Int(nullable: false),
                    Date = c.DateTime(nullable: false, precision: 7),
                    IsRemoved = c.Boolean(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.PersonId, cascadeDelete: false)
                .ForeignKey("dbo.Prüfung", t => t.PrüfungId, cascadeDelete: true)
                .Index(t => t.PersonId)
                .Index(t => t.PrüfungId);

            // The composite primary key allows each Prüfung and person pair only once, so the fill
            // step below must not produce duplicates.
            CreateTable(
                "dbo.PrüfungPerson",
                c => new
                {
                    Prüfung_Id = c.Int(nullable: false),
                    Person_Id = c.Int(nullable: false),
                }
            )
            .PrimaryKey(t => new { t.Prüfung_Id, t.Person_Id })
            .ForeignKey("dbo.Prüfung", t => t.Prüfung_Id, cascadeDelete: true)
            .ForeignKey("dbo.People", t => t.Person_Id, cascadeDelete: true)
            .Index(t => t.Prüfung_Id)
            .Index(t => t.Person_Id);

            // The non-nullable columns among these get a default value on rows that already exist.
            // The data steps below overwrite the permission masks and Typ with real values.
            AddColumn("dbo.People", "EntityHistoryId", c => c.Int());
            AddColumn("dbo.AccessListGroups", "ExtendedPermissions", c => c.Int(nullable: false));
            // Existing intermediate rows get a ReflectedGroupId that points to no group, which is
            // one reason the table is emptied before the key to Groups is added.
            AddColumn("dbo.AccessListIntermediates", "ReflectedGroupId", c => c.Int(nullable: false));
            AddColumn("dbo.AccessListIntermediates", "ExtendedPermissions", c => c.Int(nullable: false));
            AddColumn("dbo.AccessListPersons", "DeniedExtendedPermissions", c => c.Int(nullable: false));
            AddColumn("dbo.AccessListPersons", "ExtendedPermissions", c => c.Int(nullable: false));
            // Nullable because comments that belong to a Kostenart have no balance item, and
            // balance-item comments have no Kostenart.
            AddColumn("dbo.Plankommentars", "BilanzpositionId", c => c.Int());
            AddColumn("dbo.Leistungstyps", "IsSteuerbar", c => c.Boolean(nullable: false));
            AddColumn("dbo.KostenartBases", "SteuerschlüsselId", c => c.Int());
            AddColumn("dbo.Steuerschlüssel", "Typ", c => c.Int(nullable: false));
            AddColumn("dbo.Steuerschlüssel", "IsDeleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.Aufteilungs", "WeitergabeDatum", c => c.DateTime(precision: 7));
            AddColumn("dbo.Aufteilungs", "WeitergabeKommentar", c => c.String());
            AddColumn("dbo.Prüfung", "GroupName", c => c.String());
            AddColumn("dbo.Istbuchungs", "RechnungId", c => c.Int());
            AddColumn("dbo.Rechnungs", "AbteilungId", c => c.Int());
            AddColumn("dbo.Rechnungs", "IsNetto", c => c.Boolean(nullable: false));
            AddColumn("dbo.Rechnungs", "WorkflowStart", c => c.DateTime(precision: 7));
            // Keeps four decimal places instead of two; Down goes back to scale 2.
            AlterColumn("dbo.People", "Teilzeit", c => c.Decimal(nullable: false, precision: 18, scale: 4));
            AlterColumn("dbo.Plankommentars", "KostenartId", c => c.Int());
            AlterColumn("dbo.Aufteilungs", "KostenartId", c => c.Int());
            AlterColumn("dbo.Aufteilungs", "KostenstelleId", c => c.Int());
            AlterColumn("dbo.Aufteilungs", "SteuerschlüsselId", c => c.Int());
            // Widened to 100 characters; Down narrows it back to 40.
            AlterColumn("dbo.Rechnungs", "Rechnungsnummer", c => c.String(maxLength: 100));

            CreateIndex("dbo.People", "EntityHistoryId");
            // Now includes ReflectedGroupId and is explicitly non-unique, because the same person
            // can reach one group entry through several member groups.
            CreateIndex("dbo.AccessListIntermediates", new[] { "AccessListGroupId", "PersonId", "CanWrite", "ReflectedGroupId" }, unique: false, name: "IX_Combined");
            // Passes ExtendedPermissions as an included-column argument to the index definition.
            CreateIndex("dbo.AccessListIntermediates", "PersonId", anonymousArguments: new { includedColumns = new[] { "ExtendedPermissions" } });
            CreateIndex("dbo.KostenartBases", "SteuerschlüsselId");
            // A Kostenart comment and a balance-item comment for the same basis differ in their
            // key columns, so both can exist. Two comments for the same Kostenart and basis still
            // collide, because SQL Server treats NULLs in a unique index as equal.
            CreateIndex("dbo.Plankommentars", new string[] { "BasisType", "BasisYear", "BilanzpositionId", "KostenartId" }, unique: true, name: "Unique_Plankommentar");
            CreateIndex("dbo.Aufteilungs", "KostenartId");
            CreateIndex("dbo.Aufteilungs", "KostenstelleId");
            CreateIndex("dbo.Aufteilungs", "SteuerschlüsselId");

            // The existing entries wouldn't match the new AccessControlLists and groups anyway; they are rebuilt further below.
            Sql("TRUNCATE TABLE [dbo].[AccessListIntermediates]");

            CreateIndex("dbo.Istbuchungs", "RechnungId");
            CreateIndex("dbo.Rechnungs", "Rechnungsnummer");
            CreateIndex("dbo.Rechnungs", "AbteilungId");

            // This must come after the truncate: any kept rows would hold ReflectedGroupId values
            // with no matching group, and the key could not be created.
            AddForeignKey("dbo.AccessListIntermediates", "ReflectedGroupId", "dbo.Groups", "Id", cascadeDelete: false);

            AddForeignKey("dbo.KostenartBases", "SteuerschlüsselId", "dbo.Steuerschlüssel", "Id", cascadeDelete: false);
            AddForeignKey("dbo.People", "EntityHistoryId", "dbo.EntityHistories", "Id", cascadeDelete: false);
            AddForeignKey("dbo.Rechnungs", "AbteilungId", "dbo.KostenstelleBases", "Id", cascadeDelete: false);
            AddForeignKey("dbo.Istbuchungs", "RechnungId", "dbo.Rechnungs", "Id", cascadeDelete: false);
            // The AccessControlListId keys now cascade, so deleting an access control list also
            // deletes the cost objects and projects that point to it.
            AddForeignKey("dbo.KostenstelleBases", "AccessControlListId", "dbo.AccessControlLists", "Id", cascadeDelete: true);
            AddForeignKey("dbo.KostenträgerBase", "AccessControlListId", "dbo.AccessControlLists", "Id", cascadeDelete: true);
            AddForeignKey("dbo.KostenträgerBase", "LeistungstypId", "dbo.Leistungstyps", "Id", cascadeDelete: true);
            AddForeignKey("dbo.ProjektBases", "AccessControlListId", "dbo.AccessControlLists", "Id", cascadeDelete: true);
            AddForeignKey("dbo.KostenartBases", "AccessControlListId", "dbo.AccessControlLists", "Id", cascadeDelete: true);
            AddForeignKey("dbo.Aufteilungs", "SteuerschlüsselId", "dbo.Steuerschlüssel", "Id", cascadeDelete: false);
            AddForeignKey("dbo.Conditions", "PrüfungId", "dbo.Prüfung", "Id", cascadeDelete: true);
            AddForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel", "Id", cascadeDelete: false);
            AddForeignKey("dbo.Plankommentars", "BilanzpositionId", "dbo.BilanzpositionBases", "Id", cascadeDelete: true);

            // Dropped without being copied anywhere; Down adds the column back empty.
            DropColumn("dbo.People", "Bild");

            // Turns the space-separated enum names into a bit mask: ErweiterterZugriff gives 2 and
            // Vollzugriff gives 1. The four tests match the name alone, first, in the middle or
            // last. For example, "…Vollzugriff …ErweiterterZugriff" gives 2 | 1 = 3, while NULL or
            // an empty string gives 0.
            Sql(@"UPDATE [dbo].[AccessListGroups] SET [ExtendedPermissions] =
                    CASE WHEN [ExtendedPermissionsString] = 'Telrovik.DataModels.Permission.ErweiterterZugriff' OR [ExtendedPermissionsString] LIKE 'Telrovik.DataModels.Permission.ErweiterterZugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.ErweiterterZugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.ErweiterterZugriff' THEN 2 ELSE 0 END |
                    CASE WHEN [ExtendedPermissionsString] = 'Telrovik.DataModels.Permission.Vollzugriff' OR [ExtendedPermissionsString] LIKE 'Telrovik.DataModels.Permission.Vollzugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.Vollzugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.Vollzugriff' THEN 1 ELSE 0 END", anonymousArguments: new { flag = true });

            // Same mapping for person entries, done once for granted and once for denied
            // permissions. The denied mask is later removed from what a person inherits through
            // groups.
            Sql(@"UPDATE [dbo].[AccessListPersons] SET
                  [ExtendedPermissions] =
                    CASE WHEN [ExtendedPermissionsString] = 'Telrovik.DataModels.Permission.ErweiterterZugriff' OR [ExtendedPermissionsString] LIKE 'Telrovik.DataModels.Permission.ErweiterterZugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.ErweiterterZugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.ErweiterterZugriff' THEN 2 ELSE 0 END |
                    CASE WHEN [ExtendedPermissionsString] = 'Telrovik.DataModels.Permission.Vollzugriff' OR [ExtendedPermissionsString] LIKE 'Telrovik.DataModels.Permission.Vollzugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.Vollzugriff %' OR [ExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.Vollzugriff' THEN 1 ELSE 0 END,
                  [DeniedExtendedPermissions] = 
                    CASE WHEN [DeniedExtendedPermissionsString] = 'Telrovik.DataModels.Permission.ErweiterterZugriff' OR [DeniedExtendedPermissionsString] LIKE 'Telrovik.DataModels.Permission.ErweiterterZugriff %' OR [DeniedExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.ErweiterterZugriff %' OR [DeniedExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.ErweiterterZugriff' THEN 2 ELSE 0 END |
                    CASE WHEN [DeniedExtendedPermissionsString] = 'Telrovik.DataModels.Permission.Vollzugriff' OR [DeniedExtendedPermissionsString] LIKE 'Telrovik.DataModels.Permission.Vollzugriff %' OR [DeniedExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.Vollzugriff %' OR [DeniedExtendedPermissionsString] LIKE '% Telrovik.DataModels.Permission.Vollzugriff' THEN 1 ELSE 0 END", anonymousArguments: new { flag = true });

            // sets Typ property of existing Steuerschlüssel
            Sql("UPDATE [dbo].[Steuerschlüssel] SET [Typ] = 2 WHERE [IsEmpty] = 0", anonymousArguments: new { flag = true });
            // Keys with IsEmpty = 1 become Typ 0 and the rest become Typ 2. Both updates must run
            // before IsEmpty is dropped.
            Sql("UPDATE [dbo].[Steuerschlüssel] SET [Typ] = 0 WHERE [IsEmpty] = 1", anonymousArguments: new { flag = true });

            // delete all groups that were deleted
            Sql(@"DELETE FROM [dbo].[Leistungsgruppes] WHERE [DeletedAt] IS NOT NULL", anonymousArguments: new { flag = true });

            // These drops come after all conversions, because the updates above read these string
            // columns, IsEmpty and DeletedAt.
            DropColumn("dbo.AccessListGroups", "ExtendedPermissionsString");
            DropColumn("dbo.AccessListIntermediates", "ExtendedPermissionsString");
            DropColumn("dbo.AccessListPersons", "DeniedExtendedPermissionsString");
            DropColumn("dbo.AccessListPersons", "ExtendedPermissionsString");
            // Its key and index were removed at the start, and nothing copies its values
            // elsewhere.
            DropColumn("dbo.ProjektBases", "LeistungstypId");
            DropColumn("dbo.Leistungsgruppes", "DeletedAt");
            DropColumn("dbo.Leistungsgruppes", "DeletedById");
            DropColumn("dbo.BilanzpositionBases", "Deckungsbeitrag");
            DropColumn("dbo.Steuerschlüssel", "IsEmpty");
            DropColumn("dbo.LoginInformations", "CreatedAt");
            DropColumn("dbo.LoginInformations", "CreatedById");
            DropColumn("dbo.LoginInformations", "ModifiedAt");
            DropColumn("dbo.LoginInformations", "ModifiedById");

            // Runs once per cost-object table, filtering by that table's discriminator value. The
            // order of these calls sets the counter suffix, from @MissingACL1 for KostenartBases
            // to @MissingACL4 for ProjektBases.
            AddMissingAccessControlLists("KostenartBases", "Kostenart");
            AddMissingAccessControlLists("KostenstelleBases", "Kostenstelle");
            AddMissingAccessControlLists("KostenträgerBase", "Kostenträger");
            AddMissingAccessControlLists("ProjektBases", "Projekt");

            // Adds one row for each group entry on a list and each member person. The first branch
            // covers direct members and sets ReflectedGroupId to the listed group. The second
            // covers members of groups one nesting level below it through GroupGroups and sets
            // ReflectedGroupId to that subgroup. People with a personal entry of Permission 2 on
            // the same list are left out, and personal denied bits are removed: group 3 with
            // denied 2 gives 3 & ~2 = 1. UNION ALL keeps a person once for each path.
            Sql(@"INSERT INTO [dbo].[AccessListIntermediates] ([AccessListGroupId], [AccessControlListId], [GroupId], [PersonId], [ReflectedGroupId], [ExtendedPermissions], [CanWrite])
                    SELECT [AccessListGroups].[Id], [AccessListGroups].[AccessControlListId], [AccessListGroups].[PrincipalId], [PersonGroups].[Person_Id], [AccessListGroups].[PrincipalId], CASE WHEN [AccessListPersons].[Id] IS NOT NULL THEN [AccessListGroups].[ExtendedPermissions] & ~[AccessListPersons].[DeniedExtendedPermissions] ELSE [AccessListGroups].[ExtendedPermissions] END, [AccessListGroups].[CanWrite]
                    FROM [dbo].[AccessListGroups]
                    JOIN [dbo].[PersonGroups] ON [AccessListGroups].[PrincipalId] = [PersonGroups].[Group_Id]
                    LEFT JOIN [dbo].[AccessListPersons] ON [AccessListPersons].[AccessControlListId] = [AccessListGroups].[AccessControlListId] AND [AccessListPersons].[PrincipalId] = [PersonGroups].[Person_Id]
                    WHERE [AccessListPersons].[Id] IS NULL OR [AccessListPersons].[Permission] <> 2
                    UNION ALL
                    SELECT [AccessListGroups].[Id], [AccessListGroups].[AccessControlListId], [AccessListGroups].[PrincipalId], [PersonGroups].[Person_Id], [PersonGroups].[Group_Id], CASE WHEN [AccessListPersons].[Id] IS NOT NULL THEN [AccessListGroups].[ExtendedPermissions] & ~[AccessListPersons].[DeniedExtendedPermissions] ELSE [AccessListGroups].[ExtendedPermissions] END, [AccessListGroups].[CanWrite]
                    FROM [dbo].[AccessListGroups]
                    JOIN [dbo].[GroupGroups] ON [AccessListGroups].[PrincipalId] = [GroupGroups].[Group_Id1]
                    JOIN [dbo].[PersonGroups] ON [GroupGroups].[Group_Id] = [PersonGroups].[Group_Id]
                    LEFT JOIN [dbo].[AccessListPersons] ON [AccessListPersons].[AccessControlListId] = [AccessListGroups].[AccessControlListId] AND [AccessListPersons].[PrincipalId] = [PersonGroups].[Person_Id]
                    WHERE [AccessListPersons].[Id] IS NULL OR [AccessListPersons].[Permission] <> 2", anonymousArguments: new { flag = true });

            // Each balance-item comment becomes a Plankommentar with a NULL KostenartId and the
            // current time as creation and change time. This must run before
            // Bilanzpositionskommentars is dropped at the end of Up.
            Sql(@"INSERT INTO [dbo].[Plankommentars] ([BasisType], [BasisYear], [Beschreibung], [Bemerkung], [BilanzpositionId], [CreatedAt], [ModifiedAt])
    SELECT [BasisType], [BasisYear], [Beschreibung], [Bemerkung], [BilanzpositionId], CURRENT_TIMESTAMP, CURRENT_TIMESTAMP FROM [dbo].[Bilanzpositionskommentars]");

            // Joins the old direct links with the members of linked groups, both direct and one
            // nesting level below. UNION removes the pairs found more than once, which the
            // composite primary key would otherwise reject.
            Sql(@"INSERT INTO [dbo].[PrüfungPerson] ([Prüfung_Id], [Person_Id])
                     SELECT [Prüfung_Id], [Person_Id] FROM [dbo].[PrüfungPerson1]
                     UNION
                     SELECT [PrüfungGroup].[Prüfung_Id], [PersonGroups].[Person_Id]
                     FROM [dbo].[PrüfungGroup]
                     JOIN [dbo].[PersonGroups] ON [PersonGroups].[Group_Id] = [PrüfungGroup].[Group_Id]
                     UNION
                     SELECT [PrüfungGroup].[Prüfung_Id], [PersonGroups].[Person_Id]
                     FROM [dbo].[PrüfungGroup]
                     JOIN [dbo].[GroupGroups] ON [GroupGroups].[Group_Id1] = [PrüfungGroup].[Group_Id]
                     JOIN [dbo].[PersonGroups] ON [PersonGroups].[Group_Id] = [GroupGroups].[Group_Id]");

            // Every link starts with one history row that is not marked removed and has the
            // migration time as its date.
            Sql(@"INSERT INTO [dbo].[PrüfungPersonHistoryItem] ([PersonId], [PrüfungId], [Date], [IsRemoved])
                     SELECT [Person_Id], [Prüfung_Id], CURRENT_TIMESTAMP, 0
                     FROM [dbo].[PrüfungPerson]");

            // The creator is looked up in three steps: the person with the fixed PN value, then
            // one undeleted person with a function allocation of Permission 1, then any undeleted
            // person. CreatedById is non-nullable, so rows can be written only if one step finds a
            // person. For each list and person, the bits are ORed across all rows: masks 2 and 1
            // give 3. Permission is 1 if any row has write access or a personal Permission of 1 or
            // more.
            Sql(@"DECLARE @aclHistory44PersonId int
                  DECLARE @aclHistory44Timestamp datetime2 = CURRENT_TIMESTAMP
                  SELECT @aclHistory44PersonId = [Id] FROM [dbo].[People] WHERE [PN] = 'DBM001'
                  IF @aclHistory44PersonId IS NULL
                      SELECT TOP(1) @aclHistory44PersonId = [People].[Id]
                      FROM [dbo].[People]
                      JOIN [dbo].[PersonFunctionAllocations] ON [PersonFunctionAllocations].[PrincipalId] = [People].[Id]
                      WHERE [PersonFunctionAllocations].[Permission] = 1 AND [People].[DeletedAt] IS NULL
                  IF @aclHistory44PersonId IS NULL
                      SELECT TOP(1) @aclHistory44PersonId = [People].[Id]
                      FROM [dbo].[People]
                      WHERE [People].[DeletedAt] IS NULL
                  INSERT INTO [dbo].[AccessListHistoryItems] ([AccessControlListId], [CreatedById], [ExtendedPermission], [Permission], [PersonId], [Time])
                      SELECT [AccessControlListId], @aclHistory44PersonId, MAX([ExtendedPermissions] & 2) | MAX([ExtendedPermissions] & 1), CASE WHEN SUM([Permission]) >= 1 THEN 1 ELSE 0 END, [PersonId], @aclHistory44Timestamp
                      FROM (
                          SELECT [AccessControlListId], [PersonId], CASE WHEN [CanWrite] = 1 THEN 1 ELSE 0 END AS [Permission], [ExtendedPermissions]
                          FROM [dbo].[AccessListIntermediates]
                          UNION ALL
                          SELECT [AccessControlListId], [PrincipalId] AS [PersonId], [Permission], [ExtendedPermissions]
                          FROM [dbo].[AccessListPersons]
                          WHERE [AccessListPersons].[Permission] <> 2
                      ) AS [aclHistory44]
                      GROUP BY [AccessControlListId], [PersonId]", anonymousArguments: new { flag = true });

            // Copies the department of each invoice's responsible person. Because of the inner
            // join, invoices without a matching person keep AbteilungId NULL.
            Sql(@"UPDATE [Rechnungs]
                     SET [Rechnungs].[AbteilungId] = [People].[AbteilungId]
                     FROM [dbo].[Rechnungs]
                     JOIN [dbo].[People] ON [Rechnungs].[VerantwortlicherId] = [People].[Id]", anonymousArguments: new { flag = true });

            // Dropped only after its rows were copied into Plankommentars.
            DropTable("dbo.Bilanzpositionskommentars");
        }

        /// <summary>
        /// Suffix for the table variable in the helper, so each of the four calls declares a
        /// differently named variable. It starts at 1 and goes up by one after each call.
        /// </summary>
        private int aclMissingIdCounter = 1;

        /// <summary>
        /// MERGE is used instead of INSERT…SELECT because its OUTPUT clause can read source
        /// columns. That lets each new list Id be stored next to the Id of the row that needs it.
        /// Any row of the given discriminator whose AccessControlListId matches no list gets a new
        /// list with default values. The UPDATE then links only rows whose AccessControlListId is
        /// NULL.
        /// </summary>
        private void AddMissingAccessControlLists(string tableName, string discriminator)
        {
            // I'm sorry if your eyes bleed.
            Sql($@"DECLARE @MissingACL{aclMissingIdCounter} TABLE(AccessControlListId int, BaseObjectId int)
                    MERGE INTO [dbo].[AccessControlLists]
                    USING [dbo].[{tableName}]
                    ON [{tableName}].[AccessControlListId] = [AccessControlLists].[Id]
                    WHEN NOT MATCHED AND [{tableName}].[Discriminator] = '{discriminator}' THEN
                        INSERT DEFAULT VALUES
                        OUTPUT inserted.ID, [{tableName}].[Id] INTO @MissingACL{aclMissingIdCounter};

                    UPDATE [dbo].[{tableName}] SET [AccessControlListId] = (
                       SELECT AccessControlListId
                       FROM @MissingACL{aclMissingIdCounter}
                       WHERE BaseObjectId = [{tableName}].[Id])
                    WHERE [Discriminator] = '{discriminator}' AND [AccessControlListId] IS NULL");

            // Counted after the SQL is built, so the first call uses 1.
            aclMissingIdCounter++;
        }

        /// <summary>
        /// Reverses Up. The comment data is copied back before Plankommentars loses
        /// BilanzpositionId, and the renames are done last so earlier statements can still use the
        /// Up names.
        /// </summary>
        public override void Down()
        {
            // The table is created with only its primary key; its indexes are added near the end.
            CreateTable(
                "dbo.Bilanzpositionskommentars",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        BasisType = c.Int(nullable: false),
                        BasisYear = c.Short(nullable: false),
                        Beschreibung = c.String(nullable: false),
                        Bemerkung = c.String(),
                        BilanzpositionBase_Id = c.Int(nullable: false),
                        BilanzpositionId = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Writes BilanzpositionId into both old id columns, since the new comment table keeps
            // only one.
            Sql(@"INSERT INTO [dbo].[Bilanzpositionskommentars] ([BasisType], [BasisYear], [Beschreibung], [Bemerkung], [BilanzpositionId], [BilanzpositionBase_Id])
    SELECT [BasisType], [BasisYear], [Beschreibung], [Bemerkung], [BilanzpositionId], [BilanzpositionId] FROM [dbo].[Plankommentars] WHERE [BilanzpositionId] IS NOT NULL");
            // Removes the copied rows so the restored Kostenart-only unique index and the
            // non-nullable KostenartId apply only to Kostenart comments.
            Sql(@"DELETE FROM [dbo].[Plankommentars] WHERE [BilanzpositionId] IS NOT NULL");

            // Existing rows get the column default for the non-nullable CreatedAt and ModifiedAt;
            // the old values are not restored.
            AddColumn("dbo.LoginInformations", "ModifiedById", c => c.Int());
            AddColumn("dbo.LoginInformations", "ModifiedAt", c => c.DateTime(nullable: false, precision: 7));
            AddColumn("dbo.LoginInformations", "CreatedById", c => c.Int());
            AddColumn("dbo.LoginInformations", "CreatedAt", c => c.DateTime(nullable: false, precision: 7));
            AddColumn("dbo.Steuerschlüssel", "IsEmpty", c => c.Boolean(nullable: false));
            // IsEmpty is derived from Typ before Typ is dropped: Typ 0 gives 1 and any other Typ
            // gives 0, so Typ 2 gives 0.
            Sql(@"UPDATE [dbo].[Steuerschlüssel] SET [IsEmpty] = 0 WHERE [Typ] != 0", anonymousArguments: new { flag = true });
            Sql(@"UPDATE [dbo].[Steuerschlüssel] SET [IsEmpty] = 1 WHERE [Typ] = 0", anonymousArguments: new { flag = true });
            // Comes back as a computed column whose SQL expression is passed as an anonymous
            // argument.
            AddColumn("dbo.BilanzpositionBases", "Deckungsbeitrag", c => c.Int(), anonymousArguments: new { computedColumnSql = "CASE WHEN (LEFT([Nummer], 1) >= 3 AND LEFT([Nummer], 2) <= 94) THEN 1 ELSE CASE WHEN (LEFT([Nummer], 2) >= 95) THEN SUBSTRING([Nummer], 2, 1) - 3 ELSE NULL END END" });
            AddColumn("dbo.Leistungsgruppes", "DeletedById", c => c.Int());
            AddColumn("dbo.Leistungsgruppes", "DeletedAt", c => c.DateTime(precision: 7));
            AddColumn("dbo.ProjektBases", "LeistungstypId", c => c.Int());
            // The string permission columns are added back empty; no step writes the integer masks
            // back into them.
            AddColumn("dbo.AccessListPersons", "ExtendedPermissionsString", c => c.String());
            AddColumn("dbo.AccessListPersons", "DeniedExtendedPermissionsString", c => c.String());
            AddColumn("dbo.AccessListIntermediates", "ExtendedPermissionsString", c => c.String());
            AddColumn("dbo.AccessListGroups", "ExtendedPermissionsString", c => c.String());
            AddColumn("dbo.People", "Bild", c => c.Binary());
            // Keys are dropped before the tables and columns they reference.
            DropForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel");
            DropForeignKey("dbo.Conditions", "PrüfungId", "dbo.Prüfung");
            DropForeignKey("dbo.Aufteilungs", "SteuerschlüsselId", "dbo.Steuerschlüssel");
            DropForeignKey("dbo.KostenartBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.ProjektBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.KostenträgerBase", "LeistungstypId", "dbo.Leistungstyps");
            DropForeignKey("dbo.KostenträgerBase", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.KostenstelleBases", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.PrüfungPersonHistoryItem", "PrüfungId", "dbo.Prüfung");
            DropForeignKey("dbo.PrüfungPersonHistoryItem", "PersonId", "dbo.People");
            DropForeignKey("dbo.Istbuchungs", "RechnungId", "dbo.Rechnungs");
            DropForeignKey("dbo.Rechnungs", "AbteilungId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.PrüfungPerson", "Person_Id", "dbo.People");
            DropForeignKey("dbo.PrüfungPerson", "Prüfung_Id", "dbo.Prüfung");
            DropForeignKey("dbo.People", "EntityHistoryId", "dbo.EntityHistories");
            DropForeignKey("dbo.KostenartBases", "SteuerschlüsselId", "dbo.Steuerschlüssel");
            DropForeignKey("dbo.AccessListHistoryItems", "PersonId", "dbo.People");
            DropForeignKey("dbo.AccessListHistoryItems", "CreatedById", "dbo.People");
            DropForeignKey("dbo.AccessListHistoryItems", "AccessControlListId", "dbo.AccessControlLists");
            DropForeignKey("dbo.AccessListIntermediates", "ReflectedGroupId", "dbo.Groups");
            // Indexes go before the column changes and drops that depend on them.
            DropIndex("dbo.PrüfungPerson", new[] { "Person_Id" });
            DropIndex("dbo.PrüfungPerson", new[] { "Prüfung_Id" });
            DropIndex("dbo.PrüfungPersonHistoryItem", new[] { "PrüfungId" });
            DropIndex("dbo.PrüfungPersonHistoryItem", new[] { "PersonId" });
            DropIndex("dbo.Rechnungs", new[] { "AbteilungId" });
            DropIndex("dbo.Rechnungs", new[] { "Rechnungsnummer" });
            DropIndex("dbo.Istbuchungs", new[] { "RechnungId" });
            DropIndex("dbo.Aufteilungs", new[] { "SteuerschlüsselId" });
            DropIndex("dbo.Aufteilungs", new[] { "KostenstelleId" });
            DropIndex("dbo.Aufteilungs", new[] { "KostenartId" });
            DropIndex("dbo.Plankommentars", "Unique_Plankommentar");
            DropIndex("dbo.KostenartBases", new[] { "SteuerschlüsselId" });
            DropIndex("dbo.AccessListHistoryItems", new[] { "CreatedById" });
            DropIndex("dbo.AccessListHistoryItems", new[] { "PersonId" });
            DropIndex("dbo.AccessListHistoryItems", new[] { "AccessControlListId" });
            DropIndex("dbo.AccessListIntermediates", "IX_Combined");
            DropIndex("dbo.AccessListIntermediates", new[] { "PersonId" });
            DropIndex("dbo.People", new[] { "EntityHistoryId" });
            // Shortens Rechnungsnummer to 40 characters; its index was dropped just before.
            AlterColumn("dbo.Rechnungs", "Rechnungsnummer", c => c.String(maxLength: 40));
            // These columns become non-nullable again, which needs every row to have a value.
            AlterColumn("dbo.Aufteilungs", "SteuerschlüsselId", c => c.Int(nullable: false));
            AlterColumn("dbo.Aufteilungs", "KostenstelleId", c => c.Int(nullable: false));
            AlterColumn("dbo.Aufteilungs", "KostenartId", c => c.Int(nullable: false));
            AlterColumn("dbo.Plankommentars", "KostenartId", c => c.Int(nullable: false));
            AlterColumn("dbo.People", "Teilzeit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            DropColumn("dbo.Rechnungs", "WorkflowStart");
            DropColumn("dbo.Rechnungs", "IsNetto");
            DropColumn("dbo.Rechnungs", "AbteilungId");
            DropColumn("dbo.Istbuchungs", "RechnungId");
            DropColumn("dbo.Prüfung", "GroupName");
            DropColumn("dbo.Aufteilungs", "WeitergabeKommentar");
            DropColumn("dbo.Aufteilungs", "WeitergabeDatum");
            DropColumn("dbo.Steuerschlüssel", "IsDeleted");
            DropColumn("dbo.Steuerschlüssel", "Typ");
            DropColumn("dbo.KostenartBases", "SteuerschlüsselId");
            DropColumn("dbo.Leistungstyps", "IsSteuerbar");
            DropColumn("dbo.AccessListPersons", "ExtendedPermissions");
            DropColumn("dbo.AccessListPersons", "DeniedExtendedPermissions");
            DropColumn("dbo.AccessListIntermediates", "ExtendedPermissions");
            DropColumn("dbo.AccessListIntermediates", "ReflectedGroupId");
            DropColumn("dbo.AccessListGroups", "ExtendedPermissions");
            DropColumn("dbo.People", "EntityHistoryId");
            // Drops the new link table; the old one is renamed back to PrüfungPerson at the end.
            DropTable("dbo.PrüfungPerson");
            DropTable("dbo.PrüfungPersonHistoryItem");
            DropTable("dbo.AccessListHistoryItems");
            // The index is renamed back before the column, the reverse of Up.
            RenameIndex(table: "dbo.Conditions", name: "IX_PrüfungId", newName: "IX_Prüfung_Id");
            RenameColumn(table: "dbo.Conditions", name: "PrüfungId", newName: "Prüfung_Id");
            // The key goes before the column it uses, after the balance-item comments were copied
            // out.
            DropForeignKey("dbo.Plankommentars", "BilanzpositionId", "dbo.BilanzpositionBases");
            DropColumn("dbo.Plankommentars", "BilanzpositionId");
            CreateIndex("dbo.Rechnungs", "Rechnungsnummer");
            CreateIndex("dbo.Aufteilungs", "SteuerschlüsselId");
            CreateIndex("dbo.Aufteilungs", "KostenstelleId");
            CreateIndex("dbo.Aufteilungs", "KostenartId");
            CreateIndex("dbo.LoginInformations", "ModifiedById");
            CreateIndex("dbo.LoginInformations", "CreatedById");
            // Restores the original unique key without BilanzpositionId, which is why the
            // balance-item rows were deleted first.
            CreateIndex("dbo.Plankommentars", new[] { "BasisType", "BasisYear", "KostenartId" }, unique: true, name: "Uniq_Kostenartkommentar_KArt_Basis");
            CreateIndex("dbo.Bilanzpositionskommentars", "BilanzpositionBase_Id");
            CreateIndex("dbo.Bilanzpositionskommentars", new[] { "BasisType", "BasisYear", "BilanzpositionId" }, unique: true, name: "Uniq_Bilanzpositionskommentar_KArt_Basis");
            CreateIndex("dbo.Leistungsgruppes", "DeletedById");
            CreateIndex("dbo.ProjektBases", "LeistungstypId");
            // The original non-unique combined index without ReflectedGroupId.
            CreateIndex("dbo.AccessListIntermediates", new[] { "AccessListGroupId", "PersonId", "CanWrite" }, name: "IX_Combined");
            CreateIndex("dbo.AccessListIntermediates", "PersonId");
            // The original delete rules return: cascading for KStKStUmlages and Aufteilungs, and
            // the default of no cascade for the rest.
            AddForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel", "Id", cascadeDelete: true);
            AddForeignKey("dbo.Conditions", "Prüfung_Id", "dbo.Prüfung", "Id");
            AddForeignKey("dbo.Aufteilungs", "SteuerschlüsselId", "dbo.Steuerschlüssel", "Id", cascadeDelete: true);
            AddForeignKey("dbo.KostenartBases", "AccessControlListId", "dbo.AccessControlLists", "Id");
            AddForeignKey("dbo.ProjektBases", "AccessControlListId", "dbo.AccessControlLists", "Id");
            AddForeignKey("dbo.KostenträgerBase", "LeistungstypId", "dbo.Leistungstyps", "Id");
            AddForeignKey("dbo.KostenträgerBase", "AccessControlListId", "dbo.AccessControlLists", "Id");
            AddForeignKey("dbo.KostenstelleBases", "AccessControlListId", "dbo.AccessControlLists", "Id");
            AddForeignKey("dbo.LoginInformations", "ModifiedById", "dbo.People", "Id");
            AddForeignKey("dbo.LoginInformations", "CreatedById", "dbo.People", "Id");
            AddForeignKey("dbo.ProjektBases", "LeistungstypId", "dbo.Leistungstyps", "Id");
            AddForeignKey("dbo.Leistungsgruppes", "DeletedById", "dbo.People", "Id");
            // Renames come last, undoing the two renames at the start of Up.
            RenameTable(name: "dbo.PrüfungPerson1", newName: "PrüfungPerson");
            RenameTable(name: "dbo.Plankommentars", newName: "Kostenartkommentars");
        }
    }
}
