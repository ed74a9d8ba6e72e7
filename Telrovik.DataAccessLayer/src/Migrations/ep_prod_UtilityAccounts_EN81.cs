namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public partial class ep_prod_UtilityAccounts_EN81 : DbMigration
    {
        public override void Up()
        {
            RenameColumn(table: "dbo.ep_prod_UtilityAccounts", name: "CMAA_NM", newName: "COMPANY_NM");
            RenameColumn(table: "dbo.ep_prod_UtilityAccounts", name: "MCE_ELECTRIC", newName: "MCE_REF");
        }
        
        public override void Down()
        {
            RenameColumn(table: "dbo.ep_prod_UtilityAccounts", name: "MCE_REF", newName: "MCE_ELECTRIC");
            RenameColumn(table: "dbo.ep_prod_UtilityAccounts", name: "COMPANY_NM", newName: "CMAA_NM");
        }
    }
}
