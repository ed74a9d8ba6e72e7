namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	using System.ComponentModel.DataAnnotations;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Color selection item.
	/// </summary>
	/// <seealso cref="Telrovik.Client.Presentation.Editor.ControlItems.ControlItem" />
	internal class ColorItem : ControlItem
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorItem" /> class.
		/// </summary>
		/// <param name="sourceObject">The source object.</param>
		/// <param name="property">The property.</param>
		/// <param name="displayAttribute">The display attribute.</param>
		/// <param name="displayFormatAttribute">The display format attribute.</param>
		public ColorItem(object sourceObject, string property, DisplayAttribute displayAttribute = null, DisplayFormatAttribute displayFormatAttribute = null)
			: base(sourceObject, property, displayAttribute, displayFormatAttribute)
		{
		}
    }
}
