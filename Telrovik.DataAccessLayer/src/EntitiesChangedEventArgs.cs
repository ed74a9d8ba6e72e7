/*
 * Event data listing changed entities, each paired with its Entity Framework state; a nested
 * subclass also keeps old and new values. Instances are created only inside the assembly, and the
 * internal HasChanges reports whether the list was non-empty when the arguments were built.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Telrovik.DataAccessLayer
{
    /// <summary>
    /// Событие изменений энтити
    /// </summary>
    public class EntitiesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Указывает, что энтити было изменено
        /// </summary>
        public class ChangedEntity
        {
            internal ChangedEntity(EntityState action, object entity)
            {
                Action = action;
                Entity = entity;
            }

            /// <summary>
            /// Объект, по которому произошло изменение
            /// </summary>
            public object Entity { get; }

            /// <summary>
            /// Добавлено\удалено\обновлено
            /// </summary>
            public EntityState Action { get; }
        }

        public class ChangedEntityWithOldValue : ChangedEntity
        {
            internal ChangedEntityWithOldValue(EntityState action, object entity, object oldValue) : base(action, entity)
            {
                // Taken together, the two branches always store oldValue in OldValue, and NewValue
                // holds the entity for every action except Deleted, where it stays null.
                if (action == EntityState.Deleted || action == EntityState.Unchanged)
                {
                    OldValue = oldValue;
                }
                if (action != EntityState.Deleted)
                {
                    OldValue = oldValue;
                    NewValue = entity;
                }
            }

            /// <summary>
            /// Старое значение.
            /// </summary>
            public object OldValue { get; }

            /// <summary>
            /// Новое значение.
            /// </summary>
            public object NewValue { get; }
        }

        internal EntitiesChangedEventArgs(IEnumerable<ChangedEntity> entities)
        {
            // A null sequence is rejected here, so Changes is never null.
            Changes = entities ?? throw new ArgumentNullException(nameof(entities));
            // Any() runs once at construction, so HasChanges does not follow later changes to a
            // lazy or mutable sequence, and that sequence is enumerated again by each reader of
            // Changes.
            HasChanges = Changes.Any();
        }

        /// <summary>
        /// Коллекция Add\Modified\Deleted объектов
        /// </summary>
        public IEnumerable<ChangedEntity> Changes { get; }

        internal bool HasChanges { get; }
    }
}
