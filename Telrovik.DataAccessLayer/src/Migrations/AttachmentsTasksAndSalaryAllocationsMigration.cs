namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class AttachmentsTasksAndSalaryAllocationsMigration : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AttachmentsTasksAndSalaryAllocationsMigration));

        string IMigrationMetadata.Id
        {
            get { return "201907101946548_4.2"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            DropForeignKey("dbo.ProjektBases", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Leistungstyps", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Leistungstyps", "DeletedById", "dbo.People");
            DropForeignKey("dbo.Leistungstyps", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Steuerschlüssel", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Steuerschlüssel", "ModifiedById", "dbo.People");
            DropIndex("dbo.KostenstelleBases", new[] { "VerantwortlicherId" });
            DropIndex("dbo.KostenträgerBase", new[] { "VerantwortlicherId" });
            DropIndex("dbo.ProjektBases", new[] { "VerantwortlicherId" });
            DropIndex("dbo.ProjektBases", new[] { "KostenträgerId" });
            DropIndex("dbo.Leistungstyps", new[] { "DeletedById" });
            DropIndex("dbo.Leistungstyps", new[] { "CreatedById" });
            DropIndex("dbo.Leistungstyps", new[] { "ModifiedById" });
            DropIndex("dbo.Steuerschlüssel", new[] { "CreatedById" });
            DropIndex("dbo.Steuerschlüssel", new[] { "ModifiedById" });
            RenameColumn(table: "dbo.ProjektBases", name: "Geschäftsfeld_Id", newName: "GeschäftsfeldId");
            RenameColumn(table: "dbo.Auftragsausführung", name: "Auftrag_Id", newName: "AuftragId");
            RenameColumn(table: "dbo.Auftragsleistungs", name: "Auftrag_Id", newName: "AuftragId");
            RenameIndex(table: "dbo.ProjektBases", name: "IX_Geschäftsfeld_Id", newName: "IX_GeschäftsfeldId");
            RenameIndex(table: "dbo.Auftragsausführung", name: "IX_Auftrag_Id", newName: "IX_AuftragId");
            RenameIndex(table: "dbo.Auftragsleistungs", name: "IX_Auftrag_Id", newName: "IX_AuftragId");
            DropPrimaryKey("dbo.Auftragsausführung");
            DropPrimaryKey("dbo.Auftragsleistungs");
            CreateTable(
                "dbo.AttachmentLists",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Files",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Filename = c.String(),
                        Size = c.Long(nullable: false),
                        UploadedById = c.Int(nullable: false),
                        UploadedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ContentId = c.String(),
                        AttachmentList_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.UploadedById)
                .ForeignKey("dbo.AttachmentLists", t => t.AttachmentList_Id)
                .Index(t => t.UploadedById)
                .Index(t => t.AttachmentList_Id);
            
            CreateTable(
                "dbo.Tasks",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        VerantwortlicherId = c.Int(nullable: false),
                        CreatedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        Text = c.String(nullable: false),
                        AttachmentList_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.VerantwortlicherId)
                .ForeignKey("dbo.AttachmentLists", t => t.AttachmentList_Id)
                .Index(t => t.VerantwortlicherId)
                .Index(t => t.AttachmentList_Id);
            
            CreateTable(
                "dbo.TaskStatusListItems",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        PersonId = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        Timestamp = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Comment = c.String(),
                        Task_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.PersonId)
                .ForeignKey("dbo.Tasks", t => t.Task_Id)
                .Index(t => t.PersonId)
                .Index(t => t.Task_Id);
            
            CreateTable(
                "dbo.GehaltsumlageKostenstelles",
                c => new
                    {
                        Gehaltsumlage_Id = c.Int(nullable: false),
                        Kostenstelle_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Gehaltsumlage_Id, t.Kostenstelle_Id })
                .ForeignKey("dbo.Gehaltsumlages", t => t.Gehaltsumlage_Id, cascadeDelete: true)
                .ForeignKey("dbo.KostenstelleBases", t => t.Kostenstelle_Id, cascadeDelete: true)
                .Index(t => t.Gehaltsumlage_Id)
                .Index(t => t.Kostenstelle_Id);
            
            CreateTable(
                "dbo.GehaltsumlageKostenträger",
                c => new
                    {
                        Gehaltsumlage_Id = c.Int(nullable: false),
                        Kostenträger_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Gehaltsumlage_Id, t.Kostenträger_Id })
                .ForeignKey("dbo.Gehaltsumlages", t => t.Gehaltsumlage_Id, cascadeDelete: true)
                .ForeignKey("dbo.KostenträgerBase", t => t.Kostenträger_Id, cascadeDelete: true)
                .Index(t => t.Gehaltsumlage_Id)
                .Index(t => t.Kostenträger_Id);
            
            CreateTable(
                "dbo.GehaltsumlageProjekts",
                c => new
                    {
                        Gehaltsumlage_Id = c.Int(nullable: false),
                        Projekt_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Gehaltsumlage_Id, t.Projekt_Id })
                .ForeignKey("dbo.Gehaltsumlages", t => t.Gehaltsumlage_Id, cascadeDelete: true)
                .ForeignKey("dbo.ProjektBases", t => t.Projekt_Id, cascadeDelete: true)
                .Index(t => t.Gehaltsumlage_Id)
                .Index(t => t.Projekt_Id);
            
            AddColumn("dbo.BilanzpositionBases", "HasFooterSum", c => c.Boolean(nullable: false));
            AddColumn("dbo.FinanzpositionBases", "HasFooterSum", c => c.Boolean(nullable: false));
            AddColumn("dbo.FinanzpositionBases", "SystemType", c => c.Int(nullable: false));
            AddColumn("dbo.Forecastbuchungs", "AttachedId", c => c.Int());
            AddColumn("dbo.Planbuchungs", "AttachedId", c => c.Int());
            AddColumn("dbo.Istbuchungs", "JournalnummerGuid", c => c.Guid());
            AddColumn("dbo.Istbuchungs", "AttachedId", c => c.Int());
            AlterColumn("dbo.KostenstelleBases", "VerantwortlicherId", c => c.Int());
            AlterColumn("dbo.KostenträgerBase", "VerantwortlicherId", c => c.Int());
            AlterColumn("dbo.ProjektBases", "VerantwortlicherId", c => c.Int());
            AddPrimaryKey("dbo.Auftragsausführung", new[] { "Id", "AuftragId" });
            AddPrimaryKey("dbo.Auftragsleistungs", new[] { "Id", "AuftragId" });
            CreateIndex("dbo.KostenstelleBases", "VerantwortlicherId");
            CreateIndex("dbo.KostenträgerBase", "VerantwortlicherId");
            CreateIndex("dbo.ProjektBases", "VerantwortlicherId");
            CreateIndex("dbo.Forecastbuchungs", "AttachedId");
            CreateIndex("dbo.Planbuchungs", "AttachedId");
            CreateIndex("dbo.Istbuchungs", "AttachedId");
            AddForeignKey("dbo.Forecastbuchungs", "AttachedId", "dbo.AttachmentLists", "Id");
            AddForeignKey("dbo.Istbuchungs", "AttachedId", "dbo.AttachmentLists", "Id");
            AddForeignKey("dbo.Planbuchungs", "AttachedId", "dbo.AttachmentLists", "Id");
            DropColumn("dbo.ProjektBases", "KostenträgerId");
            DropColumn("dbo.Leistungstyps", "DeletedAt");
            DropColumn("dbo.Leistungstyps", "DeletedById");
            DropColumn("dbo.Leistungstyps", "CreatedAt");
            DropColumn("dbo.Leistungstyps", "CreatedById");
            DropColumn("dbo.Leistungstyps", "ModifiedAt");
            DropColumn("dbo.Leistungstyps", "ModifiedById");
            DropColumn("dbo.Steuerschlüssel", "CreatedAt");
            DropColumn("dbo.Steuerschlüssel", "CreatedById");
            DropColumn("dbo.Steuerschlüssel", "ModifiedAt");
            DropColumn("dbo.Steuerschlüssel", "ModifiedById");

            this.RemovePermissions("KostenstelleBases", "Geschäftsbereich");
            this.RemovePermissions("KostenträgerBase", "Geschäftsfeld");
            this.RemovePermissions("ProjektBases", "Cluster");

            this.RenameExtendedPermission("Telrovik.DataModels.Permission.Kostenstellenvollzugriff", "Telrovik.DataModels.Permission.ErweiterterZugriff");
            this.RenameExtendedPermission("Telrovik.DataModels.Permission.Kostenträgervollzugriff", "Telrovik.DataModels.Permission.ErweiterterZugriff");

            // Bilanzpositionen
            this.SetParent("dbo.BilanzpositionBases", "5", "3", "4");
            this.SetParent("dbo.BilanzpositionBases", "6", "5");
            this.EnableFooterSum("dbo.BilanzpositionBases", "3", "4", "5", "6", "9", "31", "32", "311", "312");
            this.EnableFooterSumForChildren("dbo.BilanzpositionBases", "4");

            this.Sql("RECREATE PARENT CHILD", false, new { doesntmatter = true, tableName = "dbo.BilanzpositionBaseBilanzpositionBases", parentTableName = "dbo.BilanzpositionBases", parentIdName = "BilanzpositionBase_Id", childIdName = "BilanzpositionBase_Id1" });

            // Finanzpositionen - neue Positionen unterhalb der Gruppe FinanzenmittelBestandAenderung in das normale Schema übertragen
            this.Sql("INSERT ROWS", false, new
            {
                doesntmatter = true,
                tableName = "dbo.FinanzpositionBases",
                Rows = new[]
                {
                    new { Nummer = "10", Code = "1.", Name = "Jahresergebnis vor außerordentlichen Posten", discriminator = "Finanzposition", HasFooterSum = true, Typ = 3, SystemType = 1, isLocked = true, Created = new DateTime(2000, 1, 1), Modified = new DateTime(2000, 1, 1) },
                    new { Nummer = "90", Code = "20.", Name = "Zahlungswirksame Veränderungen des Finanzmittelbestandes (Summe der Zeilen 9, 16 und 19)", discriminator = "Finanzpositionsebene", HasFooterSum = true, Typ = 3, SystemType = 2, isLocked = true, Created = new DateTime(2000, 1, 1), Modified = new DateTime(2000, 1, 1) },
                    new { Nummer = "95", Code = "21.", Name = "Finanzmittelbestand am Anfang der Periode", discriminator = "Finanzpositionsebene", HasFooterSum = true, Typ = 0, SystemType = 3, isLocked = true, Created = new DateTime(2000, 1, 1), Modified = new DateTime(2000, 1, 1) },
                    new { Nummer = "99", Code = "22.", Name = "Finanzmittelbestand am Ende der Periode", discriminator = "Finanzpositionsebene", HasFooterSum = true, Typ = 3, SystemType = 4, isLocked = true, Created = new DateTime(2000, 1, 1), Modified = new DateTime(2000, 1, 1) },
                },
            });

            // neue Zeilen aktivieren
            this.SetParent("dbo.FinanzpositionBases", "1", "10");
            this.SetParentFooterSum("dbo.FinanzpositionBases", "90", true, "1", "2", "3");
            this.SetParent("dbo.FinanzpositionBases", "99", "90", "95");

            this.Sql("RECREATE PARENT CHILD", false, new { doesntmatter = true, tableName = "dbo.FinanzpositionBaseFinanzpositionBases", parentTableName = "dbo.FinanzpositionBases", parentIdName = "FinanzpositionBase_Id", childIdName = "FinanzpositionBase_Id1" });
        }

        private void RemovePermissions(string table, string discriminator)
        {
            this.DropForeignKey("dbo." + table, "AccessControlListId", "dbo.AccessControlLists");
            this.Sql("UPDATE " + table + " SET VerantwortlicherId = NULL, StellvertreterId = NULL WHERE Discriminator = '" + discriminator + "'");
            this.Sql("DELETE FROM dbo.AccessListIntermediates WHERE AccessListGroupId IN (SELECT Id FROM AccessListGroups WHERE AccessControlListId IN (SELECT AccessControlListId FROM " + table + " WHERE Discriminator = '" + discriminator + "'))");
            this.Sql("DELETE FROM dbo.AccessListGroups WHERE AccessControlListId IN (SELECT AccessControlListId FROM " + table + " WHERE Discriminator = '" + discriminator + "')");
            this.Sql("DELETE FROM dbo.AccessListPersons WHERE AccessControlListId IN (SELECT AccessControlListId FROM " + table + " WHERE Discriminator = '" + discriminator + "')");
            this.Sql("DELETE FROM dbo.AccessControlLists WHERE Id IN (SELECT AccessControlListId FROM " + table + " WHERE Discriminator = '" + discriminator + "')");
            this.Sql("UPDATE dbo." + table + " SET AccessControlListId = NULL WHERE Discriminator = '" + discriminator + "'");
            this.AddForeignKey("dbo." + table, "AccessControlListId", "dbo.AccessControlLists", "Id");
        }

        private void RenameExtendedPermission(string oldName, string newName)
        {
            this.Sql("UPDATE AccessListPersons SET ExtendedPermissionsString = REPLACE(ExtendedPermissionsString, '" + oldName + "', '" + newName + "'), DeniedExtendedPermissionsString = REPLACE(DeniedExtendedPermissionsString, '" + oldName + "', '" + newName + "') WHERE ExtendedPermissionsString LIKE '%" + oldName + "%' OR DeniedExtendedPermissionsString LIKE '%" + oldName + "%'", false, new { doesntmatter = true });
            this.Sql("UPDATE AccessListGroups SET ExtendedPermissionsString = REPLACE(ExtendedPermissionsString, '" + oldName + "', '" + newName + "') WHERE ExtendedPermissionsString LIKE '%" + oldName + "%'", false, new { doesntmatter = true });
            this.Sql("UPDATE AccessListIntermediates SET ExtendedPermissionsString = REPLACE(ExtendedPermissionsString, '" + oldName + "', '" + newName + "') WHERE ExtendedPermissionsString LIKE '%" + oldName + "%'", false, new { doesntmatter = true });
        }

        private void SetParent(string table, string parentNummer, params string[] nummers)
        {
            this.SetParentFooterSum(table, parentNummer, false, nummers);
        }

        private void EnableFooterSum(string table, params string[] nummers)
        {
            this.SetParentFooterSum(table, null, true, nummers);
        }

        private void EnableFooterSumForChildren(string table, string parentNummer)
        {
            this.Sql("UPDATE " + table + " SET HasFooterSum = 1 WHERE ParentId = (SELECT Id FROM " + table + " WHERE Nummer = '" + parentNummer + "')", false, new { doesntmatter = true });
        }

        private void SetParentFooterSum(string table, string parentNummer, bool footerSumValue, params string[] nummers)
        {
            List<string> updates = new List<string>();
            if (!string.IsNullOrEmpty(parentNummer))
            {
                updates.Add("ParentId = (SELECT Id FROM " + table + " WHERE Nummer = '" + parentNummer + "')");
            }

            if (footerSumValue)
            {
                updates.Add("HasFooterSum = 1");
            }

            string where;
            if (nummers.Length > 1)
            {
                where = "IN ('" + string.Join("', '", nummers) + "')";
            }
            else
            {
                where = "= '" + nummers[0] + "'";
            }

            this.Sql("UPDATE " + table + " SET " + string.Join(", ", updates) + " WHERE Nummer " + where, false, new { doesntmatter = footerSumValue });
        }

        public override void Down()
        {
            AddColumn("dbo.Steuerschlüssel", "ModifiedById", c => c.Int());
            AddColumn("dbo.Steuerschlüssel", "ModifiedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.Steuerschlüssel", "CreatedById", c => c.Int());
            AddColumn("dbo.Steuerschlüssel", "CreatedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.Leistungstyps", "ModifiedById", c => c.Int());
            AddColumn("dbo.Leistungstyps", "ModifiedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.Leistungstyps", "CreatedById", c => c.Int());
            AddColumn("dbo.Leistungstyps", "CreatedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.Leistungstyps", "DeletedById", c => c.Int());
            AddColumn("dbo.Leistungstyps", "DeletedAt", c => c.DateTime(precision: 7, storeType: "datetime2"));
            AddColumn("dbo.ProjektBases", "KostenträgerId", c => c.Int());
            DropForeignKey("dbo.Planbuchungs", "AttachedId", "dbo.AttachmentLists");
            DropForeignKey("dbo.Istbuchungs", "AttachedId", "dbo.AttachmentLists");
            DropForeignKey("dbo.Forecastbuchungs", "AttachedId", "dbo.AttachmentLists");
            DropForeignKey("dbo.Tasks", "AttachmentList_Id", "dbo.AttachmentLists");
            DropForeignKey("dbo.Tasks", "VerantwortlicherId", "dbo.People");
            DropForeignKey("dbo.TaskStatusListItems", "Task_Id", "dbo.Tasks");
            DropForeignKey("dbo.TaskStatusListItems", "PersonId", "dbo.People");
            DropForeignKey("dbo.Files", "AttachmentList_Id", "dbo.AttachmentLists");
            DropForeignKey("dbo.Files", "UploadedById", "dbo.People");
            DropForeignKey("dbo.GehaltsumlageProjekts", "Projekt_Id", "dbo.ProjektBases");
            DropForeignKey("dbo.GehaltsumlageProjekts", "Gehaltsumlage_Id", "dbo.Gehaltsumlages");
            DropForeignKey("dbo.GehaltsumlageKostenträger", "Kostenträger_Id", "dbo.KostenträgerBase");
            DropForeignKey("dbo.GehaltsumlageKostenträger", "Gehaltsumlage_Id", "dbo.Gehaltsumlages");
            DropForeignKey("dbo.GehaltsumlageKostenstelles", "Kostenstelle_Id", "dbo.KostenstelleBases");
            DropForeignKey("dbo.GehaltsumlageKostenstelles", "Gehaltsumlage_Id", "dbo.Gehaltsumlages");
            DropIndex("dbo.GehaltsumlageProjekts", new[] { "Projekt_Id" });
            DropIndex("dbo.GehaltsumlageProjekts", new[] { "Gehaltsumlage_Id" });
            DropIndex("dbo.GehaltsumlageKostenträger", new[] { "Kostenträger_Id" });
            DropIndex("dbo.GehaltsumlageKostenträger", new[] { "Gehaltsumlage_Id" });
            DropIndex("dbo.GehaltsumlageKostenstelles", new[] { "Kostenstelle_Id" });
            DropIndex("dbo.GehaltsumlageKostenstelles", new[] { "Gehaltsumlage_Id" });
            DropIndex("dbo.Istbuchungs", new[] { "AttachedId" });
            DropIndex("dbo.Planbuchungs", new[] { "AttachedId" });
            DropIndex("dbo.TaskStatusListItems", new[] { "Task_Id" });
            DropIndex("dbo.TaskStatusListItems", new[] { "PersonId" });
            DropIndex("dbo.Tasks", new[] { "AttachmentList_Id" });
            DropIndex("dbo.Tasks", new[] { "VerantwortlicherId" });
            DropIndex("dbo.Files", new[] { "AttachmentList_Id" });
            DropIndex("dbo.Files", new[] { "UploadedById" });
            DropIndex("dbo.Forecastbuchungs", new[] { "AttachedId" });
            DropIndex("dbo.ProjektBases", new[] { "VerantwortlicherId" });
            DropIndex("dbo.KostenträgerBase", new[] { "VerantwortlicherId" });
            DropIndex("dbo.KostenstelleBases", new[] { "VerantwortlicherId" });
            DropPrimaryKey("dbo.Auftragsleistungs");
            DropPrimaryKey("dbo.Auftragsausführung");
            AlterColumn("dbo.ProjektBases", "VerantwortlicherId", c => c.Int(nullable: false));
            AlterColumn("dbo.KostenträgerBase", "VerantwortlicherId", c => c.Int(nullable: false));
            AlterColumn("dbo.KostenstelleBases", "VerantwortlicherId", c => c.Int(nullable: false));
            DropColumn("dbo.Istbuchungs", "AttachedId");
            DropColumn("dbo.Istbuchungs", "JournalnummerGuid");
            DropColumn("dbo.Planbuchungs", "AttachedId");
            DropColumn("dbo.Forecastbuchungs", "AttachedId");
            DropColumn("dbo.FinanzpositionBases", "SystemType");
            DropColumn("dbo.FinanzpositionBases", "HasFooterSum");
            DropColumn("dbo.BilanzpositionBases", "HasFooterSum");
            DropTable("dbo.GehaltsumlageProjekts");
            DropTable("dbo.GehaltsumlageKostenträger");
            DropTable("dbo.GehaltsumlageKostenstelles");
            DropTable("dbo.TaskStatusListItems");
            DropTable("dbo.Tasks");
            DropTable("dbo.Files");
            DropTable("dbo.AttachmentLists");
            AddPrimaryKey("dbo.Auftragsleistungs", "Id");
            AddPrimaryKey("dbo.Auftragsausführung", "Id");
            RenameIndex(table: "dbo.Auftragsleistungs", name: "IX_AuftragId", newName: "IX_Auftrag_Id");
            RenameIndex(table: "dbo.Auftragsausführung", name: "IX_AuftragId", newName: "IX_Auftrag_Id");
            RenameIndex(table: "dbo.ProjektBases", name: "IX_GeschäftsfeldId", newName: "IX_Geschäftsfeld_Id");
            RenameColumn(table: "dbo.Auftragsleistungs", name: "AuftragId", newName: "Auftrag_Id");
            RenameColumn(table: "dbo.Auftragsausführung", name: "AuftragId", newName: "Auftrag_Id");
            RenameColumn(table: "dbo.ProjektBases", name: "GeschäftsfeldId", newName: "Geschäftsfeld_Id");
            CreateIndex("dbo.Steuerschlüssel", "ModifiedById");
            CreateIndex("dbo.Steuerschlüssel", "CreatedById");
            CreateIndex("dbo.Leistungstyps", "ModifiedById");
            CreateIndex("dbo.Leistungstyps", "CreatedById");
            CreateIndex("dbo.Leistungstyps", "DeletedById");
            CreateIndex("dbo.ProjektBases", "KostenträgerId");
            CreateIndex("dbo.ProjektBases", "VerantwortlicherId");
            CreateIndex("dbo.KostenträgerBase", "VerantwortlicherId");
            CreateIndex("dbo.KostenstelleBases", "VerantwortlicherId");
            AddForeignKey("dbo.Steuerschlüssel", "ModifiedById", "dbo.People", "Id");
            AddForeignKey("dbo.Steuerschlüssel", "CreatedById", "dbo.People", "Id");
            AddForeignKey("dbo.Leistungstyps", "ModifiedById", "dbo.People", "Id");
            AddForeignKey("dbo.Leistungstyps", "DeletedById", "dbo.People", "Id");
            AddForeignKey("dbo.Leistungstyps", "CreatedById", "dbo.People", "Id");
            AddForeignKey("dbo.ProjektBases", "KostenträgerId", "dbo.KostenträgerBase", "Id");
        }
    }
}
