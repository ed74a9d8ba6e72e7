using System.Linq;

using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;

namespace Telrovik.BusinessLogicLayer.Permissions.AccessControlLists
{
    /// <summary>
    /// Registers the conversions for access control lists, their person and group entries and
    /// extended permissions in both directions; being a DtoProfile it is found through MEF export.
    /// </summary>
    public class AccessControlListProfile : DtoProfile
    {
        /// <summary>
        /// Maps all required models for an Accesscontrollist to and from DTO objects, e.g. for
        /// transmission to a matching user interface. 
        /// </summary>
        public AccessControlListProfile()
        {
            //extendedpermissions
            CreateMap<DataModels.Permission.ExtendedPermission, BusinessObjects.Permissions.ExtendedPermission>();
            // Both directions are declared separately because no member needs special handling
            // here.
            CreateMap<BusinessObjects.Permissions.ExtendedPermission, DataModels.Permission.ExtendedPermission>();

            //personenmapping
            CreateMap<AccessListPerson, AccessListPersonDto>()
                .ReverseMap()
                .Ignore(m => m.AccessControlList)
                .Ignore(m => m.AccessControlListId)
                .Ignore(m => m.Principal)
                .ForMember(m => m.PrincipalId
                    , o => o.MapFrom(v => v.Principal.Id) //To avoid copy the whole object we preserve from mapping here and then map manually to the correct property
                );

            //gruppenmapping
            CreateMap<AccessListGroup, AccessListGroupDto>()
                .ReverseMap()
                .Ignore(m => m.AccessControlList)
                .Ignore(m => m.AccessControlListId)
                .Ignore(m => m.Principal)
                .ForMember(m => m.PrincipalId
                    , o => o.MapFrom(v => v.Principal.Id) //To avoid copy the whole object we preserve from mapping here and then map manually to the correct property
                );

            //Hauptklasse mapping
            CreateMap<AccessControlList, AccessControlListDto>()
                .Ignore(m => m.AvailableGroups) // Included, because it can only be ignored on destination objects.
                .Ignore(m => m.AvailablePersons) // Included, because it can only be ignored on destination objects.
                .ReverseMap();

            // ActualGroupIds holds the person's direct groups plus all their ancestors; Union
            // removes duplicates, so groups {3,5} with parents {1,3} give {3,5,1}.
            CreateMap<Person, PersonPermissionListDto>()
                .ForMember(m => m.ActualGroupIds, o => o.MapFrom(v => v.Groups.Select(g => g.Id).Union(v.Groups.SelectMany(g => g.AllParents).Select(g => g.Id))))
                ;
            // AllParentIds lists every ancestor of the group, so callers can check inherited
            // permissions without walking the tree.
            CreateMap<Group, GroupPermissionListDto>()
                .ForMember(m => m.AllParentIds, o => o.MapFrom(v => v.AllParents.Select(p => p.Id)))
                ;
        }
    }
}
