/*
 * Holds the persisted settings of a comment column. On top of the base settings it adds the basis
 * type and the Bemerkung switch, and it compares and hashes all of them.
 */
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	public class ColumnKommentarDefinitionSettingsItem : ColumnDefinitionSettingsBaseItem
	{
		public BasisType BasisType { get; set; }
		public bool IsBemerkung { get; set; }

		/// <summary>
		/// Equal only to another comment settings item whose base settings, basis type and
		/// Bemerkung switch all match.
		/// </summary>
		public override bool Equals(object obj) => obj is ColumnKommentarDefinitionSettingsItem other && base.Equals(obj) && BasisType == other.BasisType && IsBemerkung == other.IsBemerkung;

		/// <summary>
		/// The hash mixes the base hash with BasisType and IsBemerkung, so items that Equals treats
		/// as equal hash alike.
		/// </summary>
		public override int GetHashCode() => ((unchecked(-412830217 * -1521134295) + base.GetHashCode()) * -1521134295 + BasisType.GetHashCode()) * -1521134295 + IsBemerkung.GetHashCode();
	}
}
