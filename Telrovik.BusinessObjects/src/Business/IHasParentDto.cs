using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessObjects.Business
{
    /// <summary>
    /// An object in a hierarchy; ParentId is null at the top level.
    /// </summary>
    public interface IHasParentDto : IIdentifiable
    {
        int? ParentId { get; set; }
    }
}
