using System;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// Editor of an allocation; each kind of allocation has its own editor naming its kind.
    /// </summary>
    internal abstract class UmlageEditor : EditorViewModel<UmlageDto, UmlageEditorDto>
    {
        protected UmlageEditor(int id) : base(id)
        {
        }

        /// <summary>
        /// The kind of allocation, which the service needs to load the right DTO.
        /// </summary>
        protected abstract UmlagePreviewDto.UmlageArt Type { get; }

        /// <summary>
        /// The editor for the given kind of allocation.
        /// </summary>
        public static UmlageEditor GetEditor(UmlagePreviewDto.UmlageArt art, int id)
        {
            switch (art)
            {
                case UmlagePreviewDto.UmlageArt.KoppelumlageResUmlageMat:
                    return new VariableKStKStUmlageEditor(id);
                default:
                    throw new ArgumentOutOfRangeException(nameof(art), art, "Für diese Umlageart gibt es keinen Editor.");
            }
        }

        /// <summary>
        /// The basis of a new allocation; the service needs it to offer the right objects.
        /// </summary>
        public BasisDto Basis { get; set; }

        protected override Func<int, UmlageEditorDto> Get => id => Service.Instance.Client.GetUmlage(new UmlagePreviewDto { Id = id, Art = Type, Basis = Basis });

        protected override int SaveInternal()
        {
            return Service.Instance.Client.SaveUmlage(SourceObject);
        }

        protected override void Delete()
        {
            Service.Instance.Client.DeleteUmlage(SourceObject);
        }
    }
}
