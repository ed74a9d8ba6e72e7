/*
 * Read-only editor field that turns its value, when it is a sequence of ValidationError, into the
 * errors' messages and offers them as the list printed through IPrintableAsList. The field counts
 * as empty when there are no messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation.Print;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// Field listing the messages of a property holding validation errors.
	/// </summary>
	internal class ErrorListItem : ControlItem, IPrintableAsList
	{
		public ErrorListItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute = null)
			: base(sourceObject, property, displayAttribute, displayFormatAttribute)
		{
		}

		/// <summary>
		/// A null value, or a value of any other type, gives no messages; the array is rebuilt on
		/// every read.
		/// </summary>
		public IEnumerable<string> Messages => (Value as IEnumerable<ValidationError>)?.Select(e => e.Message).ToArray() ?? new string[0];

		public IEnumerable List => Messages;

		public override bool IsValueEmpty => !Messages.Any();

		public override bool IsReadOnly => true;
	}
}
