namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class TeilzeitblockMigration : DbMigration, IMigrationMetadata
    {
        private const string IsKStDummy = "[Kurzbezeichnung] = '[dummy]'";

        private readonly ResourceManager Resources = new ResourceManager(typeof(TeilzeitblockMigration));

        public override void Up()
        {
            this.DropForeignKey("dbo.Artikels", "SteuerschlüsselId", "dbo.Steuerschlüssel");
            this.DropForeignKey("dbo.People", "AbteilungId", "dbo.KostenstelleBases");
            this.DropForeignKey("dbo.Kostenstellenkapazität", "PersonId", "dbo.People");
            this.DropForeignKey("dbo.People", "KategorieId", "dbo.Personalkategories");
            this.DropIndex("dbo.People", new[] { "AbteilungId" });
            this.DropIndex("dbo.People", new[] { "KategorieId" });
            this.DropIndex("dbo.Artikels", new[] { "SteuerschlüsselId" });
            this.DropIndex("dbo.Kostenstellenkapazität", "Uniq_Person_KSt_Basis");
            this.CreateTable(
                "dbo.TeilzeitblockBases",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    PersonId = c.Int(nullable: false),
                    BasisType = c.Int(nullable: false),
                    Beginn = c.DateTime(nullable: false, storeType: "date"),
                    KategorieId = c.Int(),
                    AbteilungId = c.Int(),
                    Teilzeit = c.Decimal(precision: 5, scale: 4),
                    Bemerkung = c.String(),
                    Discriminator = c.String(nullable: false, maxLength: 128),
                })
                .PrimaryKey(t => new { t.Id, t.PersonId })
                .ForeignKey("dbo.People", t => t.PersonId)
                .ForeignKey("dbo.KostenstelleBases", t => t.AbteilungId)
                .ForeignKey("dbo.Personalkategories", t => t.KategorieId, cascadeDelete: true)
                .Index(t => new { t.PersonId, t.BasisType, t.Beginn }, unique: true, name: "Unique_Teilzeitblock")
                .Index(t => t.KategorieId)
                .Index(t => t.AbteilungId);
            
			this.Sql(
				$@"
                    INSERT INTO [dbo].[TeilzeitblockBases] ([PersonId], [BasisType], [Beginn], [KategorieId], [AbteilungId], [Teilzeit], [Discriminator])
                    SELECT [k1].[PersonId], [k1].[BasisType], [k1].[Beginn], [People].[KategorieId], [People].[AbteilungId], [People].[Teilzeit] * [k1].[Teilzeit], 'Teilzeitblock'
                    FROM (
                        SELECT
    	                    [PersonId], [BasisType], CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(((ISNULL([Quartal], 1) - 1) * 3) + 1 AS nvarchar) + '-01' AS date) [Beginn], 1 - (CAST([Anteil_Numerator] AS decimal) / [Anteil_Denominator]) [Teilzeit]
                        FROM [dbo].[Kostenstellenkapazität]
                        WHERE [KostenstelleId] = (SELECT [Id] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy})
                        UNION ALL
                        SELECT
    	                    [PersonId], [BasisType], CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(((ISNULL([Quartal], 1) - 1) * 3) + 1 AS nvarchar) + '-01' AS date), 1
                        FROM [dbo].[Kostenstellenkapazität] [ki1]
                        WHERE NOT EXISTS
    	                    (SELECT 1
    	                     FROM [dbo].[Kostenstellenkapazität] [ki2]
    	                     WHERE [ki2].[KostenstelleId] = (SELECT [Id] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy})
    	                       AND [ki2].[BasisType] = [ki1].[BasisType] AND [ki2].[PersonId] = [ki1].[PersonId] AND ISNULL([ki2].[Quartal], 0) = ISNULL([ki1].[Quartal], 0) AND [ki2].[BasisYear] = [ki1].[BasisYear])
                        GROUP BY [PersonId], [BasisType], [BasisYear], [Quartal]
                    ) [k1]
                    LEFT JOIN (
                        SELECT
    	                    [PersonId], [BasisType], CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(((ISNULL([Quartal], 1) - 1) * 3) + 1 AS nvarchar) + '-01' AS date) [Beginn], 1 - (CAST([Anteil_Numerator] AS decimal) / [Anteil_Denominator]) [Teilzeit]
                        FROM [dbo].[Kostenstellenkapazität]
                        WHERE [KostenstelleId] = (SELECT [Id] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy})
                        UNION ALL
                        SELECT
    	                    [PersonId], [BasisType], CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(((ISNULL([Quartal], 1) - 1) * 3) + 1 AS nvarchar) + '-01' AS date), 1
                        FROM [dbo].[Kostenstellenkapazität] [ki1]
                        WHERE NOT EXISTS
    	                    (SELECT 1
    	                     FROM [dbo].[Kostenstellenkapazität] [ki2]
    	                     WHERE [ki2].[KostenstelleId] = (SELECT [Id] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy})
    	                       AND [ki2].[BasisType] = [ki1].[BasisType] AND [ki2].[PersonId] = [ki1].[PersonId] AND ISNULL([ki2].[Quartal], 0) = ISNULL([ki1].[Quartal], 0) AND [ki2].[BasisYear] = [ki1].[BasisYear])
                        GROUP BY [PersonId], [BasisType], [BasisYear], [Quartal]
                    ) [k2] ON [k2].[PersonId] = [k1].[PersonId] AND [k2].[BasisType] = [k1].[BasisType] AND [k2].[Beginn] < [k1].[Beginn]
                    JOIN [dbo].[People] ON [People].[Id] = [k1].[PersonId]
                    WHERE [k2].[PersonId] IS NULL
                      OR (NOT EXISTS (SELECT 1
                                      FROM [dbo].[Kostenstellenkapazität] [k3]
                                      WHERE [k3].[PersonId] = [k1].[PersonId]
                                        AND [k3].[BasisType] = [k1].[BasisType]
                                        AND CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(((ISNULL([Quartal], 1) - 1) * 3) + 1 AS nvarchar) + '-01' AS date) > [k2].[Beginn]
                                        AND CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(((ISNULL([Quartal], 1) - 1) * 3) + 1 AS nvarchar) + '-01' AS date) < [k1].[Beginn])
                          AND [k2].[Teilzeit] != [k1].[Teilzeit])
                    UNION ALL
                    SELECT
                        [People].[Id],
                        2,
                        CAST(CAST([k1].[BasisYear] AS nvarchar) + '-01-01' AS date),
                        [People].[KategorieId],
                        [People].[AbteilungId],
                        [People].[Teilzeit],
                        'Teilzeitblock'
                    FROM [dbo].[People]
                    JOIN [dbo].[Kostenstellenkapazität] [k1] ON [k1].[PersonId] = [People].[Id]
                    WHERE [People].[AbteilungId] IS NOT NULL
                      AND NOT EXISTS (
                        SELECT 1
                        FROM [dbo].[Kostenstellenkapazität] [k2]
                        WHERE [k2].[PersonId] = [People].[Id]
                          AND [k2].[BasisType] = 2
                      )
                      AND NOT EXISTS (
                        SELECT 1
                        FROM [dbo].[Kostenstellenkapazität] [k3]
                        WHERE [k3].[PersonId] = [k1].[PersonId]
                          AND [k3].[BasisYear] < [k1].[BasisYear]
                      )
                    GROUP BY [People].[Id], [k1].[BasisYear], [People].[KategorieId], [People].[AbteilungId], [People].[Teilzeit]
                    UNION ALL
                    SELECT
                        [Id],
                        2,
                        CAST([CreatedAt] AS date),
                        [KategorieId],
                        [AbteilungId],
                        [Teilzeit],
                        'Teilzeitblock'
                    FROM [dbo].[People]
                    WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Kostenstellenkapazität] WHERE [Kostenstellenkapazität].[PersonId] = [People].[Id])
                      AND [AbteilungId] IS NOT NULL AND (([BefristetBis] IS NULL AND [DeletedAt] IS NULL) OR ISNULL([BefristetBis], [DeletedAt]) > [CreatedAt])
                    UNION ALL
                    SELECT
                        [People].[Id],
                        [k1].[BasisType],
                        CASE WHEN CAST(DATEADD(DAY, 1, ISNULL([People].[BefristetBis], [People].[DeletedAt])) AS date) > [kx].[MinDate] THEN CAST(DATEADD(DAY, 1, ISNULL([People].[BefristetBis], [People].[DeletedAt])) AS date) ELSE [kx].[MaxDate] END,
                        NULL,
                        NULL,
                        NULL,
                        'Austritt'
                    FROM [dbo].[People]
                    JOIN [dbo].[Kostenstellenkapazität] [k1] ON [k1].[PersonId] = [People].[Id]
                    JOIN (
                        SELECT
                            [PersonId],
                            CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(((ISNULL([Quartal], 1) - 1) * 3) + 1 AS nvarchar) + '-01' AS date) [MinDate],
                            DATEADD(MONTH, 1, CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(ISNULL([Quartal], 4) * 3 AS nvarchar) + '-01' AS date)) [MaxDate]
                        FROM [dbo].[Kostenstellenkapazität] [k2]
                        WHERE NOT EXISTS (
                            SELECT 1
                            FROM [dbo].[Kostenstellenkapazität] [k3]
                            WHERE [k3].[PersonId] = [k2].[PersonId]
                              AND ([k3].[BasisYear] > [k2].[BasisYear]
                                OR ([k3].[BasisYear] = [k2].[BasisYear] AND (([k2].[Quartal] IS NULL AND [k3].[Quartal] IS NOT NULL) OR ([k3].[Quartal] > [k2].[Quartal]))))
                        )
                        GROUP BY [PersonId], [BasisYear], [Quartal]
                    ) [kx] ON [kx].[PersonId] = [People].[Id]
                    WHERE [People].[BefristetBis] IS NOT NULL OR [People].[DeletedAt] IS NOT NULL
                    GROUP BY [People].[Id], [k1].[BasisType], ISNULL([People].[BefristetBis], [People].[DeletedAt]), [kx].[MinDate], [kx].[MaxDate]
                    UNION ALL
                    SELECT
                        [People].[Id],
                        2,
                        CASE WHEN CAST(DATEADD(DAY, 1, ISNULL([People].[BefristetBis], [People].[DeletedAt])) AS date) > [kx].[MinDate] THEN CAST(DATEADD(DAY, 1, ISNULL([People].[BefristetBis], [People].[DeletedAt])) AS date) ELSE [kx].[MaxDate] END,
                        NULL,
                        NULL,
                        NULL,
                        'Austritt'
                    FROM [dbo].[People]
                    JOIN (
                        SELECT
                            [PersonId],
                            CAST(CAST([BasisYear] AS nvarchar) + '-01-01' AS date) [MinDate],
                            DATEADD(MONTH, 1, CAST(CAST([BasisYear] AS nvarchar) + '-12-01' AS date)) [MaxDate]
                        FROM [dbo].[Kostenstellenkapazität] [k2]
                        WHERE NOT EXISTS (
                            SELECT 1
                            FROM [dbo].[Kostenstellenkapazität] [k3]
                            WHERE [k3].[PersonId] = [k2].[PersonId]
                              AND ([k3].[BasisYear] > [k2].[BasisYear]
                                OR ([k2].[Quartal] IS NOT NULL AND [k3].[Quartal] IS NOT NULL AND [k3].[BasisYear] = [k2].[BasisYear] AND [k3].[Quartal] > [k2].[Quartal]))
                        )
                        GROUP BY [PersonId], [BasisYear], [Quartal]
                    ) [kx] ON [kx].[PersonId] = [People].[Id]
                    WHERE [People].[AbteilungId] IS NOT NULL
                      AND ([People].[BefristetBis] IS NOT NULL OR [People].[DeletedAt] IS NOT NULL)
                      AND NOT EXISTS (
                        SELECT 1
                        FROM [dbo].[Kostenstellenkapazität] [k2]
                        WHERE [k2].[PersonId] = [People].[Id]
                          AND [k2].[BasisType] = 2
                      )
                    GROUP BY [People].[Id], ISNULL([People].[BefristetBis], [People].[DeletedAt]), [kx].[MinDate], [kx].[MaxDate]
                    UNION ALL
                    SELECT
                        [Id],
                        2,
                        CAST(DATEADD(DAY, 1, ISNULL([BefristetBis], [DeletedAt])) AS date),
                        NULL,
                        NULL,
                        NULL,
                        'Austritt'
                    FROM [dbo].[People]
                    WHERE ([BefristetBis] IS NOT NULL OR [DeletedAt] IS NOT NULL) AND NOT EXISTS (SELECT 1 FROM [dbo].[Kostenstellenkapazität] WHERE [Kostenstellenkapazität].[PersonId] = [People].[Id])
                      AND [AbteilungId] IS NOT NULL AND ISNULL([BefristetBis], [DeletedAt]) > [CreatedAt]
                    UNION ALL
                    SELECT
                        [People].[Id],
                        [k1].[BasisType],
                        [kx].[MaxDate],
                        [KategorieId],
                        [AbteilungId],
                        0,
                        'Teilzeitblock'
                    FROM [dbo].[People]
                    JOIN [dbo].[Kostenstellenkapazität] [k1] ON [k1].[PersonId] = [People].[Id]
                    JOIN (
                        SELECT
                            [PersonId],
                            DATEADD(MONTH, 1, CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(ISNULL([Quartal], 4) * 3 AS nvarchar) + '-01' AS date)) [MaxDate]
                        FROM [dbo].[Kostenstellenkapazität] [k2]
                        WHERE NOT EXISTS (
                            SELECT 1
                            FROM [dbo].[Kostenstellenkapazität] [k3]
                            WHERE [k3].[PersonId] = [k2].[PersonId]
                                AND ([k3].[BasisYear] > [k2].[BasisYear]
                                OR ([k3].[BasisYear] = [k2].[BasisYear] AND (([k2].[Quartal] IS NULL AND [k3].[Quartal] IS NOT NULL) OR ([k3].[Quartal] > [k2].[Quartal]))))
                        )
                        GROUP BY [PersonId], [BasisYear], [Quartal]
                    ) [kx] ON [kx].[PersonId] = [People].[Id]
                    WHERE [People].[BefristetBis] IS NULL AND [People].[DeletedAt] IS NULL AND [People].[Elternzeit] = 1
                    GROUP BY [People].[Id], [People].[AbteilungId], [People].[KategorieId], [k1].[BasisType], [kx].[MaxDate]
                    UNION ALL
                    SELECT
                        [People].[Id],
                        2,
                        [kx].[MaxDate],
                        [KategorieId],
                        [AbteilungId],
                        0,
                        'Teilzeitblock'
                    FROM [dbo].[People]
                    JOIN (
                        SELECT
                            [PersonId],
                            DATEADD(MONTH, 1, CAST(CAST([BasisYear] AS nvarchar) + '-' + CAST(ISNULL([Quartal], 4) * 3 AS nvarchar) + '-01' AS date)) [MaxDate]
                        FROM [dbo].[Kostenstellenkapazität] [k2]
                        WHERE NOT EXISTS (
                            SELECT 1
                            FROM [dbo].[Kostenstellenkapazität] [k3]
                            WHERE [k3].[PersonId] = [k2].[PersonId]
                                AND ([k3].[BasisYear] > [k2].[BasisYear]
                                OR ([k3].[BasisYear] = [k2].[BasisYear] AND (([k2].[Quartal] IS NULL AND [k3].[Quartal] IS NOT NULL) OR ([k3].[Quartal] > [k2].[Quartal]))))
                        )
                        GROUP BY [PersonId], [BasisYear], [Quartal]
                    ) [kx] ON [kx].[PersonId] = [People].[Id]
                    WHERE [People].[BefristetBis] IS NULL AND [People].[DeletedAt] IS NULL
                    AND [People].[Elternzeit] = 1
                      AND NOT EXISTS (
                        SELECT 1
                        FROM [dbo].[Kostenstellenkapazität] [k2]
                        WHERE [k2].[PersonId] = [People].[Id]
                          AND [k2].[BasisType] = 2
                      )
                    GROUP BY [People].[Id], [People].[AbteilungId], [People].[KategorieId], [kx].[MaxDate]",
                anonymousArguments: new { SuppressTransaction = true });
			
			this.Sql(
				$@"UPDATE [k1]
                   SET [k1].[Anteil_Numerator] = [k1].[Anteil_Numerator] * [k2].[Anteil_Denominator], [k1].[Anteil_Denominator] = [k1].[Anteil_Denominator] * ([k2].[Anteil_Denominator] - [k2].[Anteil_Numerator])
                   FROM [dbo].[Kostenstellenkapazität] [k1]
                   JOIN [dbo].[Kostenstellenkapazität] [k2] ON [k1].[PersonId] = [k2].[PersonId] AND [k1].[BasisType] = [k2].[BasisType] AND [k1].[BasisYear] = [k2].[BasisYear] AND ISNULL([k1].[Quartal], 0) = ISNULL([k2].[Quartal], 0)
                   WHERE [k2].[KostenstelleId] = (SELECT [Id] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy}) AND [k1].[Id] != [k2].[Id]",
                anonymousArguments: new { SuppressTransaction = true });
			
			this.Sql(
				$@"DELETE FROM [dbo].[Kostenstellenkapazität] WHERE [KostenstelleId] = (SELECT [Id] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy})",
                anonymousArguments: new { SuppressTransaction = true });
			
			this.Sql(
				$@"DELETE FROM [dbo].[GehaltsumlageKostenstelles] WHERE [Kostenstelle_Id] = (SELECT [Id] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy})",
                anonymousArguments: new { SuppressTransaction = true });

            this.RenameColumn("dbo.Kostenstellenkapazität", "BasisYear", "Year");
            this.RenameColumn("dbo.Kostenstellenkapazität", "PersonId", "TeilzeitblockPersonId");
            this.AddColumn("dbo.Kostenstellenkapazität", "TeilzeitblockId", c => c.Int(nullable: true));

            this.Sql(
                $@"UPDATE [Kostenstellenkapazität]
                    SET
                        [Kostenstellenkapazität].[TeilzeitblockId] = [tb].[Id],
                        [Kostenstellenkapazität].[TeilzeitblockPersonId] = [tb].[PersonId]
                        FROM [dbo].[Kostenstellenkapazität]
                        JOIN [dbo].[TeilzeitblockBases] [tb] ON [tb].[PersonId] = [Kostenstellenkapazität].[TeilzeitblockPersonId] AND [tb].[BasisType] = [Kostenstellenkapazität].[BasisType]
                        WHERE [tb].[Discriminator] = 'Teilzeitblock'
                            AND [tb].[Beginn] <= CAST(CAST([Kostenstellenkapazität].[Year] AS nvarchar) + '-' + CAST(((ISNULL([Kostenstellenkapazität].[Quartal], 1) - 1) * 3) + 1 AS nvarchar) +  '-01' AS date)
                            AND NOT EXISTS (SELECT 1 FROM [dbo].[TeilzeitblockBases] [zt] WHERE [zt].[PersonId] = [tb].[PersonId] AND [zt].[BasisType] = [tb].[BasisType] AND [zt].[Beginn] <= CAST(CAST([Kostenstellenkapazität].[Year] AS nvarchar) + '-' + CAST(((ISNULL([Kostenstellenkapazität].[Quartal], 1) - 1) * 3) + 1 AS nvarchar) +  '-01' AS date) AND [zt].[Beginn] > [tb].[Beginn])",
                anonymousArguments: new { SuppressTransaction = true });
            
            this.Sql(
                $@"DECLARE @Mig45DummyKStId INT, @Mig45DummyKStACL INT, @Mig45DummyKStHistory INT
                   SELECT @Mig45DummyKStId = [Id], @Mig45DummyKStACL = [AccessControlListId], @Mig45DummyKStHistory = [EntityHistoryId] FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy}
                   
                   UPDATE [dbo].[KostenstelleBases] SET [AccessControlListId] = NULL, [EntityHistoryId] = NULL WHERE [AccessControlListId] = @Mig45DummyKStACL AND [EntityHistoryId] = @Mig45DummyKStHistory
                   DELETE FROM [dbo].[AccessControlLists] WHERE [Id] = @Mig45DummyKStACL
                   DELETE FROM [dbo].[EntityHistories] WHERE [Id] = @Mig45DummyKStHistory
                   DELETE FROM [dbo].[KostenstelleBaseKostenstelleBases] WHERE [KostenstelleBase_Id] = @Mig45DummyKStId OR [KostenstelleBase_Id1] = @Mig45DummyKStId
                   DELETE FROM [dbo].[KostenstelleBases] WHERE {IsKStDummy}",
                anonymousArguments: new { SuppressTransaction = true });
            
            this.Sql(@"UPDATE [dbo].[KostenstelleBases] SET [Bemerkung] = [Kommentar] WHERE [Bemerkung] IS NULL OR LTRIM([Bemerkung]) = ''", 
                anonymousArguments: new { SuppressTransaction = true });

            this.AlterColumn("dbo.Kostenstellenkapazität", "TeilzeitblockId", c => c.Int(nullable: false));

            this.AlterColumn("dbo.Aufteilungs", "Buchungstext", c => c.String());
            this.AlterColumn("dbo.Rechnungs", "Buchungstext", c => c.String());
            this.CreateIndex("dbo.Kostenstellenkapazität", new[] { "KostenstelleId", "Year", "Quartal", "TeilzeitblockId" }, unique: true, name: "Uniq_Teilzeitblock_KSt_Basis");
            this.CreateIndex("dbo.Kostenstellenkapazität", new[] { "TeilzeitblockId", "TeilzeitblockPersonId" });
            this.AddForeignKey("dbo.Kostenstellenkapazität", new[] { "TeilzeitblockId", "TeilzeitblockPersonId" }, "dbo.TeilzeitblockBases", new[] { "Id", "PersonId" }, cascadeDelete: true);
            this.DropColumn("dbo.People", "AbteilungId");
            this.DropColumn("dbo.People", "BefristetBis");
            this.DropColumn("dbo.People", "KategorieId");
            this.DropColumn("dbo.People", "Elternzeit");
            this.DropColumn("dbo.People", "Teilzeit");
			this.DropColumn("dbo.KostenstelleBases", "Kommentar");
            this.DropColumn("dbo.Artikels", "Gebührenpflichtig");
            this.DropColumn("dbo.Artikels", "SteuerschlüsselId");
            this.DropColumn("dbo.Kostenstellenkapazität", "BasisType");
        }
        
        public override void Down()
        {
            this.AddColumn("dbo.Kostenstellenkapazität", "BasisType", c => c.Int(nullable: false));
			this.AddColumn("dbo.Artikels", "SteuerschlüsselId", c => c.Int(nullable: false));
            this.AddColumn("dbo.Artikels", "Gebührenpflichtig", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.KostenstelleBases", "Kommentar", c => c.String());
            this.AddColumn("dbo.People", "Teilzeit", c => c.Decimal(nullable: false, precision: 18, scale: 4));
            this.AddColumn("dbo.People", "Elternzeit", c => c.Boolean(nullable: false));
            this.AddColumn("dbo.People", "KategorieId", c => c.Int(nullable: false));
            this.AddColumn("dbo.People", "BefristetBis", c => c.DateTime(storeType: "date"));
            this.AddColumn("dbo.People", "AbteilungId", c => c.Int());
            this.DropForeignKey("dbo.TeilzeitblockBases", "KategorieId", "dbo.Personalkategories");
            this.DropForeignKey("dbo.Kostenstellenkapazität", new[] { "TeilzeitblockId", "TeilzeitblockPersonId" }, "dbo.TeilzeitblockBases");
            this.DropForeignKey("dbo.TeilzeitblockBases", "AbteilungId", "dbo.KostenstelleBases");
            this.DropForeignKey("dbo.TeilzeitblockBases", "PersonId", "dbo.People");
            this.DropIndex("dbo.Kostenstellenkapazität", new[] { "TeilzeitblockId", "TeilzeitblockPersonId" });
            this.DropIndex("dbo.Kostenstellenkapazität", "Uniq_Teilzeitblock_KSt_Basis");
            this.DropIndex("dbo.TeilzeitblockBases", new[] { "AbteilungId" });
            this.DropIndex("dbo.TeilzeitblockBases", new[] { "KategorieId" });
            this.DropIndex("dbo.TeilzeitblockBases", "Unique_Teilzeitblock");
            this.AlterColumn("dbo.Rechnungs", "Buchungstext", c => c.String(maxLength: 80));
            this.AlterColumn("dbo.Aufteilungs", "Buchungstext", c => c.String(maxLength: 80));
            this.DropColumn("dbo.Kostenstellenkapazität", "TeilzeitblockId");
            this.RenameColumn("dbo.Kostenstellenkapazität", "Year", "BasisYear");
            this.RenameColumn("dbo.Kostenstellenkapazität", "TeilzeitblockPersonId", "PersonId");
            this.DropTable("dbo.TeilzeitblockBases");
            this.CreateIndex("dbo.Kostenstellenkapazität", new[] { "PersonId", "KostenstelleId", "BasisType", "BasisYear", "Quartal" }, unique: true, name: "Uniq_Person_KSt_Basis");
            this.CreateIndex("dbo.Artikels", "SteuerschlüsselId");
            this.CreateIndex("dbo.People", "KategorieId");
            this.CreateIndex("dbo.People", "AbteilungId");
            this.AddForeignKey("dbo.People", "KategorieId", "dbo.Personalkategories", "Id", cascadeDelete: true);
            this.AddForeignKey("dbo.Kostenstellenkapazität", "PersonId", "dbo.People", "Id", cascadeDelete: true);
            this.AddForeignKey("dbo.People", "AbteilungId", "dbo.KostenstelleBases", "Id");
            this.AddForeignKey("dbo.Artikels", "SteuerschlüsselId", "dbo.Steuerschlüssel", "Id", cascadeDelete: true);
        }

        string IMigrationMetadata.Id
        {
            get { return "202306021235304_4.5"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
