using System;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Interfaces
{
    /// <summary>
    /// Entity that is only marked as deleted and stays in the database.
    /// </summary>
    public interface INotDeletable
    {
        DateTime? DeletedAt { get; set; }

        int? DeletedById { get; set; }

        Person DeletedBy { get; set; }
    }
}
