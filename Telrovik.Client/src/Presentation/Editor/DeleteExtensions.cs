/*
 * Builds a warning TaskDialog with Yes and No buttons that asks the user to confirm deleting, or
 * applying the action named by deleteAction to, one or several entities. The German wording takes
 * its noun, plural, article and gender from the entity type's EntityDisplayAttribute, and the undo
 * note depends on whether the type implements INotDeletable.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Utils;
using Fasterflect;

namespace Telrovik.Client.Presentation.Editor
{
	// ReSharper disable once InconsistentNaming
	internal static class DeleteExtensions
	{
		public static TaskDialog GetDialog<T>(EntityDisplayAttribute entityDisplayAttribute = null, bool selected = false, bool multiple = false, string additionalText = null, string deleteAction = "löschen")
		{
			// When no attribute is passed, the one declared on T itself is used.
			if (entityDisplayAttribute == null) entityDisplayAttribute = typeof(T).GetAttribute<EntityDisplayAttribute>();
			string instructionText;
			string caption;
			if (multiple)
			{
				instructionText = $"Möchten Sie die ausgewählten {entityDisplayAttribute.PluralName} wirklich {deleteAction}?";
				caption = entityDisplayAttribute.PluralName;
			}
			else
			{
				// Adds an adjective to the singular text: "ausgewählten " for Gender.Male and
				// "ausgewählte " for every other gender.
				string selectedString = selected
					? $"ausgewählte{(entityDisplayAttribute.Gender == Gender.Male ? "n" : string.Empty)} "
					: string.Empty;

				instructionText = $"Möchten Sie {entityDisplayAttribute.AccusativeArticle} {selectedString}{entityDisplayAttribute.Name} wirklich {deleteAction}?";
				caption = entityDisplayAttribute.Name;
			}

			string subText;
			// Types marked INotDeletable get a note that an administrator can undo the action; all
			// others are told it cannot be undone.
			if (typeof(T).Implements<INotDeletable>())
			{
				subText = "Diese Aktion kann durch einen Administrator wieder rückgängig gemacht werden.";
			}
			else
			{
				subText = "Diese Aktion kann nicht rückgängig gemacht werden.";
			}

			if (!string.IsNullOrWhiteSpace(additionalText))
			{
				// Puts the extra text on its own line. Null or whitespace text is appended
				// unchanged, and a null adds nothing to the concatenation.
				additionalText = Environment.NewLine + additionalText;
			}

			return new TaskDialog
			{
				InstructionText = instructionText,
				Caption = $"{caption} {deleteAction}",
				Text = subText + additionalText,
				Icon = TaskDialogStandardIcon.Warning,
				StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No
			};
		}

		public static TaskDialog GetDialog<T>(T obj)
		{
			// Uses the runtime type of obj, so a subclass's own attribute is picked up; a null obj
			// throws on GetType.
			return GetDialog<T>(obj.GetType().GetAttribute<EntityDisplayAttribute>());
		}
	}
}
