namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class TagTablesMigration : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(TagTablesMigration));

        string IMigrationMetadata.Id
        {
            get { return "202501271805540_4.6"; }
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
            DropForeignKey("dbo.Rechnungs", "KontoId", "dbo.KostenartBases");
            DropIndex("dbo.Rechnungs", new[] { "KontoId" });
            CreateTable(
                "dbo.IstbuchungTags",
                c => new
                    {
                        Istbuchung_Id = c.Int(nullable: false),
                        Tag_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Istbuchung_Id, t.Tag_Id })
                .ForeignKey("dbo.Istbuchungs", t => t.Istbuchung_Id, cascadeDelete: true)
                .ForeignKey("dbo.Tags", t => t.Tag_Id, cascadeDelete: true)
                .Index(t => t.Istbuchung_Id)
                .Index(t => t.Tag_Id);
            
            CreateTable(
                "dbo.ForecastbuchungTags",
                c => new
                    {
                        Forecastbuchung_Id = c.Int(nullable: false),
                        Tag_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Forecastbuchung_Id, t.Tag_Id })
                .ForeignKey("dbo.Forecastbuchungs", t => t.Forecastbuchung_Id, cascadeDelete: true)
                .ForeignKey("dbo.Tags", t => t.Tag_Id, cascadeDelete: true)
                .Index(t => t.Forecastbuchung_Id)
                .Index(t => t.Tag_Id);
            
            CreateTable(
                "dbo.PlanbuchungTags",
                c => new
                    {
                        Planbuchung_Id = c.Int(nullable: false),
                        Tag_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Planbuchung_Id, t.Tag_Id })
                .ForeignKey("dbo.Planbuchungs", t => t.Planbuchung_Id, cascadeDelete: true)
                .ForeignKey("dbo.Tags", t => t.Tag_Id, cascadeDelete: true)
                .Index(t => t.Planbuchung_Id)
                .Index(t => t.Tag_Id);
            
            Sql("UPDATE [dbo].[KostenartBases] SET [Rechnungseingang] = CASE WHEN [Rechnungseingang] = 0 THEN 1 ELSE 0 END WHERE [Discriminator] = 'Kostenart' AND [Rechnungseingang] IS NOT NULL", anonymousArguments: new { AnnotationFlag = true });
            AddColumn("dbo.People", "NotificationImmediateExcluded", c => c.Byte(nullable: false));
            AddColumn("dbo.People", "NotificationDailySummary", c => c.Byte(nullable: false));
            AddColumn("dbo.ProjektBases", "Kurzbezeichnung", c => c.String());
            AddColumn("dbo.KostenträgerBase", "Kurzbezeichnung", c => c.String());
            AddColumn("dbo.KostenartBases", "Kurzbezeichnung", c => c.String());
            AddColumn("dbo.BilanzpositionBases", "Kurzbezeichnung", c => c.String());
            AddColumn("dbo.FinanzpositionBases", "Kurzbezeichnung", c => c.String());
            AddColumn("dbo.Forecastbuchungs", "OriginalBuchungId", c => c.Int());
            AddColumn("dbo.Planbuchungs", "OriginalBuchungId", c => c.Int());
            AlterColumn("dbo.KostenartBases", "Rechnungseingang", c => c.Boolean());
            DropColumn("dbo.Rechnungs", "KontoId");

            Sql("UPDATE [dbo].[Aufteilungs] SET [SteuerschlüsselId] = NULL WHERE [SteuerschlüsselId] IN (SELECT [Id] FROM [dbo].[Steuerschlüssel] WHERE [Typ] = 0)", anonymousArguments: new { AnnotationFlag = true });
            Sql("UPDATE [dbo].[KostenartBases] SET [SteuerschlüsselId] = NULL WHERE [SteuerschlüsselId] IN (SELECT [Id] FROM [dbo].[Steuerschlüssel] WHERE [Typ] = 0)", anonymousArguments: new { AnnotationFlag = true });
            Sql("DELETE FROM [dbo].[Steuerschlüssel] WHERE [Typ] = 0", anonymousArguments: new { AnnotationFlag = true });
        }

        public override void Down()
        {
            AddColumn("dbo.Rechnungs", "KontoId", c => c.Int());
            DropForeignKey("dbo.PlanbuchungTags", "Tag_Id", "dbo.Tags");
            DropForeignKey("dbo.PlanbuchungTags", "Planbuchung_Id", "dbo.Planbuchungs");
            DropForeignKey("dbo.ForecastbuchungTags", "Tag_Id", "dbo.Tags");
            DropForeignKey("dbo.ForecastbuchungTags", "Forecastbuchung_Id", "dbo.Forecastbuchungs");
            DropForeignKey("dbo.IstbuchungTags", "Tag_Id", "dbo.Tags");
            DropForeignKey("dbo.IstbuchungTags", "Istbuchung_Id", "dbo.Istbuchungs");
            DropIndex("dbo.PlanbuchungTags", new[] { "Tag_Id" });
            DropIndex("dbo.PlanbuchungTags", new[] { "Planbuchung_Id" });
            DropIndex("dbo.ForecastbuchungTags", new[] { "Tag_Id" });
            DropIndex("dbo.ForecastbuchungTags", new[] { "Forecastbuchung_Id" });
            DropIndex("dbo.IstbuchungTags", new[] { "Tag_Id" });
            DropIndex("dbo.IstbuchungTags", new[] { "Istbuchung_Id" });
            AlterColumn("dbo.KostenartBases", "Rechnungseingang", c => c.Int());
            DropColumn("dbo.Planbuchungs", "OriginalBuchungId");
            DropColumn("dbo.Forecastbuchungs", "OriginalBuchungId");
            DropColumn("dbo.FinanzpositionBases", "Kurzbezeichnung");
            DropColumn("dbo.BilanzpositionBases", "Kurzbezeichnung");
            DropColumn("dbo.KostenartBases", "Kurzbezeichnung");
            DropColumn("dbo.KostenträgerBase", "Kurzbezeichnung");
            DropColumn("dbo.ProjektBases", "Kurzbezeichnung");
            DropColumn("dbo.People", "NotificationDailySummary");
            DropColumn("dbo.People", "NotificationImmediateExcluded");
            DropTable("dbo.PlanbuchungTags");
            DropTable("dbo.ForecastbuchungTags");
            DropTable("dbo.IstbuchungTags");
            CreateIndex("dbo.Rechnungs", "KontoId");
            AddForeignKey("dbo.Rechnungs", "KontoId", "dbo.KostenartBases", "Id");
            Sql("UPDATE [dbo].[KostenartBases] SET [Rechnungseingang] = CASE WHEN [Rechnungseingang] = 0 THEN 1 ELSE 0 END WHERE [Discriminator] = 'Kostenart' AND [Rechnungseingang] IS NOT NULL", anonymousArguments: new { AnnotationFlag = true });
        }
    }
}
