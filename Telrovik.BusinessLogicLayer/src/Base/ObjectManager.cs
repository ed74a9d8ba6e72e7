/*
 * Saves, restores and deletes entities for derived managers through a PermissiveRepository. A save
 * branches on the DTO id. Zero maps the DTO onto a new entity. Any other id loads the stored
 * entity, checks its ModifiedAt against the DTO, and maps onto it. A soft-deleted entity is
 * restored only when the DTO clears DeletedAt and the current person has the Administration
 * function; otherwise it is refused. Failures surface as DtoValidationException,
 * TelrovikSecurityException, ConcurrencyException or EntityNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.Repository;
using Telrovik.Repository.Exceptions;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Base
{
	/// <summary>
	/// Base for managers that save, delete and restore entities through a PermissiveRepository,
	/// turning mapping, validation and permission failures into DtoValidationException or
	/// TelrovikSecurityException.
	/// </summary>
	public class ObjectManager<TManager> : Manager<TManager>
		where TManager : ObjectManager<TManager>
	{
		/// <summary>
		/// Passes extra checks without a reference action and leaves every other option null.
		/// </summary>
		protected TEntity SaveEntity<TDto, TEntity>(TDto dto, PermissiveRepository<TEntity> repository, Func<TEntity, IEnumerable<ValidationError>> additionalChecks)
			where TDto : Dto
			where TEntity : EntityBase
		{
			return SaveEntity(dto, repository, null, additionalChecks);
		}

		/// <summary>
		/// referenceAction sets references after mapping, and an ArgumentOutOfRangeException it
		/// throws becomes a validation error on that parameter. queryFunc shapes the query that
		/// loads an existing entity. resolveFunc picks the runtime destination type. beforeMap runs
		/// before mapping.
		/// </summary>
		protected TEntity SaveEntity<TDto, TEntity>(TDto dto, PermissiveRepository<TEntity> repository, Action<TEntity, TDto> referenceAction = null, Func<TEntity, IEnumerable<ValidationError>> additionalChecks = null, Func<IQueryable<TEntity>, IQueryable<TEntity>> queryFunc = null, Func<TDto, Type> resolveFunc = null, Action<TEntity, TDto> beforeMap = null)
			where TDto : Dto
			where TEntity : EntityBase
		{
			TEntity entity;

			bool isUndelete;
			if (dto.Id != 0)
			{
				entity = MapDtoToExistingEntity(dto, repository, queryFunc, resolveFunc, beforeMap, out isUndelete);
			}
			else
			{
				entity = CreateNewEntityFromDto(dto, resolveFunc, beforeMap);
				isUndelete = false;
			}

			// An undelete returns the stored entity without mapping. Reference actions and extra
			// checks are therefore skipped, and only the cleared deletion fields are saved.
			if (!isUndelete)
			{
				if (referenceAction != null)
				{
					try
					{
						referenceAction(entity, dto);
					}
					catch (ArgumentOutOfRangeException ex)
					{
						throw new DtoValidationException(ex.ParamName, ex.Message);
					}
				}

				if (additionalChecks != null)
				{
					var errors = additionalChecks(entity).ToArray();
					if (errors.Any())
						throw new DtoValidationException(errors);
				}
			}
			try
			{
				// Missing permission (SecurityException) and entity validation
				// (DbEntityValidationException) are rethrown as the layer's own exception types.
				// The security exception also carries the entity.
				repository.Save(entity);

				return entity;
			}
			catch (SecurityException ex)
			{
				throw new TelrovikSecurityException(ex.Message, entity);
			}
			catch (DbEntityValidationException ex)
			{
				throw new DtoValidationException(ex);
			}
		}

		private TEntity MapDtoToExistingEntity<TDto, TEntity>(TDto dto, PermissiveRepository<TEntity> repository, 
			Func<IQueryable<TEntity>, IQueryable<TEntity>> queryFunc, Func<TDto, Type> resolveFunc, Action<TEntity, TDto> beforeMap, out bool isUndelete)
			where TDto : Dto 
			where TEntity : EntityBase
		{
			var query = repository.All().WithId(dto.Id);
			if (queryFunc != null)
				query = queryFunc(query.IncludeReferences<TEntity, TDto>());
			var entity = query.SingleOrDefault();

			if (entity == null)
				throw new EntityNotFoundException(typeof(TEntity), dto.Id);
			var entityBase = entity as EntityBase;
			// This check runs before the deletion check, so a stale DTO fails with a concurrency
			// error even when the entity is deleted.
			CheckConcurrentModification(entityBase, dto);

			if (entity is Telrovik.DataModels.Interfaces.INotDeletable deletable && deletable.DeletedAt.HasValue)
			{
				// The DTO is cast to the business-objects INotDeletable, so a DTO for a deletable
				// entity must implement it or the cast throws InvalidCastException.
				if (!((Telrovik.BusinessObjects.Common.INotDeletable)dto).DeletedAt.HasValue && repository.CurrentPerson.SatisfiesFunction(Functions.Administration))
				{
					(deletable.DeletedAt, deletable.DeletedById) = (null, null);
					isUndelete = true;
					return entity;
				}

				throw new InvalidOperationException("Gelöschte Objekte können nicht verändert werden. Sie müssen erst wiederhergestellt werden.");
			}

			isUndelete = false;

			dto.ExpectValid();
			beforeMap?.Invoke(entity, dto);

			try
			{
				if (resolveFunc != null)
					return (TEntity) Mapper.Map(dto, entity, typeof(TDto), resolveFunc(dto));
				return Mapper.Map(dto, entity);
			}
			catch (AutoMapperMappingException ex)
			{
				throw new DtoValidationException(ex.MemberMap.DestinationName, ex.InnerException.Message);
			}
		}

		private TEntity CreateNewEntityFromDto<TDto, TEntity>(TDto dto, Func<TDto, Type> resolveFunc, Action<TEntity, TDto> beforeMap)
			where TDto : Dto
			where TEntity : EntityBase
		{
			dto.ExpectValid();
			// beforeMap receives null as the entity because none exists yet, so callbacks must
			// handle that.
			beforeMap?.Invoke(null, dto);

			try
			{
				if (resolveFunc != null)
					return (TEntity)Mapper.Map(dto, typeof(TDto), resolveFunc(dto));
				return Mapper.Map<TEntity>(dto);
			}
			catch (AutoMapperMappingException ex)
			{
				// When the mapping signals a missing value with ArgumentNullException, the error
				// uses the standard RequiredAttribute message naming the member.
				var message = ex.InnerException is ArgumentNullException
					? new System.ComponentModel.DataAnnotations.RequiredAttribute().FormatErrorMessage(ex.MemberMap.DestinationName)
					: ex.InnerException?.Message;
				throw new DtoValidationException(ex.MemberMap.DestinationName, message);
			}
		}

		/// <summary>
		/// Used for hierarchical entities. Before the normal save, it restores the ancestor chain
		/// when the save will undelete the entity itself, so the restored entity does not stay
		/// below a deleted parent.
		/// </summary>
		protected TEntity SaveEntity<TDto, TEntity, TParent>(TDto dto, PermissiveRepository<TEntity> repository, Action<TEntity, TDto> referenceAction = null, 
			Func<TEntity, IEnumerable<ValidationError>> additionalChecks = null, Func<IQueryable<TEntity>, IQueryable<TEntity>> queryFunc = null, 
			Func<TDto, Type> resolveFunc = null, Action<TEntity, TDto> beforeMap = null)
			where TDto : Dto
			where TEntity : EntityBase, IParent<TParent>
			where TParent : TEntity, IParent<TParent>, Telrovik.DataModels.Interfaces.INotDeletable
		{
			if (repository == null)
				throw new ArgumentNullException(nameof(repository));

			UndeleteParents<TDto, TEntity, TParent>(dto, repository);
			return SaveEntity(dto, repository, referenceAction, additionalChecks, queryFunc, resolveFunc, beforeMap);
		}

		protected void CheckConcurrentModification(EntityBase entity, Dto dto)
		{
			if (dto is IHasChangeData withChanges)
				CheckConcurrentModification(entity, withChanges.ModifiedAt);
		}

		protected void CheckConcurrentModification(EntityBase entity, DateTime modifiedAt)
		{
			// The PersonListDto mapping of ModifiedBy is only done when the stamps differ, that
			// is, only when the exception is about to be thrown.
			if (entity.ModifiedAt != modifiedAt)
				CheckConcurrentModification(entity.ModifiedAt, modifiedAt, Mapper.Map<PersonListDto>(entity.ModifiedBy));
		}

		protected static void CheckConcurrentModification(DateTime actual, DateTime expected, PersonListDto modifiedBy)
		{
			if (actual != expected)
				throw new ConcurrencyException(actual, modifiedBy);
		}

		private static void UndeleteParents<TDto, TEntity, TParent>(TDto dto, PermissiveRepository<TEntity> repository)
			where TDto : Dto
			where TEntity : EntityBase, IParent<TParent>
			where TParent : TEntity, IParent<TParent>, Telrovik.DataModels.Interfaces.INotDeletable
		{
			if (dto.Id == 0)
				return;

			var entity = repository.All().WithId(dto.Id).SingleOrDefault();
			if (entity == null)
				throw new EntityNotFoundException(typeof(TEntity), dto.Id);

			// Uses the same condition as the undelete branch of MapDtoToExistingEntity: the stored
			// entity is deleted, the DTO is not, and the current person has Administration.
			// Otherwise nothing changes.
			if (!(entity is Telrovik.DataModels.Interfaces.INotDeletable deletable && deletable.DeletedAt.HasValue && !((Telrovik.BusinessObjects.Common.INotDeletable)dto).DeletedAt.HasValue
				&& repository.CurrentPerson.SatisfiesFunction(Functions.Administration)))
			{
				return;
			}

			var toUndelete = new List<TParent>();
			// Walks Parent links up to the root. For a chain child → A → B the list holds A, then
			// B. Every ancestor is cleared, deleted or not, and all are saved in one call.
			for (var parent = (IParent<TParent>)entity; parent.Parent != null; parent = parent.Parent)
			{
				toUndelete.Add(parent.Parent);
			}

			foreach (var element in toUndelete)
			{
				element.DeletedAt = null;
				element.DeletedById = null;
			}

			repository.Save(toUndelete);
		}

		/// <summary>
		/// Returns true only after actually restoring. It returns false for a new DTO, an entity
		/// that is not deleted, or a DTO that still carries DeletedAt. Single throws when no entity
		/// has the id.
		/// </summary>
		protected bool Undelete<TDto, TEntity>(TDto dto, PermissiveRepository<TEntity> repository, out TEntity entity)
			where TDto : Dto, Telrovik.BusinessObjects.Common.INotDeletable
			where TEntity : EntityBase, Telrovik.DataModels.Interfaces.INotDeletable
		{
			entity = null;

			if (dto.Id == 0)
				return false;

			// Builds p => p.DeletedAt.HasValue as an expression, so the query reads only the flag
			// instead of loading the entity.
			var paramExp = Expression.Parameter(typeof(TEntity), "p");
			if (!repository
				.All()
				.WithId(dto.Id)
				.Select(Expression.Lambda<Func<TEntity, bool>>(
					Expression.Property(Expression.Property(paramExp, nameof(Telrovik.DataModels.Interfaces.INotDeletable.DeletedAt)), nameof(Nullable<DateTime>.HasValue)),
					paramExp))
				.Single())
				return false;

			if (dto.DeletedAt.HasValue)
				return false;

			entity = repository.All().WithId(dto.Id).Single();
			(entity.DeletedAt, entity.DeletedById) = (null, null);
			repository.Save(entity);
			return true;
		}

		protected void DeleteEntity<T>(int id, PermissiveRepository<T> repository, Func<IQueryable<T>, IQueryable<T>> queryFunc = null)
			where T : EntityBase
		{
			if (repository == null)
				throw new ArgumentNullException(nameof(repository));

			var query = repository.All().WithId(id);
			if (queryFunc != null)
				query = queryFunc(query);
			var entity = query.SingleOrDefault();

			if (entity == null)
				throw new EntityNotFoundException(typeof(T), id);

			try
			{
				repository.Delete(entity);
			}
			catch (Exception ex)
			{
				// Only EntityNotWritableException is translated, with a message that depends on
				// whether one or several entities were refused. All other exceptions propagate
				// unchanged.
				if (ex is EntityNotWritableException notWritableEx)
				{
					throw new TelrovikSecurityException(notWritableEx.Entities.Count == 1
							? "Für das Löschen eines Objekts fehlt Ihnen die Berechtigung."
							: "Sie sind nicht berechtigt einige Objekte und deren untergeordnete Objekte zu löschen.",
						notWritableEx.Entities);
				}

				throw;
			}
		}
	}
}
