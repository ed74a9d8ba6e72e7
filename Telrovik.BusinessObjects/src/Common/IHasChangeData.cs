using System;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// Who created and last changed the object, and when. ModifiedAt also serves to detect a
    /// concurrent change.
    /// </summary>
    public interface IHasChangeData
    {
        DateTime? CreatedAt { get; set; }
        PersonListDto CreatedBy { get; set; }
        DateTime ModifiedAt { get; set; }
        PersonListDto ModifiedBy { get; set; }
    }
}
