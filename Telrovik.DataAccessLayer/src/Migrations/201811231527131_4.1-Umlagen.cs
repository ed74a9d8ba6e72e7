namespace Telrovik.DataAccessLayer.Migrations
{
	using System;
	using System.Data.Entity.Migrations;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.2.0-61023")]
	public sealed class UmlagenDistributionMigration : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
	{
		private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(UmlagenDistributionMigration));
		
		string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
		{
			get { return "201811231527131_4.1-Umlagen"; }
		}
		
		string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
		{
			get { return null; }
		}
		
		string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
		{
			get { return Resources.GetString("Target"); }
		}
		
		public override void Up()
		{
			DropForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel");
			DropForeignKey("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel");
			DropIndex("dbo.KStKStUmlages", new[] { "VerteilungsschlüsselId" });
			DropIndex("dbo.KTrKTrUmlages", new[] { "VerteilungsschlüsselId" });
			CreateTable(
				"dbo.VariableKStKStUmlages",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						UmlagenkostenartId = c.Int(nullable: false),
						Titel = c.String(nullable: false),
						Zeitraum = c.Int(nullable: false),
						Deleted = c.DateTime(precision: 7, storeType: "datetime2"),
						DeletedById = c.Int(),
						QuelleId = c.Int(nullable: false),
						Zusatz = c.Short(nullable: false),
						Nummer = c.Int(nullable: false),
						Created = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
						CreatedById = c.Int(),
						Modified = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
						ModifiedById = c.Int(),
					})
				.PrimaryKey(t => t.Id)
				.ForeignKey("dbo.People", t => t.CreatedById)
				.ForeignKey("dbo.People", t => t.DeletedById)
				.ForeignKey("dbo.People", t => t.ModifiedById)
				.ForeignKey("dbo.KostenstelleBases", t => t.QuelleId)
				.ForeignKey("dbo.KostenartBases", t => t.UmlagenkostenartId)
				.Index(t => t.UmlagenkostenartId)
				.Index(t => t.DeletedById)
				.Index(t => t.QuelleId)
				.Index(t => t.CreatedById)
				.Index(t => t.ModifiedById);
			
			CreateTable(
				"dbo.KStKTrUmlageKostenarts",
				c => new
					{
						KStKTrUmlage_Id = c.Int(nullable: false),
						Kostenart_Id = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.KStKTrUmlage_Id, t.Kostenart_Id })
				.ForeignKey("dbo.KStKTrUmlages", t => t.KStKTrUmlage_Id, cascadeDelete: true)
				.ForeignKey("dbo.KostenartBases", t => t.Kostenart_Id, cascadeDelete: true)
				.Index(t => t.KStKTrUmlage_Id)
				.Index(t => t.Kostenart_Id);
			
			CreateTable(
				"dbo.VariableKStKStUmlageKostenarts",
				c => new
					{
						VariableKStKStUmlage_Id = c.Int(nullable: false),
						Kostenart_Id = c.Int(nullable: false),
					})
				.PrimaryKey(t => new { t.VariableKStKStUmlage_Id, t.Kostenart_Id })
				.ForeignKey("dbo.VariableKStKStUmlages", t => t.VariableKStKStUmlage_Id, cascadeDelete: true)
				.ForeignKey("dbo.KostenartBases", t => t.Kostenart_Id, cascadeDelete: true)
				.Index(t => t.VariableKStKStUmlage_Id)
				.Index(t => t.Kostenart_Id);
			
			AddColumn("dbo.Kostenstellenwerts", "Bemerkung", c => c.String());
			AddColumn("dbo.Kostenträgerwert", "Bemerkung", c => c.String());
			AlterColumn("dbo.KStKStUmlages", "VerteilungsschlüsselId", c => c.Int(nullable: false));
			AlterColumn("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", c => c.Int(nullable: false));
			CreateIndex("dbo.KStKStUmlages", "VerteilungsschlüsselId");
			CreateIndex("dbo.KTrKTrUmlages", "VerteilungsschlüsselId");
			AddForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel", "Id", cascadeDelete: true);
			AddForeignKey("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel", "Id", cascadeDelete: true);
			DropColumn("dbo.KStKStUmlages", "Variabel");
		}
		
		public override void Down()
		{
			AddColumn("dbo.KStKStUmlages", "Variabel", c => c.Boolean(nullable: false));
			DropForeignKey("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel");
			DropForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel");
			DropForeignKey("dbo.VariableKStKStUmlages", "UmlagenkostenartId", "dbo.KostenartBases");
			DropForeignKey("dbo.VariableKStKStUmlages", "QuelleId", "dbo.KostenstelleBases");
			DropForeignKey("dbo.VariableKStKStUmlages", "ModifiedById", "dbo.People");
			DropForeignKey("dbo.VariableKStKStUmlageKostenarts", "Kostenart_Id", "dbo.KostenartBases");
			DropForeignKey("dbo.VariableKStKStUmlageKostenarts", "VariableKStKStUmlage_Id", "dbo.VariableKStKStUmlages");
			DropForeignKey("dbo.VariableKStKStUmlages", "DeletedById", "dbo.People");
			DropForeignKey("dbo.VariableKStKStUmlages", "CreatedById", "dbo.People");
			DropForeignKey("dbo.KStKTrUmlageKostenarts", "Kostenart_Id", "dbo.KostenartBases");
			DropForeignKey("dbo.KStKTrUmlageKostenarts", "KStKTrUmlage_Id", "dbo.KStKTrUmlages");
			DropIndex("dbo.VariableKStKStUmlageKostenarts", new[] { "Kostenart_Id" });
			DropIndex("dbo.VariableKStKStUmlageKostenarts", new[] { "VariableKStKStUmlage_Id" });
			DropIndex("dbo.KStKTrUmlageKostenarts", new[] { "Kostenart_Id" });
			DropIndex("dbo.KStKTrUmlageKostenarts", new[] { "KStKTrUmlage_Id" });
			DropIndex("dbo.KTrKTrUmlages", new[] { "VerteilungsschlüsselId" });
			DropIndex("dbo.KStKStUmlages", new[] { "VerteilungsschlüsselId" });
			DropIndex("dbo.VariableKStKStUmlages", new[] { "ModifiedById" });
			DropIndex("dbo.VariableKStKStUmlages", new[] { "CreatedById" });
			DropIndex("dbo.VariableKStKStUmlages", new[] { "QuelleId" });
			DropIndex("dbo.VariableKStKStUmlages", new[] { "DeletedById" });
			DropIndex("dbo.VariableKStKStUmlages", new[] { "UmlagenkostenartId" });
			AlterColumn("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", c => c.Int());
			AlterColumn("dbo.KStKStUmlages", "VerteilungsschlüsselId", c => c.Int());
			DropColumn("dbo.Kostenträgerwert", "Bemerkung");
			DropColumn("dbo.Kostenstellenwerts", "Bemerkung");
			DropTable("dbo.VariableKStKStUmlageKostenarts");
			DropTable("dbo.KStKTrUmlageKostenarts");
			DropTable("dbo.VariableKStKStUmlages");
			CreateIndex("dbo.KTrKTrUmlages", "VerteilungsschlüsselId");
			CreateIndex("dbo.KStKStUmlages", "VerteilungsschlüsselId");
			AddForeignKey("dbo.KTrKTrUmlages", "VerteilungsschlüsselId", "dbo.Kostenträgerschlüssel", "Id");
			AddForeignKey("dbo.KStKStUmlages", "VerteilungsschlüsselId", "dbo.Kostenstellenschlüssel", "Id");
		}
	}
}
