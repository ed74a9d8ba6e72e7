/*
 * Fills list DTOs from entity queries: entities are loaded with their references, mapped through
 * the shared mapper and given a per-entity write flag, and the list gets its reports and create
 * permission, taken from the arguments or looked up for the entity type. For
 * access-list-controlled entities and a non-admin current person, each loaded entity's access list
 * is first replaced by one holding only that person's entries before mapping.
 */
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Common;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessLogicLayer.Reporting;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.DataModels.Base;
using Telrovik.Repository;
using System.Linq.Expressions;
using DelegateDecompiler;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.BusinessLogicLayer.Base
{
    static class ListDtoExtensions
    {
        /// <summary>
        /// With a null query, Objects is left untouched and only the metadata is set.
        /// </summary>
        public static T With<T, TDto, TRepo>(this T listDto, IQueryable<TRepo> list = null, bool? canCreate = null, IEnumerable<ReportDto> reports = null) where T : ListDto<TDto>
            where TDto : Dto
            where TRepo : EntityBase
        {
            if (list != null)
            {
                listDto.Objects = GetDtos<TRepo, TDto>(list);
            }

            listDto.SetMetadata<TRepo>(canCreate, reports);

            return listDto;
        }

        public static T AddRange<T, TDto, TRepo>(this T listDto, IQueryable<TRepo> list) where T : ListDto
            where TDto : Dto
            where TRepo : EntityBase
        {
            // Creates the list on first use, then appends, so repeated calls accumulate across
            // queries.
            if (listDto.List == null)
            {
                listDto.List = new List<MinimalDto>();
            }
            listDto.List.AddRange(GetDtos<TRepo, TDto>(list));
            return listDto;
        }

        public static ListDto<TDto> With<TDto, TRepo>(this ListDto<TDto> listDto, IQueryable<TRepo> list, bool? canCreate = null, IEnumerable<ReportDto> reports = null) where TDto : Dto
            where TRepo : EntityBase
        {
            return With<ListDto<TDto>, TDto, TRepo>(listDto, list, canCreate, reports);
        }

        public static void SetMetadata<TRepo>(this ListDto listDto, bool? canCreate =null, IEnumerable<ReportDto> reports = null)
        {
            // A non-null argument wins; an empty reports sequence counts as given and is kept, not
            // replaced by the lookup.
            listDto.Reports = reports?.ToList() ?? GetReports<TRepo>();
            
            listDto.CanCreate = canCreate ?? GetCanCreate<TRepo>();
        }

        private static IEnumerable<TDto> GetDtos<TRepo, TDto>(IQueryable<TRepo> list) where TRepo : EntityBase
            where TDto : Dto
        {
             // Keys the loaded entities by Id; ToDictionary throws if two rows share an id.
             var idMap = list.IncludeReferences<TRepo, TDto>().ToDictionary(e => e.Id);
            // Handle IAccessListControlled. Everything else is just a normal DTO Map.
            if (list is IQueryable<IAccessListControlled> acLists)
            {
                var person = PersonProvider.CurrentPerson;
                if (!person.IsAdmin)
                {
                    var currentPersonId = person.Id;
                    // A second query fetches, per entity, the person entries whose principal is
                    // the current person and, across all groups, the intermediates for that
                    // person.
                    var aclPortions = acLists.Select(e => new
                    {
                        Id = e.Id,
                        // Only for current user (Person)
                        AccessListPersons
                            = e.AccessControlList.Persons.Where(p => p.PrincipalId == currentPersonId),
                        // Only for current user (Group)
                        AccessListIntermediates
                            = e.AccessControlList.Groups.SelectMany(g => g.Intermediates.Where(i => i.PersonId == currentPersonId))
                    }).ToDictionary(e => e.Id, e => new AccessControlList
                    {
                        Persons = e.AccessListPersons.ToArray(),
                        Groups = new []{ new AccessListGroup
                        {
                            // All matching intermediates go into one synthetic group, so the split
                            // into separate groups is lost in the trimmed list.
                            Intermediates = e.AccessListIntermediates.ToArray()
                        }}
                    });
                    foreach (var aclPortion in aclPortions)
                    {
                        // Assigns the trimmed list onto the already loaded entity, so the write
                        // check and the mapper below see only the current person's entries.
                        var acl = (IAccessListControlled)idMap[aclPortion.Key];
                        acl.AccessControlList = aclPortion.Value;
                    }
                }
            }


            var isWritableFunc = new DataRepository().GetIsWritableFunc<TRepo>();
            var dtos = MapperFactory.Instance.GetMapper().Map<List<TDto>>(idMap.Values);
            foreach (var dto in dtos)
            {
                // Looks the entity up by the DTO's Id, so each mapped DTO must carry the Id of the
                // entity it came from.
                dto.IsWritable = isWritableFunc(idMap[dto.Id]);
            }
            return dtos;
        }

        private static List<ReportDto> GetReports<TRepo>()
        {
            return ReportManager.Instance.GetAvailableReports(typeof(TRepo), true).ToList();
        }

        private static bool GetCanCreate<TRepo>()
        {
            var rep = new DataRepository();
            return rep.CanCreate(typeof(TRepo));
        }
    }
}
