/*
 * Defines the database schema for sales receipts as an Entity Framework 6 code-first migration. Up
 * creates four tables: an account header, its payment lines, its item lines and the modifiers on
 * those item lines. Down removes the same four tables. Each table's only key is an identity
 * integer Id. Links between rows, such as AccountID or MasterId, are plain integer columns with no
 * foreign-key constraint or index declared here, so the database does not check that they point at
 * an existing row. The migration framework calls Up when applying the migration and Down when
 * rolling it back.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// Every value-type column is declared nullable false. String columns may hold NULL unless
        /// they pass nullable false. A string with no maxLength becomes unbounded, which is
        /// nvarchar(max) on SQL Server, while maxLength 15 gives nvarchar(15).
        /// </summary>
        public override void Up()
        {
            // Money totals here are whole integers except TotalPaid, which is decimal(18,2). So
            // TotalPaid stores 1234.56 exactly, but TotalCash cannot hold a fraction. DocDate and
            // SaleDate use store type date and keep no time of day, whereas the two audit
            // timestamps use datetime2 with seven fractional digits.
            CreateTable(
                "dbo.Account",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DocNo = c.Int(nullable: false),
                        DocDate = c.DateTime(nullable: false, storeType: "date"),
                        TalbotNo = c.Int(nullable: false),
                        PosNo = c.Int(nullable: false),
                        SaleDate = c.DateTime(nullable: false, storeType: "date"),
                        TotalCash = c.Int(nullable: false),
                        TotalNoneCash = c.Int(nullable: false),
                        TotalPromotion = c.Int(nullable: false),
                        TotalCashFromCustomer = c.Int(nullable: false),
                        TotalPayToCustomer = c.Int(nullable: false),
                        TotalDiscount = c.Int(nullable: false),
                        TotalPaid = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PosTerminal = c.Int(nullable: false),
                        IsOfflineTerminal = c.Boolean(nullable: false),
                        PartnerTax = c.String(maxLength: 15),
                        HasPartnerTax = c.Boolean(nullable: false),
                        ThaiRDFlag = c.Boolean(nullable: false),
                        IsOfflineSale = c.Boolean(nullable: false),
                        IsCompletedReceipt = c.Boolean(nullable: false),
                        CreatedUid = c.Int(nullable: false),
                        CreatedDateTime = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        UpdatedUid = c.Int(nullable: false),
                        UpdatedDateTime = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        CalcValue = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // TimeCR is the only bigint column in the migration. ReceiptNo and MasterId connect a
            // payment to its receipt by value only, so nothing stops a payment row that matches no
            // Account.
            CreateTable(
                "dbo.AccountPayment",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ReceiptNo = c.Int(nullable: false),
                        MasterId = c.Int(nullable: false),
                        PaymentType = c.Int(nullable: false),
                        Amount = c.Int(nullable: false),
                        Ref = c.String(maxLength: 30),
                        Ref2 = c.String(maxLength: 30),
                        PosBank = c.Int(nullable: false),
                        TimeCR = c.Long(nullable: false),
                        RefDocDate = c.DateTime(nullable: false, storeType: "date"),
                        PromotionID = c.Int(nullable: false),
                        PromotionRec = c.Int(nullable: false),
                        MoneyCode = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // ItemNo, ItemName and ItemOption are required, while the Detail columns may be NULL.
            // Amount is a double, but Price and TotalAmount are integers. A quantity of 1.5
            // therefore fits, but a price of 12.50 does not.
            CreateTable(
                "dbo.AccountDetails",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ItemNo = c.String(nullable: false, maxLength: 15),
                        ItemName = c.String(nullable: false),
                        ItemOption = c.String(nullable: false),
                        DetailItemNo = c.String(maxLength: 15),
                        DetailItemName = c.String(),
                        DetailItemOption = c.String(),
                        Amount = c.Double(nullable: false),
                        Price = c.Int(nullable: false),
                        TotalAmount = c.Int(nullable: false),
                        Remark = c.String(maxLength: 50),
                        ItemType = c.Int(nullable: false),
                        Operator = c.Int(nullable: false),
                        MemberID = c.Int(nullable: false),
                        SetID = c.String(maxLength: 50),
                        SetList = c.Int(nullable: false),
                        SetRemark = c.String(maxLength: 50),
                        Status = c.Int(nullable: false),
                        ChangeRemark = c.String(maxLength: 500),
                        ChangeReasonCode = c.Int(nullable: false),
                        DeleteRemark = c.String(maxLength: 500),
                        DeleteReasonCode = c.Int(nullable: false),
                        PromotionID = c.Int(nullable: false),
                        PromotionRec = c.Int(nullable: false),
                        AccountID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each modifier row refers to a header through AccountID, to an item line through
            // AccountDetailsID, and also carries MasterDetailId. All three are unchecked integers.
            CreateTable(
                "dbo.AccountDetailsModifier",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ItemNo = c.String(maxLength: 15),
                        ItemOption = c.String(),
                        ModifierID = c.Int(nullable: false),
                        Action = c.Int(nullable: false),
                        GroupID = c.Int(nullable: false),
                        GroupList = c.Int(nullable: false),
                        MasterDetailId = c.Int(nullable: false),
                        AccountID = c.Int(nullable: false),
                        AccountDetailsID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        /// <summary>
        /// Tables are dropped in the reverse of their creation order. Dropping a table deletes
        /// every row in it, so rolling back this migration loses all stored receipts, payments,
        /// item lines and modifiers.
        /// </summary>
        public override void Down()
        {
            DropTable("dbo.AccountDetailsModifier");
            DropTable("dbo.AccountDetails");
            DropTable("dbo.AccountPayment");
            DropTable("dbo.Account");
        }
    }
}
