/*
 * Loads and saves accounting configuration files as XML, using one shared serializer for all
 * concrete subclasses.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Telrovik.Finance.Common
{
	public abstract class FiBuConfiguration
	{
		/// <summary>
		/// XmlSerializer must know every configuration type up front to read the polymorphic root.
		/// </summary>
		private static readonly XmlSerializer serializer = new XmlSerializer(typeof(FiBuConfiguration),
			typeof(FiBuConfiguration).Assembly.GetTypes().Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(FiBuConfiguration))).ToArray());

		/// <summary>
		/// The file must exist and hold a root of a known subclass; otherwise opening or
		/// deserializing throws.
		/// </summary>
		public static FiBuConfiguration GetConfiguration(String path)
		{
			using (var reader = File.OpenRead(path))
			{
				return (FiBuConfiguration)serializer.Deserialize(reader);
			}
		}

		public static void SaveConfiguration(String path, FiBuConfiguration configuration)
		{
			// FileMode.Create truncates an existing file before writing.
			using (var writer = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				serializer.Serialize(writer, configuration);
			}
		}
	}
}
