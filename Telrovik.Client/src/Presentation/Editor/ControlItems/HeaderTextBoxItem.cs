/*
 * Presents a text property as a header field. Its watermark is the display prompt, then the
 * display name, then the property name, whichever is first non-empty. Its foreground brush comes
 * from the icon of the source type's entity display attribute.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
		internal class HeaderTextBoxItem : TextBoxItem
		{
				public HeaderTextBoxItem(object sourceObject, string property, DisplayAttribute displayAttribute) : base(sourceObject, property, displayAttribute, null)
				{
						// Without a display attribute the watermark stays null.
						if (displayAttribute != null)
						{
								Watermark = !string.IsNullOrEmpty(displayAttribute.Prompt) ? displayAttribute.Prompt
										: !string.IsNullOrEmpty(displayAttribute.Name) ? displayAttribute.Name
										: PropertyInfo.Name;
						}

						// A null source object or a type without the attribute leaves
						// ForegroundBrush null.
						var att = sourceObject?.GetType().GetAttribute<EntityDisplayAttribute>();
						if (att != null)
								ForegroundBrush = att.GetIconBrush();
				}

				public string Watermark { get; }

				public Brush ForegroundBrush { get; }
		}
}
