/*
 * Passes saved entities to event handlers, each wrapped with a flag that tells whether it was
 * newly created. The plain wrapper holds only the current entity, and its OldEntity and NewEntity
 * getters throw InvalidOperationException. The internal subclass built from an old and a new state
 * overrides both getters.
 */
namespace Telrovik.Repository.Events
{
    using DataModels.Base;
    using System.Collections.Generic;
    using System.Linq;

    public class EntitySavedEventArgs<T> : System.EventArgs where T : Minimal
    {
        internal EntitySavedEventArgs(IEnumerable<ChangedEntity> entities)
        {
            // ToArray copies the input once; there is no explicit null check here, so a null
            // sequence throws ArgumentNullException from LINQ.
            this.Entities = entities.ToArray();
        }

        public ICollection<ChangedEntity> Entities { get; }

        public class ChangedEntity
        {
            internal ChangedEntity(
                T entity,
                bool isNew)
            {
                this.Entity = entity ?? throw new System.ArgumentNullException(nameof(entity));
                this.IsNew = isNew;
            }

            public T Entity { get; }

            public virtual T OldEntity
            {
                get => throw new System.InvalidOperationException("Für das Objekt wurde kein Vorher/Nacher-Zustand ermittelt.");
            }

            public virtual T NewEntity
            {
                get => throw new System.InvalidOperationException("Für das Objekt wurde kein Vorher/Nacher-Zustand ermittelt.");
            }

            public bool IsNew { get; }
        }

        internal class ChangedEntityWithOldState : ChangedEntity
        {
            internal ChangedEntityWithOldState(
                T oldState,
                T newState)
                : base(newState, oldState == null)
            {
                this.OldEntity = oldState;
                this.NewEntity = newState;
            }

            public override T OldEntity { get; }

            public override T NewEntity { get; }
        }
    }
}
