/*
 * Decides whether a person may read, write or create entities, working from reflection over entity
 * types. A read check builds a DataRepository<> for the type and looks for the id in its query. A
 * write check runs in this order: the admin shortcut, then required-function attributes, then the
 * responsible or substitute ids, then a permission handler attribute, then the access control
 * list, and last a default permission attribute. GetIsWritableFunc turns the same write rules into
 * one OR-ed predicate compiled for a type. For writing and creating, types whose handler
 * implements IAlwaysEntityPermissionHandler<> are checked even for admins.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using LinqKit;

using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.Utils;

namespace Telrovik.Repository
{
	public class DataRepository : PermissiveRepository
	{
		#region specific

		/// <summary>
		/// Builds the closed DataRepository&lt;type&gt; for the given or current person and asks
		/// whether its All() query holds an entity with this id. A
		/// RequiredFunctionNotSatisfiedException counts as not readable; other exceptions
		/// propagate.
		/// </summary>
		public bool IsReadable(Type type, int id, Person person = null)
		{
			try
			{
				Type repo = typeof(DataRepository<>).MakeGenericType(type);
				dynamic instance = Activator.CreateInstance(repo, person ?? CurrentPerson);

				return ((IQueryable<EntityBase>)instance.All()).Any(e => e.Id == id);
			}
			catch (RequiredFunctionNotSatisfiedException)
			{
				return false;
			}
		}

		#endregion

		#region IsWritable

		public bool IsWritable(IEnumerable<EntityBase> entities)
		{
			// An administrator may write the whole batch without per-entity checks unless it holds
			// a type with an always-checked handler; such types are still checked for
			// administrators.
			if (CurrentPerson.IsAdmin && !entities.Any(e => IsAlwaysChecked(e.GetType())))
				return true;

			// Without the shortcut, the first entity that fails ends the check. An empty batch
			// passes, since no entity can fail.
			foreach (var entity in entities)
			{
				if (!IsWritable(entity, CurrentPerson))
					return false;
			}

			return true;
		}

		public bool IsWritable(EntityBase entity, Person person = null)
		{
			person = person ?? CurrentPerson;
			var permissionHandler = GetPermissionHandlerAttribute(entity.GetType());

			if ((permissionHandler == null ||
				 !AssemblyUtils.ImplementsGenericType(permissionHandler.HandlerType, typeof(IAlwaysEntityPermissionHandler<>))) &&
				person.IsAdmin)
			{

				return true;
			}


			// Both the stored original values and the current values must be writable, so an edit
			// can neither start from nor end in a state the person may not write. When no original
			// is found, only the current values are checked.
			var original = Context.GetOriginalEntity<EntityBase>(entity);

			bool originalWritable = original == null || InternalIsWritable(original, person);
			bool newWritable = InternalIsWritable(entity, person);

			return originalWritable && newWritable;
		}


		/// <summary>
		/// Has no admin shortcut. A required function that is not met vetoes everything; otherwise
		/// any one of the responsible, handler or access list grants is enough, and the default
		/// attribute decides last, false if absent.
		/// </summary>
		internal static bool InternalIsWritable(EntityBase entity, Person person)
		{
			Type type = entity.GetType();

			if (!SatisfiesRequiredFunctions(type, RequiredFunctionAttribute.AccessType.Write, person))
				return false;

			if (IsWritableBecauseOfReposibleOrSubstitute(entity, person))
				return true;

			if (IsWritableBecauseOfPermissionHandler(entity, person))
				return true;

			if (IsWritableBecauseOfAccessControlList(entity, person))
				return true;

			var defaultPermissionAttribute = type.GetCustomAttribute<DefaultPermissionAttribute>();

			return defaultPermissionAttribute?.CanWrite ?? false;
		}

		public Func<T, bool> GetIsWritableFunc<T>()
			where T : EntityBase
		{
			return InternalGetIsWritableFunc<T>(CurrentPerson);
		}

		internal static Func<T, bool> InternalGetIsWritableFunc<T>(Person person)
			where T : EntityBase
		{
			if (person.IsAdmin && !IsAlwaysChecked(typeof(T)))
				return e => true;

			if (!SatisfiesRequiredFunctions(typeof(T), RequiredFunctionAttribute.AccessType.Write, person))
				return e => false;

			// Starts from false and ORs each rule in. A type that matches no rule and has no
			// default write permission gets a func that rejects every entity.
			var predicate = PredicateBuilder.New<T>(false);

			if (typeof(IResponsible).IsAssignableFrom(typeof(T)))
			{
				predicate = predicate.Or(e => ((IResponsible)e).VerantwortlicherId == person.Id
					|| ((IResponsible)e).StellvertreterId == person.Id);
			}

			var permissionHandler = typeof(T).GetCustomAttribute<PermissionHandlerAttribute>();


			if (permissionHandler != null)
			{
				// The handler is created once here and captured, so every call of the returned
				// func uses this one instance.
				var handler = (IEntityPermissionHandler)Activator.CreateInstance(permissionHandler.HandlerType);

				predicate = predicate.Or(e => handler.IsWritable(e, person));
			}

			if (typeof(IAccessListControlled).IsAssignableFrom(typeof(T)))
			{
				// Reads AccessControlList directly; unlike IsWritableBecauseOfAccessControlList,
				// there is no loading by id when it is unset.
				predicate = predicate.Or(e =>
					((IAccessListControlled)e).AccessControlList.Persons
						.Any(p => p.PrincipalId == person.Id && p.Permission.HasFlag(PermissionAccess.Write))
					|| ((IAccessListControlled)e).AccessControlList.Groups
						.Any(g => g.Intermediates.Any(f => f.PersonId == person.Id && f.CanWrite)));
			}

			// Read once when the func is built. If CanWrite is true, this OR makes the func accept
			// every entity of T.
			bool defaultCanWrite = typeof(T).GetCustomAttribute<DefaultPermissionAttribute>()?.CanWrite ?? false;
			predicate = predicate.Or(e => defaultCanWrite);

			return predicate.Compile();
		}

		/// <summary>
		/// Entities that do not implement IResponsible never pass here.
		/// </summary>
		internal static bool IsWritableBecauseOfReposibleOrSubstitute(EntityBase entity, Person person)
		{
			IResponsible responsibleEntity = entity as IResponsible;

			if (responsibleEntity != null &&
				(responsibleEntity.VerantwortlicherId == person.Id
				|| responsibleEntity.StellvertreterId == person.Id))
			{
				return true;
			}

			return false;
		}

		internal static bool IsWritableBecauseOfPermissionHandler(EntityBase entity, Person person)
		{
			var permissionHandler = GetPermissionHandlerAttribute(entity.GetType());

			if (permissionHandler != null)
			{
				// The 'as' cast makes a handler type without IEntityPermissionHandler yield false,
				// while IsCreatableBecauseOfPermissionHandler casts directly and would throw
				// InvalidCastException.
				var handler = Activator.CreateInstance(permissionHandler.HandlerType) as IEntityPermissionHandler;

				if (handler != null)
				{
					return handler.IsWritable(entity, person);
				}
			}

			return false;
		}

		private static PermissionHandlerAttribute GetPermissionHandlerAttribute(Type type)
		{
			return type.GetCustomAttribute<PermissionHandlerAttribute>();
		}

		internal static bool IsAlwaysChecked(Type type)
		{
			var permissionHandler = GetPermissionHandlerAttribute(type);
			return permissionHandler != null &&
				AssemblyUtils.ImplementsGenericType(permissionHandler.HandlerType, typeof(IAlwaysEntityPermissionHandler<>));
		}

		internal static bool IsWritableBecauseOfAccessControlList(EntityBase entity, Person person)
		{
			IAccessListControlled accessListEntity = entity as IAccessListControlled;

			if (accessListEntity != null)
			{
				// Falls back to loading the list by its id through the helper when the navigation
				// property is null. A null result grants nothing.
				var aclAggregated = accessListEntity.AccessControlList ??
									AccessControlListHelper.Get(accessListEntity?.AccessControlListId);

				if (aclAggregated == null)
					return false;

				return aclAggregated.Persons.Any(p => p.PrincipalId == person.Id && p.Permission.HasFlag(PermissionAccess.Write))
					|| aclAggregated.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == person.Id && i.CanWrite));
			}

			return false;
		}

		#endregion

		#region CanCreate

		public bool CanCreate(Type type)
		{
			return InternalCanCreate(type, CurrentPerson);
		}

		/// <summary>
		/// Creation has no instance, so responsible ids and access lists cannot apply. Only the
		/// handler's CanCreate and the default attribute's CanCreate can grant it.
		/// </summary>
		internal static bool InternalCanCreate(Type type, Person person)
		{
			var permissionHandler = GetPermissionHandlerAttribute(type);

			if ((permissionHandler == null ||
				 !AssemblyUtils.ImplementsGenericType(permissionHandler.HandlerType, typeof(IAlwaysEntityPermissionHandler<>))) &&
				person.IsAdmin)
			{
				return true;
			}

			if (!SatisfiesRequiredFunctions(type, RequiredFunctionAttribute.AccessType.Write, person))
				return false;

			if (IsCreatableBecauseOfPermissionHandler(type, person))
				return true;

			var defaultPermissionAttribute = type.GetCustomAttribute<DefaultPermissionAttribute>();

			return defaultPermissionAttribute?.CanCreate ?? false;
		}

		internal static bool IsCreatableBecauseOfPermissionHandler(Type type, Person person)
		{
			var permissionHandler = type.GetCustomAttribute<PermissionHandlerAttribute>();

			if (permissionHandler != null)
			{
				var handler = (IEntityPermissionHandler)Activator.CreateInstance(permissionHandler.HandlerType);

				return handler.CanCreate(person);
			}

			return false;
		}

		#endregion

		#region helper methods

		/// <summary>
		/// Only attributes for the requested access count. All() on an empty sequence is true, so a
		/// type without such attributes passes. With inherit set, attributes on base classes count
		/// too.
		/// </summary>
		internal static bool SatisfiesRequiredFunctions(Type type, RequiredFunctionAttribute.AccessType access, Person person, bool inherit = true)
		{
			return type.GetCustomAttributes<RequiredFunctionAttribute>(inherit)
					   .Where(t => t.Access == access)
					   .All(f => f.SatisfiedBy(person));
		}
		#endregion
	}
}
