using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Telrovik.Archives.Common;

namespace Telrovik.Archives.Helic
{
    /// <summary>
    /// Konfigurationsobjekt eines Helic-Archivs
    /// </summary>
	public class HelicArchiveConfiguration : ArchiveConfiguration
	{
		/// <summary>
		/// URL des Helic-Endpunkts
		/// </summary>
		public string BaseUrl { get; set; }

		/// <summary>
		/// Benutzername (leer für anonymen Zugriff)
		/// </summary>
		public string User { get; set; }

		/// <summary>
		/// Passwort (nur für User != null)
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// Kept with the configuration; nothing in this class enforces it.
		/// </summary>
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Each list entry is written as a Map or Constant element depending on its runtime type;
		/// other subclasses cannot be serialized.
		/// </summary>
		[XmlElement("Map", typeof (HelicFieldMap))]
		[XmlElement("Constant", typeof(HelicFieldConstant))]
		public List<HelicFieldBase> FieldMaps { get; set; }

		/// <summary>
		/// Initialisiert die Konfiguration.
		/// </summary>
		public HelicArchiveConfiguration()
		{
		}

        /// <summary>
        /// Basisklasse für Felddefinitionen des Helic-Archivs
        /// </summary>
		[Serializable]
		[XmlInclude(typeof(HelicFieldMap))]
		[XmlInclude(typeof(HelicFieldConstant))]
		public abstract class HelicFieldBase
		{
			/// <summary>
			/// Target field the entry fills, either from an archive id or a constant.
			/// </summary>
			[XmlAttribute]
			public Field Field { get; set; }
		}

		[Serializable]
		public class HelicFieldMap : HelicFieldBase
		{
			[XmlAttribute]
			public string Id { get; set; }
		}

		[Serializable]
		public class HelicFieldConstant : HelicFieldBase
		{
			[XmlAttribute]
			public string Value { get; set; }
		}
	}
}
