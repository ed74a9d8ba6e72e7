/*
 * Generic data access for entities of type T over a CoreContext. Queries filter soft-deleted rows
 * according to a DeletedScope. Saves and deletes first reject redirected users, then run the
 * overridable write-permission check, then stage changes in the context and commit them. When the
 * repository belongs to a RepositoryTransaction, the commit is skipped and the staged changes stay
 * in the transaction's context. Entities implementing INotDeletable are only marked deleted, while
 * others are removed together with their access control list and history rows. The static Saved
 * and Deleted events are fed from EventManager.EntitiesChanged, which is hooked on the first
 * subscription and unhooked once neither event has handlers.
 */
using Telrovik.DataAccessLayer;
using Telrovik.DataAccessLayer.Helpers;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.Repository.Events;
using Telrovik.Repository.Exceptions;
using Telrovik.Utils;
using Telrovik.Utils.Linq;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.Repository
{
	[EventEntityHandler(0)]
	public class PermissiveRepository<T> : PermissiveRepository where T : Minimal
	{
		// --- Konstruktoren ---

		public PermissiveRepository() { }

		/// <summary>
		/// Set only by the internal constructor. While it is non-null, SaveChanges returns without
		/// writing, so Save and Delete only stage changes in the shared context.
		/// </summary>
		private readonly RepositoryTransaction transaction;

		/// <summary>
		/// Binds the repository to the transaction's context, so its reads and staged writes share
		/// one context with the transaction.
		/// </summary>
		internal PermissiveRepository(RepositoryTransaction transaction) : base(transaction.Context)
		{
			this.transaction = transaction ?? throw new ArgumentNullException(nameof(transaction));
		}

		// --- Abfragen ---

		protected virtual IQueryable<T> Source => Context.Set<T>();

		/// <summary>
		/// Hook applied by All and AllOfType. Overrides can add further filters, and the base
		/// version applies only the deleted-row filter.
		/// </summary>
		protected virtual IQueryable<TSub> QueryWrapper<TSub>(IQueryable<TSub> query, DeletedScope deletedScope) where TSub : T
			=> ExcludeDeleted(query, deletedScope);

		/// <summary>
		/// DeletedScope.Exclude always filters and IncludeIfAdmin filters only for a non-admin
		/// current person. Any other scope returns the query unchanged. The filter itself has no
		/// effect for types that do not implement INotDeletable.
		/// </summary>
		protected static IQueryable<TSub> ExcludeDeleted<TSub>(IQueryable<TSub> query, DeletedScope deletedScope) where TSub : T
		{
			// The local function reassigns the captured query parameter, and that parameter is
			// what gets returned.
			void Exclude() => query = query.ExcludeDeleted(true);

			switch (deletedScope)
			{
				case DeletedScope.Exclude:
					Exclude();
					break;

				case DeletedScope.IncludeIfAdmin:
					// The current person is read when the query is built, so an admin also
					// receives soft-deleted rows.
					if (!PersonProvider.CurrentPerson.IsAdmin)
						Exclude();
					break;
			}

			return query;
		}

		// Liefern aller Datenobjekte eines bestimmten Typs
		public IQueryable<T> All(DeletedScope deletedScope = DeletedScope.Exclude)
			=> QueryWrapper(Source, deletedScope);

		public IQueryable<T> AllNoTracking(DeletedScope deletedScope = DeletedScope.Exclude)
			=> All(deletedScope).AsNoTracking();

		/// <summary>
		/// OfType narrows the set before the wrapper runs, so the deleted filter is built over
		/// TSub.
		/// </summary>
		public IQueryable<TSub> AllOfType<TSub>(DeletedScope deletedScope = DeletedScope.Exclude) where TSub : T
			=> QueryWrapper(Source.OfType<TSub>(), deletedScope);

		// Holen eines bestimmten Datenobjektes

		public T Get(int id, DeletedScope deletedScope = DeletedScope.Exclude)
			=> All(deletedScope).WithId(id).SingleOrDefault();

		// --- Speichern ---

		public void Save(T entity) => Save(new T[] { entity });

		/// <summary>
		/// The single-entity and params overloads route through this virtual method, while
		/// SaveAndDetach calls the private overload directly and bypasses it.
		/// </summary>
		public virtual void Save(IEnumerable<T> set) => Save(set, false);

		/// <summary>
		/// Order matters here. Permissions are checked before anything is staged, and new entities
		/// are added to the set. ACLs are attached to new entities before the commit so they are
		/// written in the same SaveChanges. Detaching happens only after the write.
		/// </summary>
		private void Save(IEnumerable<T> set, bool detach)
		{
			CheckUserRedirection();
			CheckWritePermissions(set);

			SetStates(set);
			CreateACL(set.OfType<IAccessListControlled>());

			SaveChanges();

			// After detaching, the context no longer tracks the saved objects, although callers
			// still hold them.
			if (detach)
				Detach(set);
		}

		public virtual void SaveAndDetach(IEnumerable<T> set) => Save(set, true);

		public void Save(T entity, params T[] otherEntities) => Save(new T[] { entity }.Concat(otherEntities));

		// Speichern von Datenobjekten in der Datenbank
		[DebuggerStepThrough]
		private void SaveChanges()
		{
			// Inside a transaction nothing is written here, and the staged changes remain in the
			// transaction's context.
			if (transaction != null)
				return;

			if (PersonProvider.IsRedirected)
				throw new RedirectedUserCannotWriteException();

			try
			{
				// With WriteChangeData on (the default), the current person's id is passed to the
				// context's SaveChanges overload.
				if (WriteChangeData)
					Context.SaveChanges(CurrentPerson.Id);
				else
					Context.SaveChanges();
			}
			catch (DbUpdateException e) when (e.InnerException?.InnerException is SqlException)
			{
				// Only update failures whose second inner exception is a SqlException reach this
				// point. The SQL message is logged and the original exception is rethrown
				// unchanged.
				Trace.TraceWarning(e.InnerException.InnerException.Message);
				throw;
			}
			catch (DbEntityValidationException ex)
			{
				// Each failing property of each entity is logged as one warning naming the entity,
				// property and message, and then the exception is rethrown.
				foreach (DbEntityValidationResult validationErrors in ex.EntityValidationErrors)
				{
					foreach (DbValidationError validationError in validationErrors.ValidationErrors)
					{
						Trace.TraceWarning("[{0}] {1}: {2}", validationErrors.Entry.Entity, validationError.PropertyName,
							validationError.ErrorMessage);
					}
				}
				throw;
			}
		}
		#region Detach

		protected void Detach(IEnumerable<object> entities)
		{
			foreach (object entity in entities)
				Detach(entity);
		}

		protected void Detach(object entity)
		{
			ObjectContext context = ((IObjectContextAdapter)Context).ObjectContext;

			// The ObjectStateManager is checked first because ObjectContext.Detach throws for an
			// entity the context is not tracking, so untracked entities are skipped.
			context.ObjectStateManager.TryGetObjectStateEntry(entity, out ObjectStateEntry stateEntry);

			if (stateEntry != null)
				context.Detach(entity);
		}

		#endregion
		/// <summary>
		/// Only entities with Id 0 are added to the set and so become inserts. Entities that
		/// already have an Id are left to whatever tracking they already have.
		/// </summary>
		protected void SetStates(IEnumerable<T> models) =>
			Context.Set<T>().AddRange(models.Where(m => m.Id == 0));

		protected void CreateACL(IEnumerable<IAccessListControlled> models)
		{
			// A new AccessControlList is created only for new entities that have neither an ACL id
			// nor an ACL object, so an existing or preassigned ACL is never replaced.
			foreach (IAccessListControlled model in models.Where(m => m.Id == 0 && m.AccessControlListId == 0 && m.AccessControlList == null))
				model.AccessControlList = new AccessControlList();
		}

		protected void CheckWritePermissions(T entity) => CheckWritePermissions(new List<T> { entity });

		/// <summary>
		/// The base implementation accepts every entity. Derived repositories can override it, and
		/// Save and Delete call it before anything is staged.
		/// </summary>
		protected virtual void CheckWritePermissions(IEnumerable<T> entities) { }

		// --- Löschen ---

		public void Delete(T entity) => Delete(new T[] { entity });

		/// <summary>
		/// Redirection is checked even for empty input, while a null or empty set returns without
		/// saving. For INotDeletable types each entity gets DeletedAt and DeletedById and is saved
		/// as an update. Otherwise the entity's ACL and history rows are removed and the entity
		/// itself is removed from the set.
		/// </summary>
		public virtual void Delete(IEnumerable<T> set)
		{
			CheckUserRedirection();

			if (set == null || !set.Any())
				return;

			CheckWritePermissions(set);

			if (typeof(INotDeletable).IsAssignableFrom(typeof(T)))
			{
				foreach (INotDeletable entity in set.OfType<INotDeletable>())
					SetDeletedMark(entity);
			}
			else
			{
				CleanupAttached(set);
				Context.Set<T>().RemoveRange(set);
			}

			SaveChanges();
		}

		public void Delete(T entity, params T[] otherEntities) => Delete(new T[] { entity }.Concat(otherEntities));

		/// <summary>
		/// Raises ConditionalDeleting with the predicate and then runs a set-based delete through
		/// DeleteWhere, limited to the rows that All(IncludeIfAdmin) exposes. Types implementing
		/// INotDeletable are rejected with an exception before any of this happens.
		/// </summary>
		public virtual void Delete(Expression<Func<T, bool>> predicate)
		{
			if (AssemblyUtils.Implements<INotDeletable>(typeof(T)))
				throw new InvalidOperationException("Löschen mit Prädikat kann nur für Objekte ausgeführt werden, die INotDeletable implementieren.");

			ConditionalDeleting?.Invoke(this, new EntityConditionalDeletingEventArgs<T>(predicate));

			Context.DeleteWhere(predicate, All(DeletedScope.IncludeIfAdmin));
		}

		/// <summary>
		/// Save and Delete call this first so nothing is staged for a redirected user. SaveChanges
		/// repeats the check with its own exception type.
		/// </summary>
		private static void CheckUserRedirection()
		{
			if (PersonProvider.IsRedirected)
				throw new InvalidOperationException("Sie können keine Änderungen an Daten vornehmen, solange Sie unter einem anderen Benutzer arbeiten.");
		}

		public virtual void Update(Expression<Func<T, bool>> predicate, Expression<Func<T, T>> updateFactory)
		{
			// ConditionalUpdating handlers see the predicate and the update factory before the
			// bulk update runs.
			ConditionalUpdating?.Invoke(this, new EntityConditionalUpdatingEventArgs<T>(predicate, updateFactory));

			Context.UpdateWhere(predicate, updateFactory);
		}

		/// <summary>
		/// This method and the Insert methods below pass straight to the context, with no
		/// redirection, permission or deleted-row checks.
		/// </summary>
		public virtual int UpdateJoin<TSource>(IQueryable<TSource> source, Expression<Func<TSource, T>> updateFactory, Expression<Func<TSource, T>> joinExpression, Expression<Func<T, bool>> predicate = null)
			=> Context.Update(source, updateFactory, joinExpression, predicate);

		public virtual int Insert<TSource, TInsert>(IQueryable<TSource> source, Expression<Func<TSource, TInsert>> expression) where TInsert : T, new()
			=> Context.Insert(source, expression);

		public virtual int InsertRelation<TSource, TRelation>(IQueryable<TSource> source, Expression<Func<T, IEnumerable<TRelation>>> relation, Expression<Func<TSource, T>> startKeySelector, Expression<Func<TSource, TRelation>> endKeySelector)
			=> Context.InsertRelation(source, relation, startKeySelector, endKeySelector);

		#region Events

		/// <summary>
		/// Static per closed generic type, like the events, so each T tracks its own EventManager
		/// subscription.
		/// </summary>
		private static bool eventManagerSubscribed;

		public static event EventHandler<EntitySavedEventArgs<T>> Saved
		{
			add
			{
				// The hook is made before the handler is added, and repeated subscriptions do not
				// hook it twice.
				SubscribeEventManager();
				InnerSaved += value;
			}
			remove
			{
				InnerSaved -= value;
				// The EventManager is unhooked only once no Saved or Deleted handlers remain.
				UnsubscribeEventManager();
			}
		}

		private static event EventHandler<EntitySavedEventArgs<T>> InnerSaved;

		/// <summary>
		/// Raised directly by Update. Unlike Saved, it does not go through the EventManager.
		/// </summary>
		public static event EventHandler<EntityConditionalUpdatingEventArgs<T>> ConditionalUpdating;

		public static event EventHandler<EntityDeletedEventArgs<T>> Deleted
		{
			add
			{
				SubscribeEventManager();
				InnerDeleted += value;
			}
			remove
			{
				InnerDeleted -= value;
				UnsubscribeEventManager();
			}
		}

		private static event EventHandler<EntityDeletedEventArgs<T>> InnerDeleted;

		public static event EventHandler<EntityConditionalDeletingEventArgs<T>> ConditionalDeleting;

		private static void SubscribeEventManager()
		{
			if (!eventManagerSubscribed)
			{
				EventManager.Instance.EntitiesChanged += OnEntitiesChanged;
				eventManagerSubscribed = true;
			}
		}

		private static void UnsubscribeEventManager()
		{
			// The hook is removed only when both inner events are empty, so removing the last
			// Saved handler keeps it while Deleted handlers remain.
			if (eventManagerSubscribed && InnerSaved == null && InnerDeleted == null)
			{
				EventManager.Instance.EntitiesChanged -= OnEntitiesChanged;
				eventManagerSubscribed = false;
			}
		}

		/// <summary>
		/// Splits one batch of changes into notifications for T, building each list only when that
		/// event has handlers and raising it only when at least one entity matches. Example: one
		/// added T, one modified T with an old value and one deleted T give Saved two entries (the
		/// added one flagged new, the modified one as an old/new pair) and Deleted one. Both events
		/// are raised with a null sender.
		/// </summary>
		private static void OnEntitiesChanged(object sender, EntitiesChangedEventArgs args)
		{
			if (InnerSaved != null)
			{
				var entities = args.Changes.Where(e => e.Action != EntityState.Deleted && e.Entity is T).Select(e =>
				{
					// Changes that carry an old value become an old/new pair, while the others
					// record whether they were added.
					if (e is EntitiesChangedEventArgs.ChangedEntityWithOldValue update)
						return new EntitySavedEventArgs<T>.ChangedEntityWithOldState((T)update.OldValue, (T)update.NewValue);

					return new EntitySavedEventArgs<T>.ChangedEntity((T)e.Entity, e.Action == EntityState.Added);
				}).ToArray();

				if (entities.Any())
					InnerSaved(null, new EntitySavedEventArgs<T>(entities));
			}

			if (InnerDeleted != null)
			{
				var entities = args.Changes.Where(e => e.Action == EntityState.Deleted && e.Entity is T).Select(e =>
				{
					// For deletions the old value is reported when present, otherwise the entity
					// itself.
					if (e is EntitiesChangedEventArgs.ChangedEntityWithOldValue deletion)
						return (T)deletion.OldValue;

					return (T)e.Entity;
				}).ToArray();

				if (entities.Any())
					InnerDeleted(null, new EntityDeletedEventArgs<T>(entities));
			}
		}

		#endregion
	}

	/// <summary>
	/// Holds the context and the cleanup and deletion-mark helpers used by
	/// PermissiveRepository&lt;T&gt;.
	/// </summary>
	public abstract class PermissiveRepository
	{
		// --- Konstruktoren ---

		protected PermissiveRepository() { }

		protected PermissiveRepository(CoreContext context) => this.context = context;

		private readonly CoreContext context;

		// --- Eigenschaften und private Hilfsmethoden ---

		public bool WriteChangeData { get; set; } = true;

		/// <summary>
		/// Without an injected context, every access asks ContextFactory, so each operation uses
		/// whatever context the factory returns at that moment.
		/// </summary>
		protected CoreContext Context => context ?? ContextFactory.GetContext();

		/// <summary>
		/// Stages removal of each entity's AccessControlList and, when an id is set, its
		/// EntityHistory. Taking a non-generic IEnumerable lets it accept any entity set.
		/// </summary>
		protected void CleanupAttached(System.Collections.IEnumerable set)
		{
			foreach (object entity in set)
			{
				if (entity is IAccessListControlled acl)
				{
					var acSet = Context.Set<AccessControlList>();
					var ac = acSet.Find(acl.AccessControlListId);
					acSet.Remove(ac);
				}

				if (entity is DataModels.Historization.IKeepsHistory hist)
				{
					if (hist.EntityHistoryId.HasValue)
					{
						var histSet = Context.Set<DataModels.Historization.EntityHistory>();
						var h = histSet.Find(hist.EntityHistoryId);
						histSet.Remove(h);
					}
				}
			}
		}

		/// <summary>
		/// Stamps local time and the current person's id only. The caller's SaveChanges writes the
		/// change.
		/// </summary>
		protected void SetDeletedMark(INotDeletable entity)
		{
			entity.DeletedAt = DateTime.Now;
			entity.DeletedById = CurrentPerson.Id;
		}
		#region PersonProvider

		/// <summary>
		/// Virtual, so a repository can supply a person other than the provider's current one for
		/// deletion marks and change data.
		/// </summary>
		public virtual DataModels.Staff.Person CurrentPerson => PersonProvider.CurrentPerson;

		#endregion
		#region Reflection

		/// <summary>
		/// Uses the factory's context directly, because a static member has no repository context.
		/// </summary>
		public static IEnumerable<(Type ParentType, System.Reflection.PropertyInfo PropertyInfo)> GetHistorizedProperties(Type propertyType)
			=> ContextFactory.GetContext().GetHistorizedProperties(propertyType);

		#endregion
	}
}
