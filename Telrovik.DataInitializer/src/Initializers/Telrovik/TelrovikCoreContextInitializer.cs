/*
 * An Entity Framework initializer that drops and recreates the CoreContext database when the model
 * has changed. In Seed it runs a DataMigrator import from the legacy connection string. The
 * migrator names given here are always treated as an exclude list, so those migrators are skipped.
 * The login password behavior and its string are passed through unchanged.
 */
using Telrovik.DataAccessLayer;
using Telrovik.DataMigrationLayer;
using System.Collections.Generic;
using System.Data.Entity;

namespace Telrovik.DataInitializer.Initializers.Telrovik
{
    class TelrovikCoreContextInitializer : DropCreateDatabaseIfModelChanges<CoreContext>
    {
        readonly string legacyConnectionString;
        readonly IEnumerable<string> skipMigrators;
        readonly DataMigrator.LoginPasswordBehavior loginPasswordBehavior;
        readonly string loginPasswordString;

        public TelrovikCoreContextInitializer(string legacyConnectionString, IEnumerable<string> skipMigrators, DataMigrator.LoginPasswordBehavior loginPasswordBehavior, string loginPasswordString)
        {
            this.legacyConnectionString = legacyConnectionString;
            this.skipMigrators = skipMigrators;
            this.loginPasswordBehavior = loginPasswordBehavior;
            this.loginPasswordString = loginPasswordString;
        }

        protected override void Seed(CoreContext context)
        {
            new DataMigrator(context, legacyConnectionString, skipMigrators, DataMigrator.MigratorSelectorMode.ExcludeSelected, loginPasswordBehavior, loginPasswordString).StartMigration();
        }
    }
}
