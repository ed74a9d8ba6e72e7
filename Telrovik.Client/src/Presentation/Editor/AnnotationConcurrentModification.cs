using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Extensions;
using Microsoft.WindowsAPICodePack.Dialogs;

using RelayCommand = Telrovik.Client.Presentation.RelayCommand;

namespace Telrovik.Client.Presentation.Editor {
	/// <summary>
	/// An annotation for an editor when a concurrent modification was detected.
	/// </summary>
	internal class AnnotationConcurrentModification : Annotation {
		// here we will store relevant parts of the concurrent modification
		// in order to show these to the user later when he decides he wants to know
		private readonly EntityDisplayAttribute entityDisplayAttribute;
		private readonly DateTime modifiedAt;
		private readonly PersonListDto modifiedBy;
		/// <summary>
		/// Enumerated only when the user asks for the list, so each request reflects the sequence's
		/// state at that time.
		/// </summary>
		private readonly IEnumerable<string> changes;

		public AnnotationConcurrentModification(
				EntityDisplayAttribute entityDisplayAttribute,
				DateTime modifiedAt,
				PersonListDto modifiedBy,
				bool isConflictWithOwnChanges,
				IEnumerable<string> changes
				) : base(
					BuildMessage(entityDisplayAttribute, modifiedAt, modifiedBy, isConflictWithOwnChanges)
				) {
			this.entityDisplayAttribute = entityDisplayAttribute;
			this.modifiedAt = modifiedAt;
			this.modifiedBy = modifiedBy;
			this.changes = changes;

			// No can-execute predicate is passed, so the command is offered for as long as the
			// annotation exists.
			this.ShowChangesCommand = new RelayCommand(_ => ShowChanges(), null);
		}

		/// <summary>
		/// The text differs only in its second sentence, depending on whether the other save
		/// touched fields the user edited; both end by asking for a repeated save.
		/// </summary>
		private static string BuildMessage(
				EntityDisplayAttribute entityDisplayAttribute,
				DateTime modifiedAt,
				PersonListDto modifiedBy,
				bool isConflictWithOwnChanges
			) {
			// The time uses the short time pattern of the current culture, so for example 14:05 is
			// shown without seconds or date.
			var message = $"{entityDisplayAttribute.NameWithArticle.FirstLetterToUpper()} wurde nicht gespeichert, da seit dem Öffnen eine Änderung von {modifiedBy} um {modifiedAt:t} Uhr vorgenommen wurde." + Environment.NewLine;
			if (isConflictWithOwnChanges) {
				message += "Es sind Felder betroffen, die durch Sie bearbeitet wurden.";
			} else {
				message += "An den von Ihnen bearbeiteten Feldern wurden keine Änderungen vorgenommen.";
			}
			message += " Prüfen Sie die Daten und klicken Sie erneut auf Speichern, um den Speichervorgang durchzuführen.";

			return message;
		}

		/// <summary>
		/// Command for the link in the annotation message that shows the concrete concurrent modifications.
		/// </summary>
		public System.Windows.Input.ICommand ShowChangesCommand { get; }

		private void ShowChanges() {
			// Sorted ordinally by text and bulleted one per line; an empty sequence yields an
			// empty dialog body.
			var changeList = string.Join(
				Environment.NewLine,
				changes
					.OrderBy(c => c)
					.Select(c => $"● {c}")
			);
			// ShowModal blocks until the dialog is closed.
			new TaskDialog() {
				Caption = "Vorgenommene Änderungen",
				InstructionText = $"{entityDisplayAttribute.NameWithArticle.FirstLetterToUpper()} wurde um {modifiedAt:t} Uhr von {modifiedBy} geändert",
				Text = changeList
			}.ShowModal();
		}
	}
}
