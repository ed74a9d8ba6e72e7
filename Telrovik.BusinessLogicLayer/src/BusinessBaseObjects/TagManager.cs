using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    public class TagManager : ObjectManager<TagManager>
    {
        #region Fields

        private readonly PermissiveRepository<Tag> permissiveTagRepository;
        private readonly RepositoryTransactionFactory repositoryTransactionFactory;
        private IEnumerable<TagDto> cachedTags;

        #endregion


        #region Constructors

        public TagManager(PermissiveRepository<Tag> permissiveTagRepository
            , RepositoryTransactionFactory repositoryTransactionFactory)
        {
            this.permissiveTagRepository = permissiveTagRepository;
            this.repositoryTransactionFactory = repositoryTransactionFactory;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieves a collection of tag objects that have not been marked as deleted.
        /// </summary>
        /// <remarks>Use this method to obtain a list of active (non-deleted) tags from the repository.
        /// The result is cached until the tags are saved.</remarks>
        /// <returns>An enumerable collection of tag objects for tags that are not marked as deleted. The collection is empty if
        /// no such tags exist.</returns>
        public IEnumerable<TagDto> GetTags()
        {
            // The first result is kept for the lifetime of this instance; only a successful
            // SaveTags clears it.
            return cachedTags ?? (cachedTags = Mapper.Map<IEnumerable<TagDto>>(permissiveTagRepository.All().Where(t => !t.IsDeleted)));
        }

        /// <summary>
        /// Retrieves all available tags from the repository.
        /// </summary>
        /// <returns>An enumerable collection of tag objects representing all available tags. The collection will be empty if no
        /// tags are found.</returns>
        [RequiredFunction(new uint[] { FunctionConstants.StammdatenBearbeiten })]
        public IEnumerable<TagDto> GetAllTags()
        {
            return Mapper.Map<IEnumerable<TagDto>>(permissiveTagRepository.All());
        }

        /// <summary>
        /// Saves the specified collection of tags, updating existing tags and creating new ones as necessary.
        /// </summary>
        /// <remarks>Tags that exist in the repository but are not included in the provided collection
        /// will be deleted, or marked as deleted if they are still in use. Changes to the tags are committed within a transaction. This method also clears any cached
        /// tag data.</remarks>
        /// <param name="tags">A collection of tag objects to be saved. Each tag is either updated if it already exists in the
        /// repository or created as a new entry. Cannot be null.</param>
        [RequiredFunction(new uint[] { FunctionConstants.StammdatenBearbeiten })]
        public void SaveTags(IEnumerable<TagDto> tags)
        {
            // Validation runs before the transaction opens, so invalid input throws without
            // touching stored tags.
            ValidateTags(tags, permissiveTagRepository.All().Where(e => e.IsDeleted).ToList<TagDto>());

            using var repositoryTransaction = repositoryTransactionFactory.CreateRepositoryTransaction();
            var tagRepository = repositoryTransaction.GetPermissiveRepository<Tag>();

            var aufteilungRepo = repositoryTransaction.GetPermissiveRepository<Aufteilung>();
            var rechnungRepo = repositoryTransaction.GetPermissiveRepository<DataModels.Rechnung.Rechnung>();
            var planbuchungRepo = repositoryTransaction.GetPermissiveRepository<Planbuchung>();
            var forecastbuchungRepo = repositoryTransaction.GetPermissiveRepository<Forecastbuchung>();
            var istbuchungRepo = repositoryTransaction.GetPermissiveRepository<Istbuchung>();

            // Ids from each of the five booking and invoice sources are gathered so a removed tag
            // still referenced anywhere is kept and flagged rather than erased.
            var tagsInUse = aufteilungRepo.All().SelectMany(e => e.Tags.Select(t => t.Id)).Distinct()
                .Concat(rechnungRepo.All().SelectMany(e => e.Tags.Select(t => t.Id)).Distinct())
                .Concat(planbuchungRepo.All().SelectMany(e => e.Tags.Select(t => t.Id)).Distinct())
                .Concat(forecastbuchungRepo.All().SelectMany(e => e.Tags.Select(t => t.Id)).Distinct())
                .Concat(istbuchungRepo.All().SelectMany(e => e.Tags.Select(t => t.Id)).Distinct())
                .ToArray();

            var ids = tags.Select(t => t.Id).ToArray();
            var dbTags = new List<Tag>();
            // Any stored tag whose id is absent from the submitted list counts as removed,
            // including ones already flagged as deleted, so sending only active tags keeps flagged
            // ones flagged or erases them once unused.
            foreach (var tag in tagRepository.All().Where(t => !ids.Contains(t.Id)).ToArray())
            {
                if (tagsInUse.Contains(tag.Id))
                {
                    tag.IsDeleted = true;
                    dbTags.Add(tag);
                }
                else
                {
                    tagRepository.Delete(tag);
                }
            }

            foreach (var tag in tags)
            {
                // Id 0 marks a tag that has no stored row yet, so it is mapped to a fresh entity.
                if (tag.Id == 0)
                {
                    // ReSharper disable once PossibleMultipleEnumeration
                    dbTags.Add(Mapper.Map<Tag>(tag));
                }
                else
                {
                    // Single throws if a submitted nonzero id has no stored row, which aborts the
                    // save before anything is written.
                    var entity = tagRepository.All().Single(t => t.Id == tag.Id);
                    // ReSharper disable once PossibleMultipleEnumeration
                    dbTags.Add(Mapper.Map(tag, entity));
                }
            }

            // Flagged, new and edited entities are saved together in the transaction, so a failure
            // before commit leaves the stored tags unchanged.
            tagRepository.Save(dbTags);
            repositoryTransaction.Commit();
            // The cache is cleared only after a successful commit, so a failed save keeps serving
            // the previous active list.
            cachedTags = null;
        }

        #region Validation

        private static void ValidateTags(IEnumerable<TagDto> tags, IEnumerable<TagDto> deletedTags)
        {
            foreach (var tag in tags)
            {
                // The first tag with errors stops validation; later tags are not checked.
                var validationErrors = tag.GetValidationErrors();

                if (validationErrors.Any())
                    throw new DtoValidationException(validationErrors);
            }

            // Deleted tags take part so a new or renamed tag cannot reuse a name still held by a
            // flagged one, ignoring case. A group is a clash if it holds two different ids, or two
            // new tags (id 0), which share an id and would otherwise pass. Example: "Miete" id 4
            // and "miete" id 0 clash; "Miete" id 4 sent once and also stored as deleted does not.
            var duplicateTagNames = tags.Concat(deletedTags)
                .GroupBy(t => new { Name = t.Name.ToLower() })
                .Where(g => g.GroupBy(t => t.Id).Count() > 1 || g.Count(t => t.Id == 0) > 1)
                .Select(g => g.Key.Name).ToArray();

            if (duplicateTagNames.Any())
                throw new DtoValidationException("Name", "Die folgenden Namen wurden mehrfach vergeben: " + string.Join(", ", duplicateTagNames));
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets a collection of all tags that are currently active.
        /// </summary>
        /// <remarks>An active tag is defined as one that is not marked as deleted. The collection may
        /// be empty if no active tags exist.</remarks>
        public IEnumerable<Tag> GetAllActiveTags => permissiveTagRepository.All().Where(t => !t.IsDeleted).ToArray();

        #endregion
    }
}
