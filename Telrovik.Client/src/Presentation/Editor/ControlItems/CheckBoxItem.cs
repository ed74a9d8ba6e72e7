/*
 * Editor field for a yes/no value that accepts user input and counts as empty only when its value
 * is null, so false counts as a value that has been filled in.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// Field of a yes/no property.
	/// </summary>
	internal class CheckBoxItem : ControlItem
	{
		public CheckBoxItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute)
			: base(sourceObject, property, displayAttribute, displayFormatAttribute)
		{
		}

		public override bool IsInputControl => true;

		public override bool IsValueEmpty => Value == null;
	}
}
