/*
 * Settings item with no extra fields; equality requires this type plus equal base values.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	public class ColumnSteigerungDefinitionSettingsItem : ColumnDefinitionSettingsBaseItem
	{
		public override bool Equals(object obj) => obj is ColumnSteigerungDefinitionSettingsItem && base.Equals(obj);

		public override int GetHashCode() => unchecked(982562514 * -1521134295) + base.GetHashCode();
	}
}
