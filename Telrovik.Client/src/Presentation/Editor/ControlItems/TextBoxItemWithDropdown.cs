/*
 * Text box item carrying a list of dropdown commands that subclasses set; the setter raises
 * PropertyChanged only when the new sequence differs from the old by Equals.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// TextBox item that also has a dropdown with any commands.
	/// </summary>
	/// <seealso cref="Telrovik.Client.Presentation.Editor.ControlItems.TextBoxItem" />
	internal abstract class TextBoxItemWithDropdown : TextBoxItem
	{
		private IEnumerable<UICommand> commands;

		protected TextBoxItemWithDropdown(object sourceObject, string property, DisplayAttribute displayAttribute) 
			: base(sourceObject, property, displayAttribute, null)
		{
		}

		public IEnumerable<UICommand> Commands
		{
			get => this.commands; 
			protected set
			{
				// A new sequence from Append is a different object, so adding a command always
				// notifies.
				if (Equals(this.commands, value))
				{
					return;
				}

				this.commands = value;
				OnPropertyChanged(nameof(this.Commands));
			}
		}
	}
}
