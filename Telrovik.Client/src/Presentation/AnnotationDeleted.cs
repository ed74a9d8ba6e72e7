/*
 * Shows a note saying when and by whom an object was deleted. The message uses the short date and
 * short time forms of DeletedAt. The properties also expose the parts separately: the time, the
 * deleting user's text and the entity's display name with article.
 */
using System;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Editor;

namespace Telrovik.Client.Presentation
{
   internal class AnnotationDeleted : Annotation
   {
      private readonly INotDeletable obj;

      public AnnotationDeleted(INotDeletable obj) : base($"Das Objekt wurde am {obj.DeletedAt:d} um {obj.DeletedAt:t} Uhr von {obj.DeletedBy} gelöscht.")
      {
         this.obj = obj;
      }

      /// <summary>
      /// Unwraps the nullable timestamp, so this is only usable for objects that carry a deletion
      /// time.
      /// </summary>
      public DateTime DeletedAt => obj.DeletedAt.Value;
      public string DeletedBy => obj.DeletedBy.ToString();
      public string EntityName => (obj.GetType().GetAttribute<EntityDisplayAttribute>().NameWithArticle).FirstLetterToUpper();
   }
}
