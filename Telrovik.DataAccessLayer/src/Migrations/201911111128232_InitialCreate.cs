namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.BankAccounts",
                c => new
                    {
                        BankAcctID = c.Int(nullable: false, identity: true),
                        BankName = c.String(unicode: false),
                        CardNo = c.String(maxLength: 19, storeType: "char"),
                        CardExp = c.DateTime(precision: 7, storeType: "datetime2"),
                        BankRouting = c.String(maxLength: 9, storeType: "char"),
                        BankAcct = c.String(maxLength: 20, storeType: "char"),
                        Active = c.Int(nullable: false),
                        AddUser = c.Int(nullable: false),
                        AddDt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ChgUser = c.Int(nullable: false),
                        ChgDt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.BankAcctID);
            
            CreateTable(
                "dbo.BankTransactions",
                c => new
                    {
                        BankTxnID = c.Int(nullable: false, identity: true),
                        Date = c.DateTime(precision: 7, storeType: "datetime2"),
                        BankAcctFrom = c.Int(nullable: false),
                        BankAcctTo = c.Int(nullable: false),
                        Notes = c.String(unicode: false),
                        Vendor = c.String(unicode: false),
                        PayMethod = c.String(unicode: false),
                        Check = c.String(unicode: false),
                        PO = c.String(unicode: false),
                        RecID = c.String(unicode: false),
                        TxnType = c.String(unicode: false),
                        ExpenseCategory = c.String(unicode: false),
                        MainAccount = c.String(unicode: false),
                        Amount = c.Decimal(precision: 18, scale: 2),
                        Fees = c.Decimal(precision: 18, scale: 2),
                        Active = c.Int(nullable: false),
                        AddUser = c.Int(nullable: false),
                        AddDt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ChgUser = c.Int(nullable: false),
                        ChgDt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        TxnHash = c.String(unicode: false),
                        RelatedTransactions = c.String(unicode: false),
                        BankStatementTransactionID = c.Int(),
                        Description = c.String(unicode: false),
                        RecurrenceId = c.Guid(nullable: false),
                        IsRecurring = c.Boolean(nullable: false),
                        RecurrenceSource = c.Guid(nullable: false),
                        InstallmentCount = c.Int(),
                        InstallmentInterval = c.String(maxLength: 20, fixedLength: true, unicode: false),
                        InstallmentDayOfWeek = c.String(maxLength: 20, fixedLength: true, unicode: false),
                        BankTxnDispute = c.DateTime(precision: 7, storeType: "datetime2"),
                        BankStmtDt = c.DateTime(precision: 0, storeType: "date"),
                        BankStmtEffDt = c.DateTime(precision: 0, storeType: "date"),
                        Payee = c.String(unicode: false),
                        CheckNum = c.String(unicode: false),
                        RefNum = c.String(unicode: false),
                        MemoPayee = c.String(unicode: false),
                        OriginalDescription = c.String(unicode: false),
                        Memo = c.String(unicode: false),
                        BankFITID = c.String(unicode: false),
                        ReceiptCheckNum = c.String(unicode: false),
                        BankTxnIDRef = c.Int(nullable: false),
                        Subscription = c.Boolean(),
                        Tax = c.Boolean(),
                        Fee = c.Boolean(),
                        Security = c.String(unicode: false),
                        SecurityType = c.String(unicode: false),
                        TransactionsToAddUponPayment = c.String(unicode: false),
                        MilesMonetaryUnit = c.String(unicode: false),
                        MilesValue = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AlternateCurrency = c.String(unicode: false),
                        AlternateCurrencyReceiptAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AlternateCurrencyAppliedByUserToWholeAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BankAcctTot = c.Int(nullable: false),
                        BankSeqNum = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.BankTxnID);
            
            CreateTable(
                "dbo.ExpenseCategories",
                c => new
                    {
                        ExpID = c.Int(nullable: false, identity: true),
                        ExpCategory = c.String(unicode: false),
                        Active = c.Int(nullable: false),
                        AddUser = c.Int(nullable: false),
                        AddDt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ChgUser = c.Int(nullable: false),
                        ChgDt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ExpID);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.ExpenseCategories");
            DropTable("dbo.BankTransactions");
            DropTable("dbo.BankAccounts");
        }
    }
}
