namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public partial class ep_Usagehistory_SDBill_LocationID : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ep_Usagehistory", "LocationId", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ep_Usagehistory", "LocationId");
        }
    }
}
