namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public partial class APIRequestResponse1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ep_APIRequestResponse", "Source", c => c.String(maxLength: 10));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ep_APIRequestResponse", "Source");
        }
    }
}
