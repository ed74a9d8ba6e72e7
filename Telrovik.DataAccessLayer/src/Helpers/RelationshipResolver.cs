/*
 * Recovers, for one tracked entity, the related entities its foreign keys pointed to before the
 * pending changes. For each EntityReference of the entry that has a referential constraint,
 * RelationshipInfo pairs the principal key names with the entry's original foreign key values to
 * form an EntityKey, and finds the matching navigation property. GetModifiedRelations maps changed
 * foreign key properties to navigation property names. GetOriginalKey and GetOriginalValue return
 * the old key or entity, preferring tracked instances and rebuilding deleted ones from their
 * original values.
 */
using FastMember;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Reflection;
using System;

namespace Telrovik.DataAccessLayer.Helpers
{
	internal class RelationshipResolver
	{
		private readonly ObjectContext context;
		private readonly ObjectStateEntry entry;
		/// <summary>
		/// Holds the unevaluated iterator from GetRelationshipInfos, so every use walks the related
		/// ends and metadata again.
		/// </summary>
		private IEnumerable<RelationshipInfo> relationshipInfos;

		public RelationshipResolver(ObjectContext context, ObjectStateEntry entry)
		{
			this.context = context;
			this.entry = entry;
		}

		public IEnumerable<string> GetModifiedRelations(IEnumerable<string> modifiedProperties)
		{
			// Example: if CustomerId changed and is the foreign key behind the navigation property
			// Customer, the result contains "Customer". Grouping by name drops duplicates when
			// several key properties of one relationship changed, and references without a
			// resolved navigation property are skipped.
			return modifiedProperties.SelectMany(p => RelationshipInfos.Where(i => i.Property != null && i.KeyProperties.Contains(p))).GroupBy(i => i.Property.Name).Select(g => g.Key);
		}

		public EntityKey GetOriginalKey(string relationshipName)
		{
			// Single throws when no relationship, or more than one, has that name.
			return RelationshipInfos.Single(i => i.Name == relationshipName).EntityKey;
		}

		public object GetOriginalValue(string propertyName)
		{
			// Looks the relationship up by navigation property name; a null key means a foreign
			// key part was originally null, so there was no related entity.
			var entityKey = RelationshipInfos.Single(i => i.Property?.Name == propertyName).EntityKey;

			if (entityKey == null)
			{
				return null;
			}

			return GetEntity(entityKey);
		}

		private IEnumerable<RelationshipInfo> RelationshipInfos
		{
			get
			{
				if (relationshipInfos == null)
				{
					relationshipInfos = GetRelationshipInfos(entry);
				}
				return relationshipInfos;
			}
		}

		private IEnumerable<RelationshipInfo> GetRelationshipInfos(ObjectStateEntry entry)
		{
			foreach (var end in entry.RelationshipManager.GetAllRelatedEnds().OfType<EntityReference>())
			{
				if (RelationshipInfo.TryGetRelationshipInfo(entry, end, out var info))
				{
					yield return info;
				}
			}
		}

		private struct RelationshipInfo
		{
			public static bool TryGetRelationshipInfo(ObjectStateEntry entry, EntityReference reference, out RelationshipInfo relationshipInfo)
			{
				var relationshipSet = (AssociationSet)reference.RelationshipSet;
				var targetEnd = relationshipSet.AssociationSetEnds[reference.TargetRoleName];
				var entitySet = targetEnd.EntitySet;
				var constraint = relationshipSet.ElementType.Constraint;

				// Relationships without a referential constraint have no foreign key values to
				// build a key from, so they are skipped.
				if (constraint == null)
				{
					relationshipInfo = default;

					return false;
				}
				// Pairs each principal key property name with the entry's original value of the
				// matching dependent property, in constraint order.
				var keyPairs = constraint.FromProperties.Zip(constraint.ToProperties, (f, t) => new KeyValuePair<string, object>(f.Name, entry.OriginalValues[t.Name]));
				EntityKey entityKey;

				// A DBNull in any key part yields no key rather than a partial one.
				if (keyPairs.Any(kv => kv.Value is DBNull))
				{
					entityKey = null;
				}
				else
				{
					// The set name is the container name, a dot and the entity set name.
					entityKey = new EntityKey(entitySet.EntityContainer.Name + "." + entitySet.Name, keyPairs);
				}

				PropertyInfo property = null;

				// Prefers the CLR property recorded in the role's metadata. Otherwise it looks for
				// the navigation property on the entry's object-space type whose relationship type
				// has the association's name, and leaves property null if none matches.
				if (constraint.ToRole.MetadataProperties.TryGetValue("ClrPropertyInfo", false, out var metadataProperty))
				{
					property = (PropertyInfo)metadataProperty.Value;
				}
				else
				{
					// GetObjectType unwraps a proxy type, so the lookup uses the mapped entity
					// class name.
					var entityType = ObjectContext.GetObjectType(entry.Entity.GetType());

					if (entry.ObjectStateManager.MetadataWorkspace.TryGetItem<EntityType>(entityType.FullName, DataSpace.OSpace, out var edmType))
					{
						var propertyName = edmType.NavigationProperties.FirstOrDefault(p => p.RelationshipType.Name == relationshipSet.ElementType.Name)?.Name;

						if (propertyName != null)
						{
							property = entityType.GetProperty(propertyName);
						}
					}
				}

				// Dependent-side property names, which GetModifiedRelations matches against the
				// modified property names.
				var keyProperties = constraint.ToProperties.Select(p => p.Name);

				relationshipInfo = new RelationshipInfo(reference.RelationshipName, entityKey, property, keyProperties);

				return true;
			}

			private RelationshipInfo(string name, EntityKey entityKey, PropertyInfo property, IEnumerable<string> keyProperties)
			{
				// Assigning default first lets the struct constructor set its auto-properties.
				this = default(RelationshipInfo);
				Name = name;
				EntityKey = entityKey;
				Property = property;
				KeyProperties = keyProperties;
			}

			public string Name { get; }
			public EntityKey EntityKey { get; }
			public PropertyInfo Property { get; }
			public IEnumerable<string> KeyProperties { get; }
		}

		private object GetEntity(EntityKey entityKey)
		{
			// A tracked instance wins: a deleted one comes back as a copy rebuilt from original
			// values, and any other tracked state is returned as is. An untracked key is loaded by
			// GetObjectByKey, which throws if no such entity exists.
			if (entry.ObjectStateManager.TryGetObjectStateEntry(entityKey, out var stateEntry))
			{
				if (stateEntry.State.HasFlag(System.Data.Entity.EntityState.Deleted))
				{
					return GetOriginalEntityCopy(stateEntry);
				}
				return stateEntry.Entity;
			}
			else
			{
				return context.GetObjectByKey(entityKey);
			}
		}

		private object GetOriginalEntityCopy(ObjectStateEntry entry)
		{
			var type = entry.Entity.GetType();
			// Requires a parameterless constructor on the entity type.
			var copy = Activator.CreateInstance(type);
			var accessor = TypeAccessor.Create(type);
			var modified = entry.GetModifiedProperties().ToArray();

			// Modified writable members take their original values, with DBNull turned into null;
			// the rest are copied from the current instance.
			foreach (var m in accessor.GetMembers().Where(m => m.CanWrite))
			{
				if (modified.Contains(m.Name))
				{
					accessor[copy, m.Name] = entry.OriginalValues[m.Name] is DBNull ? null : entry.OriginalValues[m.Name];
				}
				else
				{
					accessor[copy, m.Name] = accessor[entry.Entity, m.Name];
				}
			}

			return copy;
		}
	}
}
