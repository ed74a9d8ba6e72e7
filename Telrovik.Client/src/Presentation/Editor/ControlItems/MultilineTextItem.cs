/*
 * Editor item for multi-line text whose caption comes solely from the display attribute.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
		internal class MultilineTextItem : ControlItem
		{
				public MultilineTextItem(object sourceObject, string property, DisplayAttribute displayAttribute) : base(sourceObject, property, displayAttribute, null)
				{
				}

				public override string Caption
				{
						// Null when no display attribute was given.
						get { return displayAttribute?.Name; }
				}
		}
}
