/*
 * Base of the persisted column settings. The XmlInclude attributes let XmlSerializer write and
 * read the listed derived types through this base type. Equality and hash use the same three
 * values, Id, Header and SystemYearOffset, so equal items hash alike; subclasses add their own
 * type check and fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	[XmlInclude(typeof(ColumnDefinitionSettingsItem))]
	[XmlInclude(typeof(ColumnSteigerungDefinitionSettingsItem))]
    [XmlInclude(typeof(ColumnKommentarDefinitionSettingsItem))]
    [XmlInclude(typeof(KapazitätColumn.SettingsItem))]
	public abstract class ColumnDefinitionSettingsBaseItem
	{
		public Guid Id { get; set; }
		public string Header { get; set; }
		public int SystemYearOffset { get; set; }

		public override bool Equals(object obj) => obj is ColumnDefinitionSettingsBaseItem other && Id.Equals(other.Id) && Header == other.Header && 
		                                           SystemYearOffset == other.SystemYearOffset;

		public override int GetHashCode() => (((unchecked(-1895679360 * -1521134295) + EqualityComparer<Guid>.Default.GetHashCode(Id)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Header)) * -1521134295) + EqualityComparer<int>.Default.GetHashCode(SystemYearOffset);
	}
}
