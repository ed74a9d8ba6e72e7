/*
 * Configures Entity Framework migrations for e_portalContext: every model change has to go through
 * an explicit migration class, and Seed adds no data.
 */
namespace Telrovik.DataAccessLayer.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    public sealed class Configuration : DbMigrationsConfiguration<Telrovik.DataAccessLayer.e_portalContext>
    {
        public Configuration()
        {
            // While this is false, a model change with no matching migration makes Update-Database
            // fail instead of altering the schema.
            AutomaticMigrationsEnabled = false;
            MigrationsDirectory = @"Migrations";
        }

        protected override void Seed(Telrovik.DataAccessLayer.e_portalContext context)
        {
        }
    }
}
