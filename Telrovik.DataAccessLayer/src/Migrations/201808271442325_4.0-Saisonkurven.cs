/*
 * Adds a nullable integer Deckungsbeitrag column whose default is derived from Nummer, and renames
 * the two SaisonkurveVerteilungs fraction columns; Down reverses both.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class _40Saisonkurven : DbMigration
    {
        public override void Up()
        {
            // For Nummer '4711', '4' >= 3 and '47' <= 94 give 1; for '975', '97' > 94 but >= 95
            // gives 7 - 3 = 4; for '12' the result is NULL.
            AddColumn("dbo.BilanzpositionBases", "Deckungsbeitrag", c => c.Int(), anonymousArguments: new SqlDefaultValue<string>("CASE WHEN (LEFT([Nummer], 1) >= 3 AND LEFT([Nummer], 2) <= 94) THEN 1 ELSE CASE WHEN (LEFT([Nummer], 2) >= 95) THEN SUBSTRING([Nummer], 2, 1) - 3 ELSE NULL END END"));
            RenameColumn("dbo.SaisonkurveVerteilungs", "Zähler", "Anteil_Numerator");
            RenameColumn("dbo.SaisonkurveVerteilungs", "Nenner", "Anteil_Denominator");
        }
        
        public override void Down()
        {
            RenameColumn("dbo.SaisonkurveVerteilungs", "Anteil_Numerator", "Zähler");
            RenameColumn("dbo.SaisonkurveVerteilungs", "Anteil_Denominator", "Nenner");
            DropColumn("dbo.BilanzpositionBases", "Deckungsbeitrag");
        }
    }
}
