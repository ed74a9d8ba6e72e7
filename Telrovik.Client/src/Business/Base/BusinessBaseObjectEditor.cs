using System;
using System.Collections.Generic;
using System.Linq;
using Fasterflect;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;

namespace Telrovik.Client.Business.Base
{
    /// <summary>
    /// Editor of a business base object (cost type, cost center, cost object, project ...). A new
    /// object is loaded empty under the parent chosen in the parent dialog.
    /// </summary>
    [CorrespondingView(typeof(BusinessBaseObjectEditorControl))]
    internal abstract class BusinessBaseObjectEditor<TBase, TEditorDto> : EditorViewModel<TBase, TEditorDto>, IBusinessBaseObjectEditor
        where TBase : Dto
        where TEditorDto : EditorDto<TBase>
    {
        private (IBusinessBaseSummeDto Parent, bool IsConcreteType)? emptyOptions;

        protected BusinessBaseObjectEditor(int id) : base(id)
        {
        }

        /// <summary>
        /// Gets an empty editor DTO under the given parent; the flag tells whether the concrete
        /// (bookable) type is created.
        /// </summary>
        protected abstract Func<IBusinessBaseSummeDto, bool, TEditorDto> GetEmpty { get; }

        public void LoadEmpty(IBusinessBaseSummeDto parent, bool isConcreteType)
        {
            emptyOptions = (parent, isConcreteType);
        }

        protected override TEditorDto LoadEditorDto()
            => Id == 0 && emptyOptions.HasValue
                ? GetEmpty(emptyOptions.Value.Parent, emptyOptions.Value.IsConcreteType)
                : base.LoadEditorDto();

        /// <summary>
        /// A new object gets the note that links to what is to be thought of when creating one.
        /// </summary>
        protected override IEnumerable<Annotation> GetAnnotations()
            => Id == 0 && SourceObject?.GetType().GetAttribute<EntityDisplayAttribute>() != null
                ? base.GetAnnotations().Append(new AnnotationNewObject(SourceObject.GetType()))
                : base.GetAnnotations();

        /// <summary>
        /// Copies an object into the list DTO type the service expects, property by property; null
        /// stays null (a new object at the top level).
        /// </summary>
        protected static TList GetListObj<TSource, TList>(TSource obj) where TList : class, new()
        {
            if (obj == null)
                return null;

            var result = new TList();
            obj.MapProperties(result);
            return result;
        }
    }
}
