namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public partial class APIRequestResponse : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ep_APIRequestResponse",
                c => new
                    {
                        RequestResponsePK = c.Int(nullable: false, identity: true),
                        UniqueId = c.String(maxLength: 128),
                        AccessToken = c.String(),
                        RefreshToken = c.String(),
                        APIUsername = c.String(maxLength: 128),
                        APIKey = c.String(maxLength: 128),
                        TokenGeneratedDate = c.DateTime(),
                        ExpiryDate = c.DateTime(),
                        LastRefreshedDate = c.DateTime(),
                        Response = c.String(),
                        Request = c.String(),
                        Notes = c.String(),
                        IsAPIVerified = c.Boolean(),
                        CreatedAt = c.DateTime(),
                        CreatedBy = c.String(maxLength: 128),
                        UpdatedAt = c.DateTime(),
                        UpdatedBy = c.String(maxLength: 128),
                        LastAccessedDate = c.DateTime(),
                        RequestBody = c.String(),
                        ResponseBody = c.String(),
                        functionName = c.String(),
                        Headers = c.String(),
                        ResponseID = c.String(maxLength: 128),
                        TokenType = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.RequestResponsePK);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.ep_APIRequestResponse");
        }
    }
}
