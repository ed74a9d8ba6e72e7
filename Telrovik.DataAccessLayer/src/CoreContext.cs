using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data.Entity;
using System.Linq;
using Telrovik.DataAccessLayer.Conventions;
using Telrovik.DataModels.Base;

namespace Telrovik.DataAccessLayer
{
    /// <summary>
    /// The telroVik database: entity types from ContextConfiguration, event handlers around SaveChanges.
    /// </summary>
    public partial class CoreContext : DbContext
    {
        static CoreContext()
        {
            // The schema is only changed where EnableAutomaticMigrations asks for it (DataInitializer).
            Database.SetInitializer<CoreContext>(null);
        }

        /// <summary>
        /// Uses the connection string named CoreContext, else the configured connection factory.
        /// </summary>
        public CoreContext()
        {
        }

        /// <summary>
        /// Key under which the context is kept for its HTTP request.
        /// </summary>
        public string ContextKey { get; set; }

        /// <summary>
        /// Contexts created after this call bring the database up to the model by automatic migrations.
        /// </summary>
        public static void EnableAutomaticMigrations()
        {
            Migrations.Configuration.EnableAutomaticMigrations();
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<CoreContext, Migrations.Configuration>(true));
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            var configuration = new ContextConfiguration();
            using (var container = new CompositionContainer(new AggregateCatalog(
                ModelAssemblies.Select(a => new AssemblyCatalog(a)))))
            {
                container.SatisfyImportsOnce(configuration);
            }

            // Configurations first: registering a type before its configuration is added fails.
            foreach (var assembly in ModelAssemblies)
            {
                modelBuilder.Configurations.AddFromAssembly(assembly);
            }
            foreach (var type in configuration.EntityTypes.Concat(configuration.MinimalTypes).Distinct())
            {
                modelBuilder.RegisterEntityType(type);
            }

            modelBuilder.Conventions.Add(new DataTypeDatePropertyAttributeConvention());
            modelBuilder.Conventions.Add(new NotCascadeINotDeletable());
        }

        /// <summary>
        /// The assemblies that can hold entity types: the data models and those built on them. The
        /// program's own assemblies (its folder and bin) are loaded first, so the model holds every
        /// entity type of the application whichever program builds it.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Reflection.Assembly> ModelAssemblies
        {
            get
            {
                var setup = AppDomain.CurrentDomain.SetupInformation;
                foreach (var file in (setup.PrivateBinPath ?? "").Split(';').Append("").Select(p => System.IO.Path.Combine(setup.ApplicationBase, p))
                    .Where(System.IO.Directory.Exists).SelectMany(d => System.IO.Directory.GetFiles(d, "*.dll")))
                {
                    try { AppDomain.CurrentDomain.Load(System.Reflection.AssemblyName.GetAssemblyName(file)); }
                    catch (BadImageFormatException) { } // not an assembly (native library)
                }
                var modelAssembly = typeof(Minimal).Assembly;
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic && (a == modelAssembly || a.GetReferencedAssemblies().Any(n => n.Name == modelAssembly.GetName().Name)))
                    .ToArray();
            }
        }
    }
}
