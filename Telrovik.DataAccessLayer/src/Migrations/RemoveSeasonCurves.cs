using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.SqlTypes;
using System.Resources;
 
namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed class RemoveSeasonCurves : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveSeasonCurves));
        
        string IMigrationMetadata.Id
        {
            get { return "202504141558200_4.7"; }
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
            DropForeignKey("dbo.Saisonkurves", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Saisonkurves", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.SaisonkurveVerteilungs", "ParentId", "dbo.Saisonkurves");
            DropForeignKey("dbo.KostenartBases", "SaisonkurveId", "dbo.Saisonkurves");
            DropIndex("dbo.KostenartBases", new[] { "SaisonkurveId" });
            DropIndex("dbo.Saisonkurves", new[] { "Name" });
            DropIndex("dbo.Saisonkurves", new[] { "CreatedById" });
            DropIndex("dbo.Saisonkurves", new[] { "ModifiedById" });
            DropIndex("dbo.SaisonkurveVerteilungs", new[] { "ParentId" });
            AddColumn("dbo.People", "Anonymised", c => c.Boolean(nullable: false));
            AddColumn("dbo.Forecastbuchungs", "IsEntireYear", c => c.Boolean(nullable: false));
            AddColumn("dbo.Planbuchungs", "IsEntireYear", c => c.Boolean(nullable: false));
            
            // Set IsEntireYear based on old Verteilung value
            Sql(@"UPDATE [Planbuchungs]
                  SET [IsEntireYear] = CASE WHEN [KostenartBases].[Verteilung] = 1 THEN 0 ELSE 1 END
                  FROM [dbo].[Planbuchungs]
                  JOIN [dbo].[KostenartBases] ON [Planbuchungs].[KostenartId] = [KostenartBases].[Id]
                  WHERE [KostenartBases].[Discriminator] = 'Kostenart'", false, new { AnnotationFlag = true });

            Sql(@"UPDATE [Forecastbuchungs]
                  SET [IsEntireYear] = CASE WHEN [KostenartBases].[Verteilung] = 1 THEN 0 ELSE 1 END
                  FROM [dbo].[Forecastbuchungs]
                  JOIN [dbo].[KostenartBases] ON [Forecastbuchungs].[KostenartId] = [KostenartBases].[Id]
                  WHERE [KostenartBases].[Discriminator] = 'Kostenart'", false, new { AnnotationFlag = true });
                  
            DropColumn("dbo.KostenartBases", "Verteilung");
            DropColumn("dbo.KostenartBases", "SaisonkurveId");
            DropTable("dbo.Saisonkurves");
            DropTable("dbo.SaisonkurveVerteilungs");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.SaisonkurveVerteilungs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ParentId = c.Int(nullable: false),
                        Monat = c.Int(nullable: false),
                        Prozent = c.Int(nullable: false),
                        Diff = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Id, t.ParentId });
            
            CreateTable(
                "dbo.Saisonkurves",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CreatedById = c.Int(),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedById = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            AddColumn("dbo.KostenartBases", "SaisonkurveId", c => c.Int());
            AddColumn("dbo.KostenartBases", "Verteilung", c => c.Int());
            DropColumn("dbo.Planbuchungs", "IsEntireYear");
            DropColumn("dbo.Forecastbuchungs", "IsEntireYear");
            DropColumn("dbo.People", "Anonymised");
            CreateIndex("dbo.SaisonkurveVerteilungs", "ParentId");
            CreateIndex("dbo.Saisonkurves", "ModifiedById");
            CreateIndex("dbo.Saisonkurves", "CreatedById");
            CreateIndex("dbo.Saisonkurves", "Name", unique: true);
            CreateIndex("dbo.KostenartBases", "SaisonkurveId");
            AddForeignKey("dbo.KostenartBases", "SaisonkurveId", "dbo.Saisonkurves", "Id");
            AddForeignKey("dbo.SaisonkurveVerteilungs", "ParentId", "dbo.Saisonkurves", "Id", cascadeDelete: true);
            AddForeignKey("dbo.Saisonkurves", "ModifiedById", "dbo.People", "Id");
            AddForeignKey("dbo.Saisonkurves", "CreatedById", "dbo.People", "Id");
        }
    }
}
