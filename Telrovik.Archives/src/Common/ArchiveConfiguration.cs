/*
 * Reads and writes archive configurations as XML through one shared XmlSerializer, built once when
 * the class is first used. The serializer is rooted at the abstract ArchiveConfiguration and given
 * every derived configuration type. It also gets each non-primitive property type outside the core
 * library, using the element type for collection properties, together with that type's derived
 * types. This lets a file hold any concrete configuration and polymorphic members such as Category
 * subclasses.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Telrovik.Utils;

namespace Telrovik.Archives.Common
{
    public abstract class ArchiveConfiguration
    {
        private static readonly XmlSerializer serializer = CreateXmlSerializer();

        private static XmlSerializer CreateXmlSerializer()
        {
            var types = AssemblyUtils.GetTypesDerived(typeof(ArchiveConfiguration), false);

            var propertyTypes = types
                .SelectMany(t => t.GetProperties().Select(p => AssemblyUtils.GetCollectionType(p.PropertyType) ?? p.PropertyType)).Distinct()
                .Where(t => !t.IsPrimitive && t != typeof(String) && t.Assembly != typeof(object).Assembly)
                .ToArray();

            var extraTypes = types.Concat(propertyTypes.SelectMany(t => AssemblyUtils.GetTypesDerived(t, false)));
            return new XmlSerializer(typeof(ArchiveConfiguration), extraTypes.ToArray());
        }

        public static ArchiveConfiguration GetConfiguration(String path)
        {
            // The result is typed as the base class, so callers cast it to the concrete
            // configuration they expect.
            using (var reader = File.OpenRead(path))
            {
                return (ArchiveConfiguration)serializer.Deserialize(reader);
            }
        }

        public static void SaveConfiguration(String path, ArchiveConfiguration configuration)
        {
            // FileMode.Create replaces an existing file rather than appending to it.
            using (var writer = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(writer, configuration);
            }
        }
    }
}
