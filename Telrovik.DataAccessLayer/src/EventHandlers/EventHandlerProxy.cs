/*
 * Adapts a model-level entity handler to IEventHandler. Each proxy creates its own T and passes
 * each entry's Minimal entity on, together with the DbContext given at construction.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using Telrovik.DataModels.Base;

namespace Telrovik.DataAccessLayer.EventHandlers {
    internal class EventHandlerProxy<T> : IEventHandler where T : IEntityEventHandler, new() {
        private readonly IEntityEventHandler modelEventHandler;
        private readonly DbContext context;

        public EventHandlerProxy(DbContext context) {
            modelEventHandler = new T();
            this.context = context;
        }

        public void OnSave(ObjectStateEntry entry) {
            // Entries whose Entity is not a Minimal are dropped silently, and so are entries whose
            // Entity is null.
            if (entry.Entity is Minimal minimal) {
                modelEventHandler.OnSave(minimal, context);
            }
        }

        public void OnDelete(ObjectStateEntry entry) {
            if (entry.Entity is Minimal minimal) {
                modelEventHandler.OnDelete(minimal, context);
            }
        }
    }
}
