/*
 * Single-line text input item that records whether the bound property is declared as a string.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects;
using Telrovik.Client.Extensions;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	internal class TextBoxItem : ControlItem
	{
		public TextBoxItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute) :
			base(sourceObject, property, displayAttribute, displayFormatAttribute)
		{
			// Looks the property up by name on the runtime type, so sourceObject must be non-null
			// and declare that property.
			HasString = sourceObject.GetType().GetProperty(property).PropertyType == typeof(string);
		}
		
		public bool HasString { get; }
		
		public override bool IsInputControl { get { return true; } }
	}
}
