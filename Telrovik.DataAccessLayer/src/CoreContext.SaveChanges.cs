/*
 * Runs every save through one pipeline. It detects changes, stamps creator and modifier and writes
 * history when a person id is given, then lets handler classes of this assembly react to each
 * added, modified or deleted entity and relationship. Handler types are found once by reflection,
 * and new instances are created for each save; only those that received at least one entry get
 * their after-save call. Changes for the event manager are collected before the base save and
 * published after it and after the after-save handlers.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;
using Telrovik.DataAccessLayer.EventHandlers;
using Telrovik.DataModels.Base;

namespace Telrovik.DataAccessLayer
{
    public partial class CoreContext
    {
        /// <summary>
        /// Handler types of this assembly, in name order, so the Z... handlers run last.
        /// </summary>
        private static readonly Type[] handlerTypes = typeof(CoreContext).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition
                        && (t.IsDefined(typeof(HandledEntityAttribute), false) || t.IsDefined(typeof(HandledRelationshipAttribute), false)))
            .OrderBy(t => t.Name, StringComparer.Ordinal)
            .ToArray();

        /// <summary>
        /// Saves without writing who changed the entities.
        /// </summary>
        public override int SaveChanges() => SaveChanges(null);

        /// <summary>
        /// Saves and records the given person as creator or modifier of the changed entities.
        /// </summary>
        public int SaveChanges(int? currentUserId)
        {
            // DetectChanges runs first so the state entries reflect edits made to plain objects.
            // The entries are read only once, so entities that handlers add are saved but neither
            // handled nor historized.
            ChangeTracker.DetectChanges();
            var objectContext = ((IObjectContextAdapter)this).ObjectContext;
            var entries = objectContext.ObjectStateManager
                .GetObjectStateEntries(EntityState.Added | EntityState.Modified | EntityState.Deleted)
                .ToArray();
            var entityEntries = entries.Where(e => !e.IsRelationship && e.Entity != null).ToArray();

            if (currentUserId.HasValue)
            {
                var now = DateTime.Now;
                WriteChangeData(entityEntries, currentUserId.Value, now);
                WriteHistory(entityEntries, currentUserId.Value, now);
            }

            // Handlers get the person id, which is null for the parameterless overload; the set
            // records which of them were called.
            var handlers = handlerTypes.Select(t => CreateHandler(t, currentUserId)).ToList();
            var called = new HashSet<object>();

            foreach (var entry in entityEntries)
            {
                var entityType = ObjectContext.GetObjectType(entry.Entity.GetType());
                // A handler applies when the type resolved from its attribute is assignable from
                // the entity type, so handlers for a base type see derived entities too; a
                // matching handler must implement IEventHandler or the cast throws.
                foreach (var handler in handlers.Where(h => h.GetType().GetCustomAttributes<HandledEntityAttribute>()
                             .Any(a => a.GetType(a.EntityType).IsAssignableFrom(entityType))).ToArray())
                {
                    OnEntry((IEventHandler)handler, entry);
                    called.Add(handler);
                }
                // Handlers named on the entity type itself, inherited attributes included, run
                // through a new EventHandlerProxy per entry and take no part in the after-save
                // calls.
                foreach (var attribute in entityType.GetCustomAttributes<EntityEventHandlerAttribute>(true))
                {
                    var proxy = (IEventHandler)Activator.CreateInstance(typeof(EventHandlerProxy<>).MakeGenericType(attribute.HandlerType), this);
                    OnEntry(proxy, entry);
                }
            }

            // Every relationship entry is offered to each handler once per
            // HandledRelationshipAttribute it carries; such a handler must implement
            // IRelationshipEventHandler.
            foreach (var entry in entries.Where(e => e.IsRelationship))
            {
                foreach (var handler in handlers)
                {
                    foreach (var attribute in handler.GetType().GetCustomAttributes<HandledRelationshipAttribute>())
                    {
                        if (OnRelationship(objectContext, (IRelationshipEventHandler)handler, attribute, entry))
                        {
                            called.Add(handler);
                        }
                    }
                }
            }

            // Changes are collected before the base save, while the entries still carry their
            // states and values.
            var changes = EventManager.Instance.CollectChanges(entityEntries, this);
            var result = base.SaveChanges();

            // After-save calls follow the name order of the handler types.
            foreach (var handler in handlers.Where(called.Contains).OfType<IHandlesAfterSaveChanges>())
            {
                handler.OnAfterSaveChanges();
            }
            if (changes != null)
            {
                EventManager.Instance.PublishChanges(changes);
            }
            return result;
        }

        private static void OnEntry(IEventHandler handler, ObjectStateEntry entry)
        {
            if (entry.State == EntityState.Deleted)
                handler.OnDelete(entry);
            else
                handler.OnSave(entry);
        }

        /// <summary>
        /// Calls the handler if the entry is a link of the attribute's navigation property; the
        /// source is the end that holds the property.
        /// </summary>
        private static bool OnRelationship(ObjectContext objectContext, IRelationshipEventHandler handler, HandledRelationshipAttribute attribute, ObjectStateEntry entry)
        {
            // The attribute's CLR type is looked up in the object metadata and mapped to its
            // conceptual type, where the navigation property and its association are defined.
            var workspace = objectContext.MetadataWorkspace;
            var oType = workspace.GetItem<EntityType>(attribute.EntityType.FullName, DataSpace.OSpace);
            var cType = (EntityType)workspace.GetEdmSpaceType(oType);
            var navigationProperty = cType.NavigationProperties.FirstOrDefault(p => p.Name == attribute.Property.Name);
            // The entry must belong to the same association as the navigation property; otherwise
            // the handler is not called and false is returned.
            if (navigationProperty == null || !(entry.EntitySet is AssociationSet set) || set.ElementType != navigationProperty.RelationshipType)
                return false;

            // A deleted link has only original values, so its keys are read from them; each
            // association end is a column holding an EntityKey.
            var record = entry.State == EntityState.Deleted ? (System.Data.Common.DbDataRecord)entry.OriginalValues : entry.CurrentValues;
            var sourceKey = (EntityKey)record[record.GetOrdinal(navigationProperty.FromEndMember.Name)];
            var targetKey = (EntityKey)record[record.GetOrdinal(navigationProperty.ToEndMember.Name)];
            // The end entities are resolved only if the handler reads them.
            var source = new Lazy<object>(() => sourceKey.GetObject(objectContext));
            var target = new Lazy<object>(() => targetKey.GetObject(objectContext));

            if (entry.State == EntityState.Deleted)
                handler.OnDelete(entry, sourceKey.GetId(), source, targetKey.GetId(), target);
            else
                handler.OnSave(entry, sourceKey.GetId(), source, targetKey.GetId(), target);
            return true;
        }

        /// <summary>
        /// Constructors are tried as (DbContext, int?), then (DbContext), then parameterless,
        /// public or not. Parameter types must match exactly, and when none exists, creation
        /// throws.
        /// </summary>
        private object CreateHandler(Type type, int? currentUserId)
        {
            var withUser = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(DbContext), typeof(int?) }, null);
            if (withUser != null)
                return withUser.Invoke(new object[] { this, currentUserId });
            var withContext = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(DbContext) }, null);
            if (withContext != null)
                return withContext.Invoke(new object[] { this });
            return Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Stamps creation and modification time and person on new and changed entities.
        /// </summary>
        private static void WriteChangeData(IEnumerable<ObjectStateEntry> entries, int currentUserId, DateTime now)
        {
            // A new entity gets the same time and person as both creator and modifier, a changed
            // one only as modifier; types not derived from EntityBase are left alone.
            foreach (var entry in entries.Where(e => e.State != EntityState.Deleted))
            {
                if (entry.Entity is EntityBase entity)
                {
                    if (entry.State == EntityState.Added)
                    {
                        entity.CreatedAt = now;
                        entity.CreatedById = currentUserId;
                    }
                    entity.ModifiedAt = now;
                    entity.ModifiedById = currentUserId;
                }
            }
        }
    }
}
