/*
 * Sets up Entity Framework migrations for CoreContext: a static flag, which must be set through
 * EnableAutomaticMigrations before construction, switches automatic migrations on, and each
 * instance registers a custom SQL generator for SqlClient.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Validation;

namespace Telrovik.DataAccessLayer.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<CoreContext>
    {
        public static void EnableAutomaticMigrations()
        {
            AreAutomaticMigrationEnabled = true;
        }

        public static bool AreAutomaticMigrationEnabled { get; private set; }

        public Configuration()
        {
            // The flag is read only here at construction, so instances created before it is set
            // keep automatic migrations off.
            if (AreAutomaticMigrationEnabled)
            {
                AutomaticMigrationsEnabled = true;
                MigrationsAssembly = typeof(object).Assembly;
            }
            else
            {
                AutomaticMigrationsEnabled = false;
            }

            SetSqlGenerator("System.Data.SqlClient", new ExtendedSqlServerMigrationSqlGenerator());
        }

        protected override void Seed(CoreContext context)
        {
        }
    }
}
