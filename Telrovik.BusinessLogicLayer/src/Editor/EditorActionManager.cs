/*
 * Reads and saves the editor actions defined for an entity type, keyed by the type's ToString()
 * text. Reads go through a cache of entity arrays that are mapped to DTOs on every call. Saving
 * clears the cache, validates the submitted list, then replaces the type's stored actions in one
 * repository transaction: stored rows missing from the list are deleted, Id 0 entries are
 * inserted, and the rest are updated.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Editor;
using Telrovik.DataModels;
using Telrovik.DataModels.Editor;
using Telrovik.Repository;
using Telrovik.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using System.Data.Entity;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Editor
{
	public class EditorActionManager : ObjectManager<EditorActionManager>
	{
		private readonly PermissiveRepository<EditorAction> permissiveEditorActionRepository;
		private readonly RepositoryTransactionFactory repositoryTransactionFactory;

		public EditorActionManager(PermissiveRepository<EditorAction> permissiveEditorActionRepository, RepositoryTransactionFactory repositoryTransactionFactory)
		{
			this.permissiveEditorActionRepository = permissiveEditorActionRepository;
			this.repositoryTransactionFactory = repositoryTransactionFactory;
		}

		/// <summary>
		/// Entries stay until the next SaveEditorActions clears the whole cache.
		/// </summary>
		private readonly ConcurrentDictionary<string, IEnumerable<EditorAction>> cache = new ConcurrentDictionary<string, IEnumerable<EditorAction>>();
		private readonly object lockObject = new object();

		public IEnumerable<EditorActionDto> GetEditorActions(Type entityType)
		{
			return this.GetEditorActions(entityType.ToString());
		}

		public IEnumerable<EditorActionDto> GetEditorActions(Dto dto)
		{
			return this.GetEditorActions(dto.GetOriginalType().ToString());
		}

		private IEnumerable<EditorActionDto> GetEditorActions(string entityTypeString)
		{
			IEnumerable<EditorAction> editorActions;
			// Double-checked lookup: the first read runs without the lock, which the concurrent
			// dictionary allows, and the second check inside the lock keeps two threads from both
			// querying.
			if (!this.cache.TryGetValue(entityTypeString, out editorActions))
				lock (this.lockObject)
					if (!this.cache.TryGetValue(entityTypeString, out editorActions))
					{
						// delete scope not needed, no nullable properties
						editorActions = this.permissiveEditorActionRepository.All()
							// filter entity type
							.Where(e => e.EntityType == entityTypeString)
							// order by name
							.OrderBy(e => e.Name)
							.ToArray();
						// Inside the lock the key is known to be absent, so TryAdd adds the
						// materialized array and later callers skip the query.
						this.cache.TryAdd(entityTypeString, editorActions);
					}	

			// Mapping runs on each call, so callers get new DTOs rather than the cached entities.
			return this.Mapper.Map<IEnumerable<EditorActionDto>>(editorActions);
		}

		[RequiredFunction(FunctionConstants.BenutzerdefinierteAktionenBearbeiten)]
		public void SaveEditorActions(Dto dto, IEnumerable<EditorActionDto> editorActionDtos)
		{
			// Cleared first so the next read reloads from the repository; this happens even if
			// validation below throws.
			lock (this.lockObject)
				this.cache.Clear();

			var entityTypeString = dto.GetOriginalType().ToString();
			// Every submitted action is stamped with the owning type, overriding any EntityType
			// the caller set.
			foreach (var editorActionDto in editorActionDtos)
				editorActionDto.EntityType = entityTypeString;

			ValidateEditorActions(editorActionDtos);

			using var repositoryTransaction = this.repositoryTransactionFactory.CreateRepositoryTransaction();

			var editorActionRepository = repositoryTransaction.GetPermissiveRepository<EditorAction>();
			// Any stored action of this type whose Id is not in the submitted list is deleted, so
			// the list is the complete new set.
			var ids = editorActionDtos.Select(e => e.Id).ToArray();
			var toDelete = editorActionRepository.All()
				// delete scope not needed, no nullable properties
				.Where(e => e.EntityType == entityTypeString && !ids.Contains(e.Id))
				.ToArray();
			editorActionRepository.Delete(toDelete);

			var editorActions = new List<EditorAction>();
			foreach (var editorActionDto in editorActionDtos)
			{
				// Id 0 marks a new action; otherwise the stored row is loaded and the DTO's values
				// are mapped onto it, and Single throws if that Id is absent.
				if (editorActionDto.Id == 0)
					editorActions.Add(this.Mapper.Map<EditorAction>(editorActionDto));
				else
				{
					var existingEditorAction = editorActionRepository.All()
						// delete scope not needed, no nullable properties
						.Single(e => e.Id == editorActionDto.Id);
					var editorAction = this.Mapper.Map<EditorActionDto, EditorAction>(editorActionDto, existingEditorAction);
					editorActions.Add(editorAction);
				}
			}
			editorActionRepository.Save(editorActions);

			// Deletes and saves take effect only on Commit; if anything throws earlier, Commit is
			// never reached.
			repositoryTransaction.Commit();
		}

		/// <summary>
		/// Names are grouped by exact string equality. For example, two actions named "Export"
		/// raise one error listing Export, while "export" and "Export" count as distinct. After
		/// that, the first DTO with validation errors throws.
		/// </summary>
		private static void ValidateEditorActions(IEnumerable<EditorActionDto> editorActionDtos)
		{
			var duplicateNames = editorActionDtos
				.GroupBy(e => new { e.Name })
				.Where(g => g.Count() > 1)
				.Select(g => g.Key.Name)
				.ToArray();
			if (duplicateNames.Any())
				throw new DtoValidationException("Name", "Die folgenden Namen wurden mehrfach vergeben: " + string.Join(", ", duplicateNames));

			foreach (var editorActionDto in editorActionDtos)
			{
				var validationErrors = editorActionDto.GetValidationErrors();
				if (validationErrors.Any())
					throw new DtoValidationException(validationErrors);
			}
		}
	}
}
