namespace Telrovik.DataAccessLayer.Migrations
{
	using System;
	using System.Data.Entity.Migrations;
	using System.Data.Entity.Migrations.Infrastructure;
	using System.Resources;
	
	[System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
	public sealed class _41Umlagen2 : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(_41Umlagen2));
		
		string IMigrationMetadata.Id
		{
			get { return "201901141732551_4.1-Umlagen2"; }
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
			DropForeignKey("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id", "dbo.Kostenträgerschlüssel");
			DropForeignKey("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id", "dbo.Kostenstellenschlüssel");
			DropIndex("dbo.Kostenträgerwert", new[] { "Kostenträgerschlüssel_Id" });
			DropIndex("dbo.Kostenstellenwerts", new[] { "Kostenstellenschlüssel_Id" });
			CreateTable(
						"dbo.ProjektProjektUmlages",
						c => new
						{
							Id = c.Int(nullable: false, identity: true),
							Name = c.String(nullable: false),
							CreatedById = c.Int(nullable: false),
							CreatedOn = c.DateTime(precision: 7, storeType: "datetime2"),
							ModifiedById = c.Int(),
							Revision = c.Int(nullable: false),
							ExcelRowVersion = c.Short(nullable: false),
							DeletedById = c.Int(nullable: false),
							DeletedOn = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
							Reihenfolge = c.Int(),
							ModifiedOn = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
							QuelleId = c.Int(),
						})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.People", t => t.CreatedById)
				.ForeignKey("dbo.People", t => t.DeletedById)
				.ForeignKey("dbo.People", t => t.ModifiedById)
				.ForeignKey("dbo.ProjektBases", t => t.QuelleId)
				.Index(t => t.DeletedById)
				.Index(t => t.QuelleId)
				.Index(t => t.CreatedById)
				.Index(t => t.ModifiedById);
			
			CreateTable(
						"dbo.Gehaltsumlages",
						c => new
						{
							Id = c.Int(nullable: false, identity: true),
							Name = c.String(nullable: false),
							CreatedById = c.Int(nullable: false),
							CreatedOn = c.DateTime(precision: 7, storeType: "datetime2"),
							ModifiedById = c.Int(),
							Revision = c.Int(nullable: false),
							ExcelRowVersion = c.Short(nullable: false),
							DeletedById = c.Int(nullable: false),
							DeletedOn = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
							Reihenfolge = c.Int(),
							ModifiedOn = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
							QuelleId = c.Int(),
							AdministrativeKostenart_Id = c.Int(),
							ProduktiveKostenart_Id = c.Int(),
						})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.KostenartBases", t => t.AdministrativeKostenart_Id)
				.ForeignKey("dbo.People", t => t.CreatedById)
				.ForeignKey("dbo.People", t => t.DeletedById)
				.ForeignKey("dbo.People", t => t.ModifiedById)
				.ForeignKey("dbo.KostenartBases", t => t.ProduktiveKostenart_Id)
				.ForeignKey("dbo.KostenstelleBases", t => t.QuelleId)
				.Index(t => t.DeletedById)
				.Index(t => t.QuelleId)
				.Index(t => t.CreatedById)
				.Index(t => t.ModifiedById)
				.Index(t => t.AdministrativeKostenart_Id)
				.Index(t => t.ProduktiveKostenart_Id);
			
			CreateTable(
						"dbo.ProjektKStUmlages",
						c => new
						{
							Id = c.Int(nullable: false, identity: true),
							UmlagenkostenartId = c.Int(nullable: false),
							ZielId = c.Int(nullable: false),
							Name = c.String(nullable: false),
							CreatedById = c.Int(nullable: false),
							CreatedOn = c.DateTime(precision: 7, storeType: "datetime2"),
							ModifiedById = c.Int(),
							Revision = c.Int(nullable: false),
							ExcelRowVersion = c.Short(nullable: false),
							DeletedById = c.Int(nullable: false),
							DeletedOn = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
							Reihenfolge = c.Int(),
							ModifiedOn = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
							QuelleId = c.Int(),
						})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.People", t => t.CreatedById)
				.ForeignKey("dbo.People", t => t.DeletedById)
				.ForeignKey("dbo.People", t => t.ModifiedById)
				.ForeignKey("dbo.ProjektBases", t => t.QuelleId)
				.ForeignKey("dbo.KostenartBases", t => t.UmlagenkostenartId)
				.ForeignKey("dbo.KostenstelleBases", t => t.ZielId)
				.Index(t => t.UmlagenkostenartId)
				.Index(t => t.ZielId)
				.Index(t => t.DeletedById)
				.Index(t => t.QuelleId)
				.Index(t => t.CreatedById)
				.Index(t => t.ModifiedById);
			
			CreateTable(
						"dbo.ProjektProjektUmlageProjekts",
						c => new
						{
							ProjektProjektUmlage_Id = c.Int(nullable: false),
							Projekt_Id = c.Int(nullable: false),
						})
				.PrimaryKey(t => new { t.ProjektProjektUmlage_Id, t.Projekt_Id })
				.ForeignKey("dbo.ProjektProjektUmlages", t => t.ProjektProjektUmlage_Id, cascadeDelete: true)
				.ForeignKey("dbo.ProjektBases", t => t.Projekt_Id, cascadeDelete: true)
				.Index(t => t.ProjektProjektUmlage_Id)
				.Index(t => t.Projekt_Id);
			
			AddColumn("dbo.FinanzpositionBases", "Kontengruppe", c => c.String());
			AlterColumn("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id", c => c.Int(nullable: false));
			AlterColumn("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id", c => c.Int(nullable: false));
			CreateIndex("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id");
			CreateIndex("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id");
			AddForeignKey("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id", "dbo.Kostenträgerschlüssel", "Id", cascadeDelete: true);
			AddForeignKey("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id", "dbo.Kostenstellenschlüssel", "Id", cascadeDelete: true);
			DropColumn("dbo.KostenartBases", "AusPlanAusschließen");
		}
		
		public override void Down()
		{
			AddColumn("dbo.KostenartBases", "AusPlanAusschließen", c => c.Boolean());
			DropForeignKey("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id", "dbo.Kostenstellenschlüssel");
			DropForeignKey("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id", "dbo.Kostenträgerschlüssel");
			DropForeignKey("dbo.ProjektKStUmlages", "ZielId", "dbo.KostenstelleBases");
			DropForeignKey("dbo.ProjektKStUmlages", "UmlagenkostenartId", "dbo.KostenartBases");
			DropForeignKey("dbo.ProjektKStUmlages", "QuelleId", "dbo.ProjektBases");
			DropForeignKey("dbo.ProjektKStUmlages", "ModifiedById", "dbo.People");
			DropForeignKey("dbo.ProjektKStUmlages", "DeletedById", "dbo.People");
			DropForeignKey("dbo.ProjektKStUmlages", "CreatedById", "dbo.People");
			DropForeignKey("dbo.Gehaltsumlages", "QuelleId", "dbo.KostenstelleBases");
			DropForeignKey("dbo.Gehaltsumlages", "ProduktiveKostenart_Id", "dbo.KostenartBases");
			DropForeignKey("dbo.Gehaltsumlages", "ModifiedById", "dbo.People");
			DropForeignKey("dbo.Gehaltsumlages", "DeletedById", "dbo.People");
			DropForeignKey("dbo.Gehaltsumlages", "CreatedById", "dbo.People");
			DropForeignKey("dbo.Gehaltsumlages", "AdministrativeKostenart_Id", "dbo.KostenartBases");
			DropForeignKey("dbo.ProjektProjektUmlages", "QuelleId", "dbo.ProjektBases");
			DropForeignKey("dbo.ProjektProjektUmlageProjekts", "Projekt_Id", "dbo.ProjektBases");
			DropForeignKey("dbo.ProjektProjektUmlageProjekts", "ProjektProjektUmlage_Id", "dbo.ProjektProjektUmlages");
			DropForeignKey("dbo.ProjektProjektUmlages", "ModifiedById", "dbo.People");
			DropForeignKey("dbo.ProjektProjektUmlages", "DeletedById", "dbo.People");
			DropForeignKey("dbo.ProjektProjektUmlages", "CreatedById", "dbo.People");
			DropIndex("dbo.ProjektProjektUmlageProjekts", new[] { "Projekt_Id" });
			DropIndex("dbo.ProjektProjektUmlageProjekts", new[] { "ProjektProjektUmlage_Id" });
			DropIndex("dbo.ProjektKStUmlages", new[] { "ModifiedById" });
			DropIndex("dbo.ProjektKStUmlages", new[] { "CreatedById" });
			DropIndex("dbo.ProjektKStUmlages", new[] { "QuelleId" });
			DropIndex("dbo.ProjektKStUmlages", new[] { "DeletedById" });
			DropIndex("dbo.ProjektKStUmlages", new[] { "ZielId" });
			DropIndex("dbo.ProjektKStUmlages", new[] { "UmlagenkostenartId" });
			DropIndex("dbo.Gehaltsumlages", new[] { "ProduktiveKostenart_Id" });
			DropIndex("dbo.Gehaltsumlages", new[] { "AdministrativeKostenart_Id" });
			DropIndex("dbo.Gehaltsumlages", new[] { "ModifiedById" });
			DropIndex("dbo.Gehaltsumlages", new[] { "CreatedById" });
			DropIndex("dbo.Gehaltsumlages", new[] { "QuelleId" });
			DropIndex("dbo.Gehaltsumlages", new[] { "DeletedById" });
			DropIndex("dbo.ProjektProjektUmlages", new[] { "ModifiedById" });
			DropIndex("dbo.ProjektProjektUmlages", new[] { "CreatedById" });
			DropIndex("dbo.ProjektProjektUmlages", new[] { "QuelleId" });
			DropIndex("dbo.ProjektProjektUmlages", new[] { "DeletedById" });
			DropIndex("dbo.Kostenträgerwert", new[] { "Kostenträgerschlüssel_Id" });
			DropIndex("dbo.Kostenstellenwerts", new[] { "Kostenstellenschlüssel_Id" });
			AlterColumn("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id", c => c.Int());
			AlterColumn("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id", c => c.Int());
			DropColumn("dbo.FinanzpositionBases", "Kontengruppe");
			DropTable("dbo.ProjektProjektUmlageProjekts");
			DropTable("dbo.ProjektKStUmlages");
			DropTable("dbo.Gehaltsumlages");
			DropTable("dbo.ProjektProjektUmlages");
			CreateIndex("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id");
			CreateIndex("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id");
			AddForeignKey("dbo.Kostenstellenwerts", "Kostenstellenschlüssel_Id", "dbo.Kostenstellenschlüssel", "Id");
			AddForeignKey("dbo.Kostenträgerwert", "Kostenträgerschlüssel_Id", "dbo.Kostenträgerschlüssel", "Id");
		}
	}
}
