using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Telrovik.DataAccessLayer;

namespace Telrovik.DataMigrationLayer
{
    /// <summary>
    /// Carries one kind of data from a telroVik 3 database into the current model. DataMigrator
    /// finds the concrete migrators in the loaded assemblies.
    /// </summary>
    public abstract class Migrator
    {
        /// <summary>
        /// The name /skip and /include match: the class name without the suffix "Migrator".
        /// </summary>
        public virtual string Name => GetType().Name.EndsWith("Migrator") ? GetType().Name.Substring(0, GetType().Name.Length - "Migrator".Length) : GetType().Name;

        /// <summary>
        /// Migrators whose data this one refers to; they run first.
        /// </summary>
        public virtual IEnumerable<Type> Dependencies => Enumerable.Empty<Type>();

        public abstract IEnumerable<CheckError> Check(DbConnection source);

        public abstract void Migrate(DataMigrator migrator, DbConnection source);

        /// <summary>
        /// Turns plain text that an earlier migration left in rich-text fields into rich text.
        /// </summary>
        public virtual void FixRichText(CoreContext context)
        {
        }
    }
}
