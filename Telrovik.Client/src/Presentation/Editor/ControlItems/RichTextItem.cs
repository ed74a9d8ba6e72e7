/*
 * Multi-line item for rich text that ignores formatting-only content. An empty original counts as
 * changed only if visible text appears or the string value has errors. Edits where both the old
 * and new values are empty are cancelled.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
		internal class RichTextItem : MultilineTextItem
		{
				public RichTextItem(object sourceObject, string property, DisplayAttribute displayAttribute) : base(sourceObject, property, displayAttribute)
				{
				}

				public override bool HasChanged
				{
						get
						{
								// Null or empty original: a value that holds only formatting is
								// not a change.
								if (string.IsNullOrEmpty(originalValue?.ToString()))
								{
										if (!stringValueHasErrors)
												return !RichTextStripper.IsNullOrEmpty(Value?.ToString());
										return true;
								}

								return base.HasChanged;
						}
				}

				protected override void OnSetValue(object oldValue, object newValue, out bool cancel)
				{
						// Stops a switch from empty to formatting-only markup from counting as an
						// edit.
						if (IsStringEmpty(oldValue) && IsStringEmpty(newValue))
						{
								cancel = true;
								return;
						}

						base.OnSetValue(oldValue, newValue, out cancel);
				}

				private static bool IsStringEmpty(object obj)
				{
						if (obj == null) 
								return true;
						// A non-null value that is not a string is never treated as empty.
						var str = obj as string;
						if (str == null) 
								return false;
						return (string.IsNullOrWhiteSpace(str) || string.IsNullOrWhiteSpace(RichTextStripper.StripRichTextFormat(str))); 
				}
		}
}
