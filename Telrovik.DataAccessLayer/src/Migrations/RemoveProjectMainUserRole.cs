/*
 * Removes the nullable HauptanwenderId reference from ProjektBases to People, and Down restores
 * the column, its index and its constraint.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RemoveProjectMainUserRole : DbMigration
    {
        public override void Up()
        {
            // Order matters: SQL Server refuses to drop a column that an index or constraint still
            // uses.
            DropForeignKey("dbo.ProjektBases", "HauptanwenderId", "dbo.People");
            DropIndex("dbo.ProjektBases", new[] { "HauptanwenderId" });
            DropColumn("dbo.ProjektBases", "HauptanwenderId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ProjektBases", "HauptanwenderId", c => c.Int());
            CreateIndex("dbo.ProjektBases", "HauptanwenderId");
            AddForeignKey("dbo.ProjektBases", "HauptanwenderId", "dbo.People", "Id");
        }
    }
}
