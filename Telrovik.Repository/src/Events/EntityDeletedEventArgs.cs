/*
 * Passes a batch of deleted entities to event handlers; a null sequence is rejected.
 */
namespace Telrovik.Repository.Events
{
    using Telrovik.DataModels.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class EntityDeletedEventArgs<T> : EventArgs where T : Minimal
    {
        internal EntityDeletedEventArgs(IEnumerable<T> entities)
        {
            if (entities == null)
            {
                throw new ArgumentNullException(nameof(entities));
            }

            // ToArray enumerates the sequence once and keeps a copy, so a lazy query is not re-run
            // each time a handler reads Entities.
            this.Entities = entities.ToArray();
        }

        public ICollection<T> Entities { get; }
    }
}
