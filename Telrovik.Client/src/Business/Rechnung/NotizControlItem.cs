/*
 * A multiline text editor item bound to one property of a source object; it only passes its
 * constructor arguments to the base.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Business.Rechnung
{
	internal class NotizControlItem : Presentation.Editor.ControlItems.MultilineTextItem
	{
		public NotizControlItem(object sourceObject, string property, DisplayAttribute displayAttribute) : base(
			sourceObject, property, displayAttribute)
		{
		}
	}
}
