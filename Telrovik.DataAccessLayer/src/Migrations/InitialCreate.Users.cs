namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class InitialCreate : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ActiveUsers",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Хэрэглэгч_ID = c.Int(nullable: false),
                        ID_Утга = c.Int(nullable: false),
                        Хэрэглэгчийн_үүрэг = c.String(nullable: false),
                        Нэвтэрсон_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Хэл_ID = c.Int(),
                        WebSocket_ID = c.Int(nullable: false),
                        Компани_ID = c.Int(nullable: false),
                        Тохиргоо_ID = c.Int(),
                        Системээс_гарсан_эсэх = c.Boolean(nullable: false),
                        Гарсан_огноо = c.DateTime(precision: 7, storeType: "datetime2"),
                        Төхөөрөмж_ID = c.Int(nullable: false),
                        Идэвхтэй_байгаа_эсэх = c.Boolean(nullable: false),
                        Дараагийн_төсөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.Budgets", t => t.Дараагийн_төсөв_ID, cascadeDelete: true)
                .ForeignKey("dbo.Languages", t => t.Хэл_ID)
                .Index(t => t.Хэл_ID)
                .Index(t => t.Дараагийн_төсөв_ID);
            
            CreateTable(
                "dbo.Budgets",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Төсвийн_нэр = c.String(nullable: false),
                        Эхлэх_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Дуусах_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Боломжтой_оноо = c.Int(nullable: false),
                        Тасалсан_оноо = c.Int(nullable: false),
                        Суутгасан_оноо = c.Short(nullable: false),
                        Ашигласан_оноо = c.Int(nullable: false),
                        Үлдэгдэл_оноо = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Үндсэн_төсөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.CompanyTypes",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Нэр = c.String(nullable: false),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.Currencies",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Валютын_нэр = c.String(nullable: false),
                        Валютын_тэмдэгт = c.String(),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.CurrencyExchangeRates",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Валют_ID = c.Int(nullable: false),
                        Валютын_ханш = c.Decimal(nullable: false, precision: 18, scale: 4),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.FileContents",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Агуулга = c.String(),
                        Байршуулагдсан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.Languages",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Хэлний_нэр = c.String(),
                        Хэлний_дуудлага = c.String(),
                        Мэдээ = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.NotificationReceivers",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Мэдэгдлийн_сонгогдсон_төрөл = c.Short(nullable: false),
                        Id_төрөл = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.UserDevices",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Төхөөрөмжийн_нэр = c.String(),
                        Төхөөрөмжийн_төрөл_ID = c.Int(nullable: false),
                        Төхөөрөмжийн_үйлдлийн_систем_ID = c.Int(nullable: false),
                        Төхөөрөмжийн_веб_хөтчийн_төрөл_ID = c.Int(nullable: false),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.UserMessages",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Хэрэглэгч_ID = c.Int(nullable: false),
                        Илгээгч_ID = c.Int(nullable: false),
                        Файл_ID = c.Int(nullable: false),
                        Зурвас_төрөл_ID = c.Int(nullable: false),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.UserNotifications",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Хэрэглэгч_ID = c.Int(nullable: false),
                        Мэдэгдэл = c.String(),
                        Мэдэгдлийн_төрөл_ID = c.Int(nullable: false),
                        Тухайн_мэдэгдлийн_ID = c.Int(nullable: false),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.UserProfiles",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Хэрэглэгч_ID = c.Int(nullable: false),
                        Фэйсбүүк_хаяг = c.String(),
                        Твиттер_хаяг = c.String(),
                        Интаграм_хаяг = c.String(),
                        Хамгийн_их_төсөв = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Хамгийн_их_орлогын_гүйлгээ = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Үлдэгдэл_төсөв = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Нийт_бичилт = c.Int(nullable: false),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.Users",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Овог = c.String(nullable: false),
                        Нэр = c.String(nullable: false),
                        Утас = c.String(nullable: false),
                        Цахим_шуудан = c.String(nullable: false),
                        Нууц_үг = c.String(nullable: false),
                        Хэрэглэгчийн_үүрэг_ID = c.Int(nullable: false),
                        Захирлын_зөвшөөрлийн_статус_ID = c.Int(nullable: false),
                        Захирлын_зөвшөөрсөн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Захирлын_үгүйсгэсэн_шалтгаан = c.String(),
                        Үндсэн_төсөв_ID = c.Int(nullable: false),
                        Компани_ID = c.Int(nullable: false),
                        Үүсгэсэн_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Үүсгэсэн_хэрэглэгч_ID = c.Int(nullable: false),
                        Сүүлд_засварласан_огноо = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Сүүлд_засварласан_хэрэглэгч_ID = c.Int(nullable: false),
                        Төлөв_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ActiveUsers", "Хэл_ID", "dbo.Languages");
            DropForeignKey("dbo.ActiveUsers", "Дараагийн_төсөв_ID", "dbo.Budgets");
            DropIndex("dbo.ActiveUsers", new[] { "Дараагийн_төсөв_ID" });
            DropIndex("dbo.ActiveUsers", new[] { "Хэл_ID" });
            DropTable("dbo.Users");
            DropTable("dbo.UserProfiles");
            DropTable("dbo.UserNotifications");
            DropTable("dbo.UserMessages");
            DropTable("dbo.UserDevices");
            DropTable("dbo.NotificationReceivers");
            DropTable("dbo.Languages");
            DropTable("dbo.FileContents");
            DropTable("dbo.CurrencyExchangeRates");
            DropTable("dbo.Currencies");
            DropTable("dbo.CompanyTypes");
            DropTable("dbo.Budgets");
            DropTable("dbo.ActiveUsers");
        }
    }
}
