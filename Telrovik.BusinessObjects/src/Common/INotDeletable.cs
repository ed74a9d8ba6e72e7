using System;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// Objects that are only marked as deleted; DeletedAt is null while the object is active.
    /// </summary>
    public interface INotDeletable
    {
        DateTime? DeletedAt { get; set; }
        PersonListDto DeletedBy { get; set; }
    }
}
