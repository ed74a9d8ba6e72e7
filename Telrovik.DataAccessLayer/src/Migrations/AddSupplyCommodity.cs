namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public partial class AddSupplyCommodity : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ep_Meter", "SupplyCommodityId", c => c.Int());
            AddColumn("dbo.ep_Meter", "SupplyCommodityCode", c => c.String(maxLength: 255, fixedLength: true));
            AddColumn("dbo.ep_prod_UtilityAccounts", "SupplyCommodityId", c => c.Int());
            AddColumn("dbo.ep_prod_UtilityAccounts", "SupplyCommodityCode", c => c.String(maxLength: 255, fixedLength: true));
            Sql("CREATE UNIQUE NONCLUSTERED INDEX [idx_ep_prod_UtilityAccounts_SupplyCommodityClientID] ON [dbo].[ep_prod_UtilityAccounts]([SupplyCommodityId], [ClientAccountID]) WHERE [SupplyCommodityId] IS NOT NULL");
        }
        
        public override void Down()
        {
            DropIndex("dbo.ep_prod_UtilityAccounts", "idx_ep_prod_UtilityAccounts_SupplyCommodityClientID");
            DropColumn("dbo.ep_prod_UtilityAccounts", "SupplyCommodityCode");
            DropColumn("dbo.ep_prod_UtilityAccounts", "SupplyCommodityId");
            DropColumn("dbo.ep_Meter", "SupplyCommodityCode");
            DropColumn("dbo.ep_Meter", "SupplyCommodityId");
        }
    }
}
