/*
 * Adapts an entity-level handler to the entry-based handler interface. OnSave and OnDelete forward
 * the entry's entity only when it is a Minimal.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using Telrovik.DataAccessLayer.EventHandlers;
using Telrovik.DataModels.Base;

namespace Telrovik.DataAccessLayer.EventHandlers
{
    internal class EventHandlerProxy : IEventHandler
    {
        private readonly IEntityEventHandler modelEventHandler;

        public EventHandlerProxy(IEntityEventHandler modelEventHandler)
        {
            this.modelEventHandler = modelEventHandler;
        }

        public void OnSave(ObjectStateEntry entry, DbContext context)
        {
            // Entries whose entity is not a Minimal, including a null entity, are skipped without
            // any call or error.
            if (entry.Entity is Minimal minimal)
            {
                modelEventHandler.OnSave(minimal, context);
            }
        }

        public void OnDelete(ObjectStateEntry entry, DbContext context)
        {
            if (entry.Entity is Minimal minimal)
            {
                modelEventHandler.OnDelete(minimal, context);
            }
        }
    }
}
