/*
 * Adds a set of order-related tables to the database and links the existing Istbuchungs table to
 * one of them. Up creates nine tables in sequence, declaring each table's primary key, foreign
 * keys and indexes together, then adds a nullable VerteilungsartId column to Istbuchungs. Down
 * undoes all of this in phases: every foreign key added here is dropped first, then every index,
 * then the new column, and finally the tables. Many of the new tables point at existing tables
 * such as People, KostenstelleBases and KostenartBases. Neither method creates or drops those
 * tables, so they must already exist before Up runs.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CreateAuftragSchemaMigration : DbMigration
    {
        /// <summary>
        /// Applies the migration. Columns declared with nullable: false become NOT NULL, and every
        /// other column accepts null, including the CreatedById, ModifiedById and DeletedById
        /// references to People. Each foreign key below that lacks cascadeDelete uses the database
        /// default, so deleting a referenced row fails while any row here still points at it.
        /// </summary>
        public override void Up()
        {
            // Leistungsgruppes carries the audit columns that most tables here share. CreatedDate
            // and ModifiedDate are required datetime2 values with seven fractional digits, which
            // is 100-nanosecond resolution. DeletedDate, DeletedById and the creator and modifier
            // ids stay null until set. Each audit id gets its own index and its own foreign key to
            // People.
            CreateTable(
                "dbo.Leistungsgruppes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                        Beschreibung = c.String(nullable: false),
                        Laufzeit = c.Int(nullable: false),
                        Kommentar = c.String(),
                        DeletedDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        DeletedById = c.Int(),
                        CreatedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CreatedById = c.Int(),
                        ModifiedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedById = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.CreatedById)
                .ForeignKey("dbo.People", t => t.DeletedById)
                .ForeignKey("dbo.People", t => t.ModifiedById)
                .Index(t => t.DeletedById)
                .Index(t => t.CreatedById)
                .Index(t => t.ModifiedById);
            
            // Auftrags requires an Auftragsart, an Auftraggeber in People and a Kostenstelle,
            // while Kostenträger and Projekt are optional. Ziel is decimal(18,2), which holds up
            // to 16 digits before the point and two after, so 1234.5 is stored as 1234.50. Unlike
            // the other audited tables, it has a DeletedDate column but no DeletedById.
            CreateTable(
                "dbo.Auftrags",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AuftragsartId = c.Int(nullable: false),
                        Bezeichnung = c.String(nullable: false),
                        AuftraggeberId = c.Int(nullable: false),
                        Beginn = c.DateTime(precision: 7, storeType: "datetime2"),
                        KostenstelleId = c.Int(nullable: false),
                        KostenträgerId = c.Int(),
                        ProjektId = c.Int(),
                        DeletedDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        Ziel = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Beschreibung = c.String(),
                        CreatedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CreatedById = c.Int(),
                        ModifiedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedById = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.AuftraggeberId)
                .ForeignKey("dbo.Auftragsarts", t => t.AuftragsartId)
                .ForeignKey("dbo.People", t => t.CreatedById)
                .ForeignKey("dbo.KostenstelleBases", t => t.KostenstelleId)
                .ForeignKey("dbo.KostenträgerBase", t => t.KostenträgerId)
                .ForeignKey("dbo.People", t => t.ModifiedById)
                .ForeignKey("dbo.ProjektBases", t => t.ProjektId)
                .Index(t => t.AuftragsartId)
                .Index(t => t.AuftraggeberId)
                .Index(t => t.KostenstelleId)
                .Index(t => t.KostenträgerId)
                .Index(t => t.ProjektId)
                .Index(t => t.CreatedById)
                .Index(t => t.ModifiedById);
            
            // Auftragsarts is referenced without cascade by Auftrags, Anweisungsarts and
            // Leistungsarts. Removing one of its rows is therefore refused while any row in those
            // tables still refers to it. Planung uses the same decimal(18,2) type as Ziel.
            CreateTable(
                "dbo.Auftragsarts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        KostenartId = c.Int(nullable: false),
                        KostenstelleId = c.Int(nullable: false),
                        Planung = c.Decimal(nullable: false, precision: 18, scale: 2),
                        DeletedDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        DeletedById = c.Int(),
                        CreatedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CreatedById = c.Int(),
                        ModifiedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedById = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.CreatedById)
                .ForeignKey("dbo.People", t => t.DeletedById)
                .ForeignKey("dbo.KostenartBases", t => t.KostenartId)
                .ForeignKey("dbo.KostenstelleBases", t => t.KostenstelleId)
                .ForeignKey("dbo.People", t => t.ModifiedById)
                .Index(t => t.KostenartId)
                .Index(t => t.KostenstelleId)
                .Index(t => t.DeletedById)
                .Index(t => t.CreatedById)
                .Index(t => t.ModifiedById);
            
            // Each Anweisungsart belongs to exactly one Auftragsart through the required
            // Auftragsart_Id. Its Index column is a nullable int with no unique constraint, so the
            // schema allows duplicates, gaps and nulls in it.
            CreateTable(
                "dbo.Anweisungsarts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Auftragsart_Id = c.Int(nullable: false),
                        Name = c.String(nullable: false),
                        Index = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Auftragsarts", t => t.Auftragsart_Id)
                .Index(t => t.Auftragsart_Id);
            
            // Like Anweisungsarts, each row needs an existing Auftragsart and has an unconstrained
            // nullable Index. Zeitansatz adds a required decimal(18,2) value.
            CreateTable(
                "dbo.Leistungsarts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Auftragsart_Id = c.Int(nullable: false),
                        Name = c.String(nullable: false),
                        Zeitansatz = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Index = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Auftragsarts", t => t.Auftragsart_Id)
                .Index(t => t.Auftragsart_Id);
            
            // Links an Auftrag to an Anweisungsart through the column named AusführungsartId. Both
            // foreign keys cascade, so deleting either the Auftrag or that Anweisungsart also
            // deletes the matching rows here.
            CreateTable(
                "dbo.Auftragsausführung",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AusführungsartId = c.Int(nullable: false),
                        Bemerkung = c.String(),
                        Auftrag_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Anweisungsarts", t => t.AusführungsartId, cascadeDelete: true)
                .ForeignKey("dbo.Auftrags", t => t.Auftrag_Id, cascadeDelete: true)
                .Index(t => t.AusführungsartId)
                .Index(t => t.Auftrag_Id);
            
            // Every integer and decimal column here is required, so an insert must supply all of
            // them. Both foreign keys cascade: deleting the owning Auftrag or the referenced
            // Leistungsart removes these rows as well.
            CreateTable(
                "dbo.Auftragsleistungs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AnzahlAnsatzprozessor = c.Int(nullable: false),
                        LeistungsartId = c.Int(nullable: false),
                        Mitarbeiter = c.Int(nullable: false),
                        Ansatzsatz = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Auftrag_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Leistungsarts", t => t.LeistungsartId, cascadeDelete: true)
                .ForeignKey("dbo.Auftrags", t => t.Auftrag_Id, cascadeDelete: true)
                .Index(t => t.LeistungsartId)
                .Index(t => t.Auftrag_Id);
            
            // Has the same shape as Auftragsarts without Planung: a required name, Kostenart and
            // Kostenstelle, plus the audit columns and their People foreign keys. It is referenced
            // later by the new Istbuchungs column.
            CreateTable(
                "dbo.Verteilungsarts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        KostenartId = c.Int(nullable: false),
                        KostenstelleId = c.Int(nullable: false),
                        DeletedDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        DeletedById = c.Int(),
                        CreatedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CreatedById = c.Int(),
                        ModifiedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedById = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.People", t => t.CreatedById)
                .ForeignKey("dbo.People", t => t.DeletedById)
                .ForeignKey("dbo.KostenartBases", t => t.KostenartId)
                .ForeignKey("dbo.KostenstelleBases", t => t.KostenstelleId)
                .ForeignKey("dbo.People", t => t.ModifiedById)
                .Index(t => t.KostenartId)
                .Index(t => t.KostenstelleId)
                .Index(t => t.DeletedById)
                .Index(t => t.CreatedById)
                .Index(t => t.ModifiedById);
            
            // Join table for a many-to-many link between Leistungsgruppes and KostenträgerBase.
            // The composite primary key allows each pair only once, so inserting an existing pair
            // fails. Both foreign keys cascade, so deleting either side also removes its links.
            CreateTable(
                "dbo.LeistungsgruppeKostenträger",
                c => new
                    {
                        Leistungsgruppe_Id = c.Int(nullable: false),
                        Kostenträger_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Leistungsgruppe_Id, t.Kostenträger_Id })
                .ForeignKey("dbo.Leistungsgruppes", t => t.Leistungsgruppe_Id, cascadeDelete: true)
                .ForeignKey("dbo.KostenträgerBase", t => t.Kostenträger_Id, cascadeDelete: true)
                .Index(t => t.Leistungsgruppe_Id)
                .Index(t => t.Kostenträger_Id);
            
            // The column is nullable, so it can be added to a table that already holds rows. Those
            // existing rows get null and are not required to name a Verteilungsart.
            AddColumn("dbo.Istbuchungs", "VerteilungsartId", c => c.Int());
            // Indexes the new column so that looking up Istbuchungs rows by Verteilungsart can use
            // an index seek instead of a scan.
            CreateIndex("dbo.Istbuchungs", "VerteilungsartId");
            // This foreign key has no cascadeDelete, so a Verteilungsart cannot be deleted while
            // any Istbuchung points to it. Null values are not checked against Verteilungsarts.
            AddForeignKey("dbo.Istbuchungs", "VerteilungsartId", "dbo.Verteilungsarts", "Id");
        }
        
        /// <summary>
        /// Reverts Up and must stay its exact mirror. Any table, column, index or foreign key added
        /// in Up needs a matching drop here, placed in the phase for its kind.
        /// </summary>
        public override void Down()
        {
            // Foreign keys go first because SQL Server refuses to drop a table that a constraint
            // still references. This one must go before Verteilungsarts is dropped, because
            // Istbuchungs itself survives the rollback.
            DropForeignKey("dbo.Istbuchungs", "VerteilungsartId", "dbo.Verteilungsarts");
            DropForeignKey("dbo.Verteilungsarts", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Verteilungsarts", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Verteilungsarts", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Verteilungsarts", "DeletedById", "dbo.People");
            DropForeignKey("dbo.Verteilungsarts", "CreatedById", "dbo.People");
            // Within this phase the drops mix tables freely. Their relative order does not matter;
            // all that matters is that every constraint is gone before any DropIndex, DropColumn
            // or DropTable below runs.
            DropForeignKey("dbo.Auftrags", "ProjektId", "dbo.ProjektBases");
            DropForeignKey("dbo.Auftrags", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Auftragsleistungs", "Auftrag_Id", "dbo.Auftrags");
            DropForeignKey("dbo.Auftragsleistungs", "LeistungsartId", "dbo.Leistungsarts");
            DropForeignKey("dbo.Auftrags", "KostenträgerId", "dbo.KostenträgerBase");
            DropForeignKey("dbo.Auftrags", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Auftrags", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Auftragsausführung", "Auftrag_Id", "dbo.Auftrags");
            DropForeignKey("dbo.Auftragsausführung", "AusführungsartId", "dbo.Anweisungsarts");
            DropForeignKey("dbo.Auftrags", "AuftragsartId", "dbo.Auftragsarts");
            DropForeignKey("dbo.Auftragsarts", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.Leistungsarts", "Auftragsart_Id", "dbo.Auftragsarts");
            DropForeignKey("dbo.Auftragsarts", "KostenstelleId", "dbo.KostenstelleBases");
            DropForeignKey("dbo.Auftragsarts", "KostenartId", "dbo.KostenartBases");
            DropForeignKey("dbo.Auftragsarts", "DeletedById", "dbo.People");
            DropForeignKey("dbo.Auftragsarts", "CreatedById", "dbo.People");
            DropForeignKey("dbo.Anweisungsarts", "Auftragsart_Id", "dbo.Auftragsarts");
            DropForeignKey("dbo.Auftrags", "AuftraggeberId", "dbo.People");
            DropForeignKey("dbo.Leistungsgruppes", "ModifiedById", "dbo.People");
            DropForeignKey("dbo.LeistungsgruppeKostenträger", "Kostenträger_Id", "dbo.KostenträgerBase");
            DropForeignKey("dbo.LeistungsgruppeKostenträger", "Leistungsgruppe_Id", "dbo.Leistungsgruppes");
            DropForeignKey("dbo.Leistungsgruppes", "DeletedById", "dbo.People");
            DropForeignKey("dbo.Leistungsgruppes", "CreatedById", "dbo.People");
            // Indexes are removed only after no foreign key remains on these columns.
            DropIndex("dbo.LeistungsgruppeKostenträger", new[] { "Kostenträger_Id" });
            DropIndex("dbo.LeistungsgruppeKostenträger", new[] { "Leistungsgruppe_Id" });
            DropIndex("dbo.Verteilungsarts", new[] { "ModifiedById" });
            DropIndex("dbo.Verteilungsarts", new[] { "CreatedById" });
            DropIndex("dbo.Verteilungsarts", new[] { "DeletedById" });
            DropIndex("dbo.Verteilungsarts", new[] { "KostenstelleId" });
            DropIndex("dbo.Verteilungsarts", new[] { "KostenartId" });
            // This index has to go before its column is dropped, because SQL Server refuses to
            // drop a column that an index depends on.
            DropIndex("dbo.Istbuchungs", new[] { "VerteilungsartId" });
            DropIndex("dbo.Auftragsleistungs", new[] { "Auftrag_Id" });
            DropIndex("dbo.Auftragsleistungs", new[] { "LeistungsartId" });
            DropIndex("dbo.Auftragsausführung", new[] { "Auftrag_Id" });
            DropIndex("dbo.Auftragsausführung", new[] { "AusführungsartId" });
            DropIndex("dbo.Leistungsarts", new[] { "Auftragsart_Id" });
            DropIndex("dbo.Anweisungsarts", new[] { "Auftragsart_Id" });
            DropIndex("dbo.Auftragsarts", new[] { "ModifiedById" });
            DropIndex("dbo.Auftragsarts", new[] { "CreatedById" });
            DropIndex("dbo.Auftragsarts", new[] { "DeletedById" });
            DropIndex("dbo.Auftragsarts", new[] { "KostenstelleId" });
            DropIndex("dbo.Auftragsarts", new[] { "KostenartId" });
            DropIndex("dbo.Auftrags", new[] { "ModifiedById" });
            DropIndex("dbo.Auftrags", new[] { "CreatedById" });
            DropIndex("dbo.Auftrags", new[] { "ProjektId" });
            DropIndex("dbo.Auftrags", new[] { "KostenträgerId" });
            DropIndex("dbo.Auftrags", new[] { "KostenstelleId" });
            DropIndex("dbo.Auftrags", new[] { "AuftraggeberId" });
            DropIndex("dbo.Auftrags", new[] { "AuftragsartId" });
            DropIndex("dbo.Leistungsgruppes", new[] { "ModifiedById" });
            DropIndex("dbo.Leistungsgruppes", new[] { "CreatedById" });
            DropIndex("dbo.Leistungsgruppes", new[] { "DeletedById" });
            // Dropping the column discards every Verteilungsart assignment stored in Istbuchungs
            // rows. The drop only succeeds because the index and foreign key on this column were
            // removed above.
            DropColumn("dbo.Istbuchungs", "VerteilungsartId");
            // With no foreign key left between the new tables, their drop order no longer matters.
            // All rows in them are lost, including any link rows and cascade children.
            DropTable("dbo.LeistungsgruppeKostenträger");
            DropTable("dbo.Verteilungsarts");
            DropTable("dbo.Auftragsleistungs");
            DropTable("dbo.Auftragsausführung");
            DropTable("dbo.Leistungsarts");
            DropTable("dbo.Anweisungsarts");
            DropTable("dbo.Auftragsarts");
            DropTable("dbo.Auftrags");
            DropTable("dbo.Leistungsgruppes");
        }
    }
}
