using System;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Base
{
    /// <summary>
    /// Stored object that records who created and last modified it and when.
    /// </summary>
    [Serializable]
    public abstract class EntityBase : Minimal
    {
        public DateTime CreatedAt { get; set; }

        public int? CreatedById { get; set; }

        [field: NonSerialized]
        public virtual Person CreatedBy { get; set; }

        public DateTime ModifiedAt { get; set; }

        public int? ModifiedById { get; set; }

        [field: NonSerialized]
        public virtual Person ModifiedBy { get; set; }
    }
}
