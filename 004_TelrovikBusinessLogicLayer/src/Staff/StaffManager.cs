using System;
using System.Collections.Generic;
using System.Linq;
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
    public class StaffManager : Manager<StaffManager>
    {
        private readonly PermissiveRepository<Person> permissivePersonRepository;

        public StaffManager(PermissiveRepository<Person> permissivePersonRepository)
        {
            this.permissivePersonRepository = permissivePersonRepository;
        }

        public IQueryable<Person> People => permissivePersonRepository.All();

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
            return ActivePeople.ToList()
                               .Where(p => p.SatisfiesFunction(function))
                               .Select(p => mapper.Map<TDto>(p))
                               .ToArray();
        }
    }
}
