using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Telrovik.DataAccessLayer;
using Telrovik.Utils;

namespace Telrovik.DataMigrationLayer
{
    /// <summary>
    /// Runs the migrators from a telroVik 3 database (connectionString) into context, checks the
    /// legacy database, or repairs rich text in context.
    /// </summary>
    public class DataMigrator
    {
        public enum LoginPasswordBehavior
        {
            None,
            Pattern,
            File
        }

        public enum MigratorSelectorMode
        {
            ExcludeSelected,
            IncludeSelected
        }

        private readonly string connectionString;
        private readonly IEnumerable<string> migratorSelector;
        private readonly MigratorSelectorMode selectorMode;

        public DataMigrator(CoreContext context = null, string connectionString = null, IEnumerable<string> migratorSelector = null, MigratorSelectorMode selectorMode = MigratorSelectorMode.ExcludeSelected, LoginPasswordBehavior loginPasswordBehavior = LoginPasswordBehavior.None, string loginPasswordString = null)
        {
            Context = context;
            this.connectionString = connectionString;
            this.migratorSelector = migratorSelector ?? Enumerable.Empty<string>();
            this.selectorMode = selectorMode;
            PasswordBehavior = loginPasswordBehavior;
            PasswordString = loginPasswordString;
        }

        public CoreContext Context { get; }

        /// <summary>
        /// How migrated logins with user name and password get their password; PasswordString is
        /// the pattern or the path of the password file.
        /// </summary>
        public LoginPasswordBehavior PasswordBehavior { get; }

        public string PasswordString { get; }

        /// <summary>
        /// All migrators, each after the ones it depends on.
        /// </summary>
        private static IEnumerable<Migrator> Migrators
        {
            get
            {
                var migrators = AssemblyUtils.GetTypesDerived(typeof(Migrator), false).ToDictionary(t => t, t => (Migrator)Activator.CreateInstance(t));
                var ordered = new List<Migrator>();
                void Add(Migrator migrator)
                {
                    if (ordered.Contains(migrator))
                        return;
                    foreach (var dependency in migrator.Dependencies)
                        Add(migrators[dependency]);
                    ordered.Add(migrator);
                }
                foreach (var migrator in migrators.Values.OrderBy(m => m.Name))
                    Add(migrator);
                return ordered;
            }
        }

        /// <summary>
        /// Include mode takes the matching migrators and those they depend on; exclude mode all but
        /// the matching ones. * in a selector matches any text, case is ignored.
        /// </summary>
        private IEnumerable<Migrator> SelectedMigrators
        {
            get
            {
                var patterns = migratorSelector.Select(s => new Regex("^" + Regex.Escape(s).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase)).ToArray();
                var all = Migrators.ToList();
                bool Matches(Migrator m) => patterns.Any(p => p.IsMatch(m.Name));
                if (selectorMode == MigratorSelectorMode.ExcludeSelected)
                    return all.Where(m => !Matches(m)).ToList();

                var selected = new HashSet<Type>();
                void Select(Type type)
                {
                    if (selected.Add(type))
                        foreach (var dependency in all.First(m => m.GetType() == type).Dependencies)
                            Select(dependency);
                }
                foreach (var migrator in all.Where(Matches))
                    Select(migrator.GetType());
                return all.Where(m => selected.Contains(m.GetType())).ToList();
            }
        }

        public void StartMigration()
        {
            // The target is brought to the model (by the context's initializer) before any data moves.
            Context.Database.Initialize(false);
            using (var source = OpenSource())
            {
                foreach (var migrator in SelectedMigrators)
                {
                    Console.WriteLine(migrator.Name);
                    migrator.Migrate(this, source);
                    Context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// One group per migrator, also for migrators without findings.
        /// </summary>
        public IEnumerable<IGrouping<string, CheckError>> Check()
        {
            using (var source = OpenSource())
            {
                return Migrators.Select(m => (IGrouping<string, CheckError>)new CheckGroup(m.Name, m.Check(source).ToList())).ToList();
            }
        }

        public void FixRichText()
        {
            foreach (var migrator in Migrators)
                migrator.FixRichText(Context);
            Context.SaveChanges();
        }

        /// <summary>
        /// The legacy database is reached through the ADO.NET provider named by the application
        /// setting ProviderName, SQL Server where none is set.
        /// </summary>
        private DbConnection OpenSource()
        {
            var connection = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["ProviderName"] ?? "System.Data.SqlClient").CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        private sealed class CheckGroup : IGrouping<string, CheckError>
        {
            private readonly IList<CheckError> errors;

            public CheckGroup(string key, IList<CheckError> errors)
            {
                Key = key;
                this.errors = errors;
            }

            public string Key { get; }

            public IEnumerator<CheckError> GetEnumerator() => errors.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
