/*
 * Defines the first Entity Framework 6 schema migration, which creates four tables on upgrade and
 * drops them on downgrade. The migrations runner calls Up or Down and identifies this step by the
 * Id and resource-held Target model declared in the other partial half of the class. Up declares
 * each column with the fluent column builder, and Down removes the same tables in reverse order,
 * so running Down after Up restores the earlier schema but discards every row.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// No foreign keys are declared between the four tables, so each CreateTable is
        /// independent; columns built without nullable: false accept NULL, and strings or binaries
        /// without maxLength map to the max-length SQL Server types.
        /// </summary>
        public override void Up()
        {
            // DataKeys keeps Value as an unbounded binary column and uses a single identity key,
            // so two rows may share the same Name and Version.
            CreateTable(
                "dbo.DataKeys",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Version = c.Int(nullable: false),
                        Name = c.String(),
                        Value = c.Binary(),
                        Description = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Message is capped at 50 characters, so longer inserts fail at the database; Deleted
            // is nullable while Created and Modified are required datetime2(7) values.
            CreateTable(
                "dbo.ApplicationLogs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Message = c.String(nullable: false, maxLength: 50),
                        Data = c.String(nullable: false),
                        Source = c.String(),
                        Priority = c.Boolean(nullable: false),
                        Type = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Timestamp = c.String(),
                        Duration = c.Int(nullable: false),
                        UserId = c.Int(),
                        Level = c.Int(nullable: false),
                        ThreadId = c.Int(nullable: false),
                        Deleted = c.DateTime(storeType: "datetime2", precision: 7),
                        DeletedBy = c.Int(),
                        Created = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        CreatedBy = c.Int(),
                        Modified = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        ModifiedBy = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // The key pairs the identity Id with COMPANY_CODE; COMPANY_CODE needs its
            // 128-character limit because SQL Server cannot use an nvarchar(max) column in a
            // primary key.
            CreateTable(
                "dbo.File_Logs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        INT_FILE = c.String(),
                        ORIG_FILE_NAME = c.String(),
                        CND_URL = c.Int(),
                        DWH_STATUS = c.String(nullable: false),
                        DWH_TIMESTAMP = c.String(nullable: false, maxLength: 16),
                        DWH_PROCESSED = c.String(),
                        DWH_VALID_FORMAT = c.Int(),
                        DWH_HEADER = c.DateTime(storeType: "datetime2", precision: 7),
                        DWH_FOOTER = c.Int(),
                        DWH_RECORD_SAMPLE = c.Int(),
                        DWH_RECORD_RULES = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        DWH_DEDUPLICATION = c.Int(),
                        DWH_LOADED = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        DWH_ERROR_MESSAGE = c.Int(),
                        DWH_SEND_FOR_PROCESSING = c.Boolean(),
                        DWH_SEND_TO_JFC = c.Boolean(),
                        DWH_THRESHOLD_ERRORS_RULE = c.String(),
                        ORIG_FILE_NAME_PATTERN = c.String(),
                        RECORD_LENGTH = c.String(),
                        GROUP_CODE = c.Int(),
                        DICTIONARY_CODE = c.String(),
                        SYSTEM_CODE = c.Boolean(),
                        DOCUMENT_TYPE = c.String(),
                        PERIOD = c.Int(),
                        VERSION = c.Int(),
                        ORIG_FILE_FORMAT = c.Int(),
                        IS_INCLUDED_IN_FILE_LOGS = c.Int(),
                        WH_HEADER = c.Int(),
                        WH_FOOTER = c.Boolean(),
                        COMPANY_CODE = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => new { t.Id, t.COMPANY_CODE });
            
            // Uses the same composite key as File_Logs, and ParentId is a plain nullable int with
            // no declared relation, so the database does not check that it points at an existing
            // row.
            CreateTable(
                "dbo.Dictionaries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IsActive = c.Boolean(nullable: false),
                        Name = c.String(),
                        Description = c.String(),
                        SortOrder = c.Int(nullable: false),
                        Value = c.String(nullable: false),
                        Code = c.String(nullable: false, maxLength: 16),
                        Comment = c.String(),
                        ParentId = c.Int(),
                        Deleted = c.DateTime(storeType: "datetime2", precision: 7),
                        DeletedBy = c.Int(),
                        OwnerId = c.Int(),
                        Created = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        CreatedBy = c.Int(),
                        Modified = c.DateTime(nullable: false, storeType: "datetime2", precision: 7),
                        ModifiedBy = c.Int(),
                        IsSystem = c.Boolean(),
                        COMPANY_CODE = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => new { t.Id, t.COMPANY_CODE });
            
        }
        
        /// <summary>
        /// Drops the tables in the reverse of their creation order, which keeps the usual undo
        /// pattern even though no foreign keys tie these tables together.
        /// </summary>
        public override void Down()
        {
            DropTable("dbo.Dictionaries");
            DropTable("dbo.File_Logs");
            DropTable("dbo.ApplicationLogs");
            DropTable("dbo.DataKeys");
        }
    }
}
