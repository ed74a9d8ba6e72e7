/*
 * Reads the Leistungstyp list and replaces it in bulk, storing each entry's Order from its
 * position in the submitted list. SaveLeistungstyps validates the whole list first. Inside one
 * repository transaction it then deletes stored entries whose ids are absent and refuses if a
 * Kostenträger still uses one of them. It maps new and existing entries with consecutive Order
 * values and saves them together before committing.
 */
#region Imports

using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.DataModels.Business;
using Telrovik.Repository;
using Telrovik.Shared;

#endregion

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    public class LeistungstypManager : ObjectManager<LeistungstypManager>
    {
        private readonly PermissiveRepository<Leistungstyp> permissiveLeistungstypRepository;
        private readonly PermissiveRepository<Kostenträger> kostenträgerRepository;

        public LeistungstypManager(PermissiveRepository<Leistungstyp> permissiveLeistungstypRepository, PermissiveRepository<Kostenträger> kostenträgerRepository)
        {
            this.permissiveLeistungstypRepository = permissiveLeistungstypRepository;
            this.kostenträgerRepository = kostenträgerRepository;
        }

        /// <summary>Gets all leistungstyps</summary>
        public IEnumerable<LeistungstypDto> GetLeistungstyps()
        {
            return permissiveLeistungstypRepository.All().OrderBy(e => e.Order).ToList<LeistungstypDto>()
                                                   .ToArray();
        }

        /// <summary>Updates the leistungstyps</summary>
        /// <param name="leistungstyps">The leistungstyps</param>
        [RequiredFunction(FunctionConstants.Administration)]
        public void SaveLeistungstyps(IEnumerable<LeistungstypDto> leistungstyps)
        {
            // Validation runs before the transaction opens, so a duplicate name or an invalid DTO
            // throws before anything is deleted or saved.
            ValidateLeistungstyps(leistungstyps);
            using (var scope = new RepositoryTransaction(true))
            {
                var scopedLeistungstypRepository = scope.GetPermissiveRepository<Leistungstyp>();

                // New entries carry Id 0, which matches no stored entity, so every stored
                // Leistungstyp missing from the list is marked for deletion; an empty list marks
                // them all.
                var ids = leistungstyps.Select(l => l.Id).ToArray();
                var toDelete =
                    scopedLeistungstypRepository.All().Where(e => !ids.Contains(e.Id)).ToArray();

                // Checks if a Kostenträger exists which uses a Leistungstyp that is in the toDeleteEntites
                CheckForKostenträger(toDelete.Select(e => e.Id));
                // Reached only when CheckForKostenträger found no Kostenträger using a deleted id;
                // otherwise it throws ObjectInUseException before Delete and Commit.
                scopedLeistungstypRepository.Delete(toDelete);

                var updateList = new List<Leistungstyp>();
                // Order counts over all entries, new and existing, so [existing A, new B, existing
                // C] gets Orders 0, 1, 2.
                var order = 0;
                foreach (var leistungstyp in leistungstyps)
                {
                    // For a new entry, Order is written onto the caller's DTO before mapping.
                    if (leistungstyp.Id == 0)
                    {
                        // insert new
                        leistungstyp.Order = order;
                        updateList.Add(Mapper.Map<Leistungstyp>(leistungstyp));
                        order++;
                        continue;
                    }
                    // Single throws if a non-zero id has no stored entity.
                    var toUpdate = scopedLeistungstypRepository.All().Single(e => e.Id == leistungstyp.Id);

                    var mapped = Mapper.Map(leistungstyp, toUpdate);
                    mapped.Order = order;
                    updateList.Add(mapped);
                    order++;
                }

                scopedLeistungstypRepository.Save(updateList);
                scope.Commit();
            }
        }

        private static void ValidateLeistungstyps(IEnumerable<LeistungstypDto> leistungstyps)
        {
            // Names are grouped by default string equality, so case and spaces count; [A, B, A]
            // reports A once.
            var doubledNames = leistungstyps.GroupBy(l => new { l.Name })
                                     .Where(g => g.Count() > 1)
                                     .Select(g => g.Key.Name).ToArray();

            if (doubledNames.Any())
            {
                throw new DtoValidationException("Name", "Die folgenden Namen wurden mehrfach vergeben: " + string.Join(", ", doubledNames));
            }

            // Throws on the first DTO with errors, so only that entry's errors reach the caller.
            foreach (var leistungstyp in leistungstyps)
            {
                var errors = leistungstyp.GetValidationErrors();
                if (errors.Any())
                {
                    throw new DtoValidationException(errors);
                }
            }
        }

        private void CheckForKostenträger(IEnumerable<int> toDeleteIds)
        {
            // Takes the Leistungstyp of the first Kostenträger whose LeistungstypId is among the
            // deleted ids; the message names only that one.
            var kostenträger = kostenträgerRepository.All()
                                               .Where(l => toDeleteIds.Any(d => d == l.LeistungstypId))
                                               .Select(l => l.Leistungstyp)
                                               .ToList<LeistungstypDto>().FirstOrDefault();
            if (kostenträger != null)
            {
                throw new ObjectInUseException(kostenträger,
                                               string.Format("Der Leistungstyp '{0}' kann nicht gelöscht werden, da noch mindestens eine Kostenträger diesen Leistungstyp verwendet.",
                                                             kostenträger));
            }
        }
    }
}
