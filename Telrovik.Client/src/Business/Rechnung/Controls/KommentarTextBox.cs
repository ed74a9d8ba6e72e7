/*
 * A multi-line prompt text box for a comment, optionally required, plus an extension that adds one
 * to a PromptDialog.
 */
#nullable disable

using Telrovik.Client.Presentation.Prompt;
using System.Linq;

namespace Telrovik.Client.Business.Rechnung.Controls
{
	internal class KommentarTextBox : PromptDialogMultiLineTextBox
	{
		public KommentarTextBox(bool isRequired)
		{
			IsRequired = isRequired;
			Placeholder = "Kommentar"
				+ (isRequired ? " (erforderlich)" : null);
			RequiredError = "Sie müssen einen Kommentar angeben.";
		}
	}

	internal static class KommentarTextBoxExtensions
	{
		public static PromptDialog WithKommentar(this PromptDialog dialog, bool isRequired, out KommentarTextBox textBox)
		{
			textBox = new KommentarTextBox(isRequired);
			// Appends to the existing controls, or starts a one-element array when Controls is
			// null.
			dialog.Controls = dialog.Controls?.Append(textBox).ToArray() ?? new KommentarTextBox[] { textBox };
			return dialog;
		}
	}
}
