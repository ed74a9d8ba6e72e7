/*
 * Reads people and staff categories through permissive repositories and maps the results to DTOs.
 * The Person repository comes in through the constructor. The function filter loads active persons
 * first and checks each one in memory. Saving categories runs the permission check, then
 * validates, deletes, saves and commits in one repository transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Staff
{
    /// <summary>
    /// The persons other managers choose from. Deleted persons are left out; active persons are
    /// also not past their BefristetBis date.
    /// </summary>
    public partial class StaffManager : ObjectManager<StaffManager>
    {
        private readonly PermissiveRepository<Person> permissivePersonRepository;

        public StaffManager(PermissiveRepository<Person> permissivePersonRepository)
        {
            this.permissivePersonRepository = permissivePersonRepository;
        }

        public IQueryable<Person> People => permissivePersonRepository.All();

        /// <summary>
        /// A null BefristetBis means no end date. A person whose BefristetBis is today still counts
        /// as active, while yesterday's date excludes them.
        /// </summary>
        private IQueryable<Person> ActivePeople => People.Where(p => p.BefristetBis == null || p.BefristetBis >= DateTime.Today);

        public IEnumerable<PersonListDto> GetAllPersons()
        {
            return People.ToList<PersonListDto>().ToArray();
        }

        public IEnumerable<PersonListDto> GetAllActivePeople()
        {
            return ActivePeople.ToList<PersonListDto>().ToArray();
        }

        public IEnumerable<TDto> GetAllActivePeopleWithFunction<TDto>(Function function) where TDto : PersonListDto
        {
            var mapper = MapperFactory.Instance.GetMapper();
            // ToList loads all active persons before SatisfiesFunction filters them, so the
            // function check runs in memory on each loaded person.
            return ActivePeople.ToList()
                               .Where(p => p.SatisfiesFunction(function))
                               .Select(p => mapper.Map<TDto>(p))
                               .ToArray();
        }

        public IEnumerable<PersonalkategorieDto> GetPersonalkategories()
        {
            // Reads through a newly constructed repository, not the injected Person one, and
            // orders the result by Sortierung.
            return new PermissiveRepository<Personalkategorie>().All().OrderBy(k => k.Sortierung).ToList<PersonalkategorieDto>().ToArray();
        }

        /// <summary>
        /// The list is the complete set: stored categories missing from it are deleted, unless a
        /// part-time block still uses one.
        /// </summary>
        [Permissions.RequiredFunction(FunctionConstants.Personalverwaltung)]
        public void SavePersonalkategories(IEnumerable<PersonalkategorieDto> personalkategorien)
        {
            // Runs the attribute's entry check by hand, before the transaction opens or any
            // category is read.
            new Permissions.RequiredFunctionAttribute(FunctionConstants.Personalverwaltung).OnMethodEntry();
            using (var transaction = new RepositoryTransaction())
            {
                var repository = transaction.GetPermissiveRepository<Personalkategorie>();
                var ids = personalkategorien.Select(k => k.Id).ToArray();
                // Every stored category whose Id is not in the submitted list becomes a deletion
                // candidate.
                var deletions = repository.All().Where(k => !ids.Contains(k.Id)).ToArray();
                // Only the first candidate still referenced by a Teilzeitblock is reported.
                // Example: stored ids 1, 2, 3 and submitted id 1 make 2 and 3 candidates. If a
                // block uses 3, the exception names category 3 and nothing is deleted or saved.
                var used = deletions.FirstOrDefault(k => transaction.GetPermissiveRepository<Teilzeitblock>().All().Any(t => t.KategorieId == k.Id));
                if (used != null)
                    throw new DtoValidationException(string.Empty, $"Die Personalkategorie {used.Name} ist noch mindestens einem Zeitabschnitt zugeordnet.");

                repository.Delete(deletions);
                // Id 0 creates a new entity. Any other id maps onto the stored category, and
                // Single throws if that id is not stored.
                repository.Save(personalkategorien
                    .Select(dto => dto.Id == 0 ? Mapper.Map<Personalkategorie>(dto) : Mapper.Map(dto, repository.All().Single(k => k.Id == dto.Id)))
                    .ToArray());
                transaction.Commit();
            }
        }
    }
}
