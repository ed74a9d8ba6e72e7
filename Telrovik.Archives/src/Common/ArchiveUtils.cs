/*
 * Creates the archive client that belongs to a configuration object. The assembly's types are read
 * once at type initialization, and each call filters them down to those whose direct base type is
 * ArchiveClient<T>. GetArchive picks the client whose T equals the configuration's runtime type
 * and creates it by reflection. It prefers a constructor taking the configuration and a
 * DocumentStore over one taking only the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Utils;
using Telrovik.Archives.Store;
using System.Reflection;

namespace Telrovik.Archives.Common
{
    public static class ArchiveUtils
    {
        private static readonly IEnumerable<Type> archiveTypes = typeof(ArchiveUtils).Assembly.GetTypes()
            .Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(ArchiveClient<>));

        public static IArchive GetArchive(ArchiveConfiguration configuration, DocumentStore documentStore)
        {
            var configurationType = configuration.GetType();

            // The match is exact, so a configuration subclass does not find its parent's client,
            // and SingleOrDefault throws if two clients share one configuration type.
            var archiveType = archiveTypes.SingleOrDefault(t => t.BaseType.GenericTypeArguments[0] == configurationType);
            if (archiveType == null)
                throw new ArgumentOutOfRangeException("configuration", "Für die " + configuration.GetType().Name + "-Konfiguration steht kein Archivtyp zur Verfügung.");

            var archiveConstructors = archiveType.GetConstructors().Select(c => new { Constructor = c, Parameters = c.GetParameters() });

            var constructorWithStore = archiveConstructors.FirstOrDefault(c =>
                c.Parameters.Length == 2 &&
                c.Parameters[0].ParameterType.Implements(configurationType) &&
                c.Parameters[1].ParameterType == typeof(DocumentStore));

            var constructorWithoutStore = archiveConstructors.FirstOrDefault(c =>
                c.Parameters.Length == 1 &&
                c.Parameters[0].ParameterType.Implements(configurationType));

            // Activator.CreateInstance chooses the constructor again from the argument values; the
            // checks above only decide which argument list is passed.
            if (constructorWithStore != null)
                return (IArchive)Activator.CreateInstance(archiveType, configuration, documentStore);
            else if (constructorWithoutStore != null)
                return (IArchive)Activator.CreateInstance(archiveType, configuration);
            else
                throw new InvalidOperationException("Für dass " + archiveType.Name + " steht kein passender Konstruktor zur Verfügung.");
        }
    }
}
