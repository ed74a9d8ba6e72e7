/*
 * Reads and replaces the set of tags through a permission-aware repository. GetTags and
 * GetAllActiveTags read non-deleted tags from the injected repository, and GetTags maps them to
 * DTOs. SaveTags treats the incoming list as the full desired set. It validates names and each
 * DTO, then works within one repository transaction. It soft-deletes stored tags whose ids are
 * absent, adds tags with id 0, and maps the rest onto their stored models, saving all of them in
 * one call before the commit.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
	public class TagManager : ObjectManager<TagManager>
	{
		private readonly PermissiveRepository<Tag> permissiveTagRepository;
		private readonly RepositoryTransactionFactory repositoryTransactionFactory;

		public TagManager(
			PermissiveRepository<Tag> permissiveTagRepository,
			RepositoryTransactionFactory repositoryTransactionFactory)
		{
			this.permissiveTagRepository = permissiveTagRepository;
			this.repositoryTransactionFactory = repositoryTransactionFactory;
		}

		[RequiredFunction(new uint[] { 3330u })]
		public IEnumerable<TagDto> GetTags()
		{
			var tags = permissiveTagRepository.All().Where((t) => !t.IsDeleted);

			return Mapper.Map<IEnumerable<TagDto>>(tags);
		}

		[RequiredFunction(new uint[] { 3330u })]
		public void SaveTags(IEnumerable<TagDto> tags)
		{
			ValidateTags(tags);

			var transaction = repositoryTransactionFactory.CreateRepositoryTransaction();
			var tagRepo = transaction.GetPermissiveRepository<Tag>();

			var ids = tags.Select(t => t.Id).ToArray();
			var modelsToUpdate = new List<Tag>();

			// Every stored tag whose id is missing from the incoming list is flagged deleted,
			// including ones already flagged; e.g. stored 1,2,3 with incoming 1,3,0 marks 2.
			var tagsToDelete = tagRepo.All().Where((t) => !ids.Contains(t.Id));

			foreach (var tag in tagsToDelete)
			{
				tag.IsDeleted = true;
				modelsToUpdate.Add(tag);
			}

			foreach (var tag in tags)
			{
				if (tag.Id == 0)
				{
					modelsToUpdate.Add(Mapper.Map<Tag>(tag));
					continue;
				}

				// Single throws if no stored tag has this id.
				var model = tagRepo.All().Single((t) => t.Id == tag.Id);
				var mappedModel = Mapper.Map(tag, model);

				modelsToUpdate.Add(mappedModel);
			}

			tagRepo.Save(modelsToUpdate);

			transaction.Commit();
		}

		private static void ValidateTags(IEnumerable<TagDto> tags)
		{
			// Duplicate names are checked before per-DTO validation, so one exception lists every
			// repeated name.
			var duplicateGroups = tags.GroupBy(t => new ComparisonWrapper<string>(t.Name)).Where((g) => g.Count() > 1);
			var duplicateValues = duplicateGroups.Select((g) => g.Key.Name).ToArray();

			if (duplicateValues.Any())
			{
				throw new DtoValidationException("Name", "Die folgenden Namen wurden mehrfach vergeben: " + string.Join(", ", duplicateValues));
			}

			foreach (var tag in tags)
			{
				var errors = tag.GetValidationErrors();

				if (errors.Any())
				{
					throw new DtoValidationException(errors);
				}
			}
		}

		public IEnumerable<Tag> GetAllActiveTags =>
			permissiveTagRepository.All().Where((t) => !t.IsDeleted).ToArray();
	}
}
