using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Validation;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Telrovik.DataAccessLayer
{
    /// <summary>
    /// Manages event publication for repositories and subscription for event handlers.
    /// </summary>
    public class EventManager
    {
        private static readonly Lazy<EventManager> lazy = new Lazy<EventManager>(() => new EventManager());

        /// <summary>
        /// Caches per record type whether it carries NotifyOldValueAttribute, including inherited
        /// ones. Types that match no handler are not stored.
        /// </summary>
        private static readonly IDictionary<Type, bool> oldValueTypes = new Dictionary<Type, bool>();

        /// <summary>
        /// The instance.
        /// </summary>
        public static EventManager Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        private EventManager()
        {
        }

        /// <summary>
        /// Determines whether there are event handler methods with entity arguments that need the old value, because of a <see cref="NotifyOldValueAttribute"/>.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="entityTypes"></param>
        /// <returns></returns>
        private bool NeedsOldValue(Type type, params Type[] entityTypes)
        {
            // The match runs both ways, so a handler for a base type and a handler for a subtype
            // both count. With no handler entity types this always returns false.
            if (!entityTypes.Any(t => t.Implements(type) || type.Implements(t)))
            {
                return false;
            }
            lock (oldValueTypes)
            {
                if (!oldValueTypes.TryGetValue(type, out bool value))
                {
                    value = type.GetCustomAttributes(typeof(NotifyOldValueAttribute), true).Length > 0;
                    oldValueTypes.Add(type, value);
                }
                return value;
            }
        }

        /// <summary>
        /// Collects the <see cref="EntitiesChangedEventArgs"/> using all changed entities of the given <see cref="DbContext"/>.
        /// </summary>
        /// <param name="changedEntities"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        internal EntitiesChangedEventArgs CollectChanges(IEnumerable<ObjectStateEntry> changedEntities, CoreContext context)
        {
            // Returns null when nobody is subscribed; PublishChanges also returns early on no
            // subscribers, so that path never reads the null.
            if (EntitiesChanged == null)
            {
                return null;
            }
            IEnumerable<Type> invocationTypes = EntitiesChanged.GetInvocationList().Select(i => i.Method.DeclaringType);
            Type[] invocationEntityTypes;
            // Old values are only considered when every subscriber's declaring type has
            // EventEntityHandlerAttribute. If even one lacks it, the list stays empty and no
            // record gets old values.
            if (invocationTypes.All(t => t.CustomAttributes.Any(a => a.AttributeType == typeof(EventEntityHandlerAttribute))))
            {
                invocationEntityTypes = invocationTypes.Select(t => t.GetCustomAttribute<EventEntityHandlerAttribute>().GetEntityType(t)).Distinct().ToArray();
            }
            else
            {
                invocationEntityTypes = new Type[0];
            }

            // Grouping by runtime type means NeedsOldValue runs once per type, not per record.
            // ToArray runs the query now, while the context still holds the original values.
            return new EntitiesChangedEventArgs(changedEntities.GroupBy(e => e.Entity.GetType()).SelectMany(g =>
            {
                if (!NeedsOldValue(g.Key, invocationEntityTypes))
                {
                    return g.Select(e => new EntitiesChangedEventArgs.ChangedEntity(e.State, e.Entity));
                }
                else
                {
                    IEnumerable<EntitiesChangedEventArgs.ChangedEntity> changedEntitiesWithOldValue = g.Select(e => new EntitiesChangedEventArgs.ChangedEntityWithOldValue(e.State, e.Entity, context.GetOriginalEntity(e.Entity)));
                    return changedEntitiesWithOldValue;
                }
            }).ToArray());
        }

        /// <summary>
        /// Publish the changes and invokes event handlers.
        /// </summary>
        /// <param name="changes"></param>
        internal void PublishChanges(EntitiesChangedEventArgs changes)
        {
            if (EntitiesChanged == null)
            {
                return;
            }
            if (changes.HasChanges)
            {
                // Handlers run synchronously on the caller's thread, and an exception in one stops
                // the rest.
                EntitiesChanged?.Invoke(this, changes);
            }
        }

        /// <summary>
        /// Occurs when entities have been changed and the database was updated.
        /// </summary>
        public event EventHandler<EntitiesChangedEventArgs> EntitiesChanged;
    }
}
