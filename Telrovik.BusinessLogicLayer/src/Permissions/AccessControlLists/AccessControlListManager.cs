/*
 * Reads and saves access control list entries that give persons and groups read or write access,
 * plus extended permission flags, on Kostenart, Kostenstelle, Kostenträger and Projekt objects.
 * Each read helper is generic over the entity type and its list DTO, picks its repository through
 * GetRepository, and the public methods concatenate the four per-type results. The save methods
 * compare the incoming rows against the stored entries: they delete direct entries that are no
 * longer present, update changed ones in place, and add new ones, using an AclList snapshot to
 * find each object's ACL. Each save raises PermissionsChangedEvent when it finishes.
 * GetHistorizedPermissions turns timestamped history items into from–until intervals for each
 * object.
 */
using AutoMapper;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Security;
using ExtendedPermission = Telrovik.BusinessObjects.Permissions.ExtendedPermission;
using PermissionAccess = Telrovik.BusinessObjects.Staff.PermissionAccess;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Permissions.AccessControlLists
{
    public partial class AccessControlListManager : ObjectManager<AccessControlListManager>
    {
        #region privates

        /// <summary>
        /// Sources for the full candidate lists in GetAccessControlList; the group repository is
        /// also used to load a group together with its ancestors.
        /// </summary>
        private readonly DataRepository<Person> personRepository;
        private readonly DataRepository<Group> groupRepository;

        /// <summary>
        /// One repository for each supported object type. GetRepository, AclCache and
        /// WrapPermissionedObjects all read these four, so adding a type means extending each of
        /// them.
        /// </summary>
        private readonly PermissiveRepository<Kostenart> permissiveKostenartRepository;
        private readonly PermissiveRepository<Kostenstelle> permissiveKostenstelleRepository;
        private readonly PermissiveRepository<Kostenträger> permissiveKostenträgerRepository;
        private readonly PermissiveRepository<Projekt> permissiveProjektRepository;

        /// <summary>
        /// Non-generic view of a person's entry on one object, so entries of all four object types
        /// can be concatenated into one sequence and matched against DTOs through Object.
        /// </summary>
        private abstract class PersonPermissionEntry
        {
            /// <summary>
            /// Together with the principal id, this locates the stored row when an entry is updated
            /// or deleted.
            /// </summary>
            public int? AccessControlListId { get; set; }
            public DataModels.Permission.PermissionAccess AccessType { get; set; }
            public DataModels.Permission.ExtendedPermission ExtendedPermissions { get; set; }
            /// <summary>
            /// Flags explicitly denied to the person; group-derived entries have no counterpart for
            /// these.
            /// </summary>
            public DataModels.Permission.ExtendedPermission DeniedExtendedPermissions { get; set; }
            public IEnumerable<string> GroupNames { get; set; }
            /// <summary>
            /// True only when at least one group name is present. Null and empty both count as a
            /// direct personal entry, and only such entries can be deleted by a save.
            /// </summary>
            public bool IsGroupPermission => GroupNames?.Any() == true;
            public abstract BusinessBaseObjectListDto Object { get; }

            /// <summary>
            /// Decides whether a save must rewrite an existing entry. The enums are compared as
            /// integers because the DTO and the data model use separate enum types. A DTO not
            /// marked Personal never matches.
            /// </summary>
            public bool Equals(PersonPermissionDto dto)
            {
                return (int)dto.AccessType == (int)this.AccessType
                    && dto.ACLPermissionType == ACLPermissionType.Personal
                    && (int)dto.DeniedExtendedPermissions == (int)this.DeniedExtendedPermissions
                    && (int)dto.ExtendedPermissions == (int)this.ExtendedPermissions
                    && dto.PermissionedObject.Equals(this.Object);
            }
        }

        /// <summary>
        /// Holds the typed list DTO and exposes it as the base DTO through Object.
        /// </summary>
        private class PersonPermissionEntry<T> : PersonPermissionEntry where T : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            public T PermissionedObject { get; set; }
            public override BusinessBaseObjectListDto Object => PermissionedObject;
        }

        /// <summary>
        /// Group counterpart of PersonPermissionEntry. Access is a plain write flag instead of an
        /// access enum, and there are no denied flags.
        /// </summary>
        private abstract class GroupPermissionEntry
        {
            public int? AccessControlListId { get; set; }
            /// <summary>
            /// True means write access, false means read access.
            /// </summary>
            public bool CanWrite { get; set; }
            public DataModels.Permission.ExtendedPermission ExtendedPermissions { get; set; }
            public IEnumerable<string> GroupNames { get; set; }
            /// <summary>
            /// True for entries that come from ancestor groups. Such inherited entries are listed
            /// but never removed by SavePermissionedObjectsForGroup.
            /// </summary>
            public bool IsInherited => GroupNames?.Any() == true;
            public abstract BusinessBaseObjectListDto Object { get; }

            /// <summary>
            /// Matches when the extended flags, the access and the object all agree. For the
            /// access, the DTO value as an integer is compared with 1 for write and 0 for read.
            /// </summary>
            public bool Equals(GroupPermissionDto dto)
            {
                return (int)dto.ExtendedPermissions == (int)this.ExtendedPermissions
                    && (int)dto.PermissionAccess == (this.CanWrite ? 1 : 0)
                    && dto.PermissionedObject.Equals(this.Object);
            }
        }

        private class GroupPermissionEntry<T> : GroupPermissionEntry where T : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            public T PermissionedObject { get; set; }
            public override BusinessBaseObjectListDto Object => PermissionedObject;
        }

        /// <summary>
        /// Snapshot of ACL data for the four object types, used while saving to find an object's
        /// ACL without one query per permission. ACL ids are loaded eagerly in the constructor;
        /// full ACL entities are loaded per type on first request.
        /// </summary>
        private class AclList
        {
            private readonly PermissiveRepository<Kostenart> kostenartRepository;
            private readonly PermissiveRepository<Kostenstelle> kostenstelleRepository;
            private readonly PermissiveRepository<Kostenträger> kostenträgerRepository;
            private readonly PermissiveRepository<Projekt> projektRepository;

            /// <summary>
            /// For each object type, maps object id to the id of the object's ACL.
            /// </summary>
            private readonly IDictionary<Type, IDictionary<int, int>> ids = new Dictionary<Type, IDictionary<int, int>>();
            /// <summary>
            /// For each object type, maps object id to its ACL entity. A type key exists only after
            /// LoadAccessControlLists has run for that type.
            /// </summary>
            private readonly IDictionary<Type, IDictionary<int, AccessControlList>> acls = new Dictionary<Type, IDictionary<int, AccessControlList>>();

            public AclList(PermissiveRepository<Kostenart> kostenartRepository, PermissiveRepository<Kostenstelle> kostenstelleRepository, PermissiveRepository<Kostenträger> kostenträgerRepository, PermissiveRepository<Projekt> projektRepository)
            {
                // Reads every object of each type up front, so each new AclList costs four full
                // queries.
                ids.Add(typeof(Kostenart), GetAccessControlListIds(kostenartRepository));
                ids.Add(typeof(Kostenstelle), GetAccessControlListIds(kostenstelleRepository));
                ids.Add(typeof(Kostenträger), GetAccessControlListIds(kostenträgerRepository));
                ids.Add(typeof(Projekt), GetAccessControlListIds(projektRepository));

                // Kept only for the lazy loading of full ACL entities.
                this.kostenartRepository = kostenartRepository;
                this.kostenstelleRepository = kostenstelleRepository;
                this.kostenträgerRepository = kostenträgerRepository;
                this.projektRepository = projektRepository;
            }

            /// <summary>
            /// Looks up by the DTO's original entity type and id. An unsupported type yields false
            /// with -1; an unknown id of a supported type yields false.
            /// </summary>
            public bool TryGetAccessControlListId(Dto dto, out int id)
            {
                // GetOriginalType is used rather than GetType, because the dictionaries are keyed
                // by entity types.
                if (this.ids.TryGetValue(dto.GetOriginalType(), out var dict))
                {
                    return dict.TryGetValue(dto.Id, out id);
                }
                id = -1;
                return false;
            }

            public bool TryGetAccessControlList(Dto dto, out AccessControlList acl)
            {
                var originalType = dto.GetOriginalType();
                // Loads the type lazily on first use. For an unsupported type,
                // LoadAccessControlLists throws instead of this method returning false.
                if (!this.acls.TryGetValue(originalType, out var dict))
                {
                    LoadAccessControlLists(originalType);
                    // Present after a successful load, because SetAccessControlList adds exactly
                    // this key.
                    dict = this.acls[originalType];
                }
                return dict.TryGetValue(dto.Id, out acl);
            }

            /// <summary>
            /// Must run at most once per type, because SetAccessControlList uses Dictionary.Add,
            /// which throws on a duplicate key. TryGetAccessControlList keeps this rule by loading
            /// only types that are missing.
            /// </summary>
            public void LoadAccessControlLists(Type originalType)
            {
                if (originalType == typeof(Kostenart))
                {
                    SetAccessControlList(kostenartRepository);
                    return;
                }
                if (originalType == typeof(Kostenstelle))
                {
                    SetAccessControlList(kostenstelleRepository);
                    return;
                }
                if (originalType == typeof(Kostenträger))
                {
                    SetAccessControlList(kostenträgerRepository);
                    return;
                }
                if (originalType == typeof(Projekt))
                {
                    SetAccessControlList(projektRepository);
                    return;
                }
                // Any type other than the four supported ones ends here.
                throw new ArgumentOutOfRangeException(nameof(originalType), "Der angegebene Typ kann nicht genutzt werden.");
            }

            private static IDictionary<int, int> GetAccessControlListIds<T>(PermissiveRepository<T> repository) where T : EntityBase, IAccessListControlled
            {
                // Keyed by object id, with the object's ACL id as value, for all objects the
                // repository returns.
                return repository.All().ToDictionary(e => e.Id, e => (int)e.AccessControlListId);
            }

            private static IDictionary<int, AccessControlList> GetAccessControlList<T>(PermissiveRepository<T> repository) where T : EntityBase, IAccessListControlled
            {
                // Passes the query through AccessControlListHelper.IncludeAccessControlList before
                // materialising, then keys each object's AccessControlList by object id.
                return AccessControlListHelper.IncludeAccessControlList(repository
                    .All())
                    .ToDictionary(e => e.Id, e => e.AccessControlList);
            }

            private void SetAccessControlList<T>(PermissiveRepository<T> repository) where T : EntityBase, IAccessListControlled
            {
                acls.Add(typeof(T), GetAccessControlList(repository));
            }
        }

        #endregion privates

        /// <summary>
        /// Only stores the repositories. The AclList snapshots are built from the four permissive
        /// ones when a save needs them.
        /// </summary>
        public AccessControlListManager(DataRepository<Person> personRepository, DataRepository<Group> groupRepository, PermissiveRepository<Kostenart> permissiveKostenartRepository, PermissiveRepository<Kostenstelle> permissiveKostenstelleRepository, PermissiveRepository<Kostenträger> permissiveKostenträgerRepository, PermissiveRepository<Projekt> permissiveProjektRepository)
        {
            this.personRepository = personRepository;
            this.groupRepository = groupRepository;

            this.permissiveKostenartRepository = permissiveKostenartRepository;
            this.permissiveKostenstelleRepository = permissiveKostenstelleRepository;
            this.permissiveKostenträgerRepository = permissiveKostenträgerRepository;
            this.permissiveProjektRepository = permissiveProjektRepository;
        }

        /// <summary>
        /// Raised after every successful save. SaveAccessControlList and
        /// SavePermissionedObjectsForPerson pass a null sender with empty EventArgs;
        /// SavePermissionedObjectsForGroup passes the manager as sender and null arguments.
        /// </summary>
        public event EventHandler PermissionsChangedEvent;

        /// <summary>
        /// Returns one object's ACL for editing, together with every group and person that could be
        /// added to it.
        /// </summary>
        public AccessControlListDto GetAccessControlList(Dto dto)
        {
            var originalType = dto.GetOriginalType();
            // The type check runs before the permission check. A type without an ACL fails with
            // InvalidOperationException; an object the caller may not edit fails with
            // SecurityException.
            AssertIAccessListControlledImplemented(originalType);

            if (!AccessControlListHelper.CanEdit(originalType, dto.Id))
            {
                throw new SecurityException("Sie haben nicht das Recht die Zugriffsliste zu bearbeiten.");
            }

            // The mapped ACL comes from the same helper lookup that the saves use as a fallback.
            var result = Mapper.Map<AccessControlListDto>(InternalGetAccessControlList(dto));
            // The candidate lists are loaded in full and are not filtered against the ACL's
            // current members.
            result.AvailableGroups = groupRepository.All().IncludeReferences<Group, GroupPermissionListDto>().ToList<GroupPermissionListDto>().ToList();
            result.AvailablePersons = personRepository.All().IncludeReferences<Person, PersonPermissionListDto>().ToList<PersonPermissionListDto>().ToList();
            return result;
        }

        /// <summary>
        /// Resolves the ACL by the DTO's original entity type and id. Used for reading and as the
        /// fallback when an AclList snapshot lacks an object.
        /// </summary>
        private static AccessControlList InternalGetAccessControlList(Dto dto)
        {
            return AccessControlListHelper.GetAccessControlList(dto.GetOriginalType(), dto.Id);
        }

        /// <summary>
        /// Rejects DTOs whose entity type is not controlled by an access list.
        /// </summary>
        private static void AssertIAccessListControlledImplemented(Type type)
        {
            if (!type.Implements<IAccessListControlled>())
            {
                throw new InvalidOperationException("Der Typ der gewählten Objekts ist nicht durch eine Zugriffsliste beschränkt.");
            }
        }

        /// <summary>
        /// Saves a whole ACL for one object. The edit check is made against the mapped new ACL.
        /// Then the extended flags of every person and group entry are limited to those allowed by
        /// the ExtendedPermissionsAttribute on the base DTO's runtime type; without that attribute
        /// there is no limit.
        /// </summary>
        public void SaveAccessControlList(AccessControlListDto aclDto, Dto baseDto)
        {
            // Loaded before mapping so the helper receives both the stored ACL and the new state.
            var existingAcl = AccessControlListHelper.Get(aclDto.Id);
            var originalType = baseDto.GetOriginalType();
            var map = Mapper.Map<AccessControlList>(aclDto);
            if (!AccessControlListHelper.CanEdit(originalType, baseDto.Id, map))
            {
                throw new SecurityException("Sie haben nicht das Recht die Zugriffsliste zu bearbeiten.");
            }

            // The attribute is read from the DTO's runtime type, not from the entity type.
            var extendedPermissionAttribute = baseDto.GetType().GetAttribute<ExtendedPermissionsAttribute>();
            if (extendedPermissionAttribute != null)
            {
                var allowedPermissions = extendedPermissionAttribute.ExtendedPermissions;
                // A flag set is allowed only when it is a subset of the allowed set, that is, when
                // OR-ing it in adds nothing. With allowed 0b0110, 0b0010 passes (result 0b0110)
                // and 0b1000 fails (result 0b1110). Denied flags are checked the same way.
                if (!aclDto.Persons.All(p => ((p.ExtendedPermissions | allowedPermissions) == allowedPermissions) && ((p.DeniedExtendedPermissions | allowedPermissions) == allowedPermissions)))
                {
                    throw new ValidationException("Mindestens eine Personenberechtigung enthält eine erweiterte Berechtigung, deren Art für dieses Objekt nicht zugelassen ist.");
                }

                // Group entries have only granted flags to check.
                if (!aclDto.Groups.All(g => (g.ExtendedPermissions | allowedPermissions) == allowedPermissions))
                {
                    throw new ValidationException("Mindestens eine Gruppenberechtigung enthält eine erweiterte Berechtigung, deren Art für dieses Objekt nicht zugelassen ist.");
                }
            }

            // Reached only when every check has passed; nothing is written before this call.
            AccessControlListHelper.Save(existingAcl, originalType, baseDto.Id, map);

            PermissionsChangedEvent?.Invoke(null, new EventArgs());
        }

        #region read

        /// <summary>
        /// Maps an entity type to its permissive repository field; any other type throws
        /// ArgumentOutOfRangeException. The cast from the non-generic base succeeds because each
        /// branch picks the field of the matching type.
        /// </summary>
        private PermissiveRepository<T> GetRepository<T>() where T : BusinessBaseObject
        {
            PermissiveRepository repo;
            if (typeof(T) == typeof(Kostenart))
            {
                repo = permissiveKostenartRepository;
            }
            else if (typeof(T) == typeof(Kostenstelle))
            {
                repo = permissiveKostenstelleRepository;
            }
            else if (typeof(T) == typeof(Kostenträger))
            {
                repo = permissiveKostenträgerRepository;
            }
            else if (typeof(T) == typeof(Projekt))
            {
                repo = permissiveProjektRepository;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            return (PermissiveRepository<T>)repo;
        }

        /// <summary>
        /// Lists objects on which the person is Verantwortlicher or Stellvertreter, each as write
        /// access. ACLPermissionType is not set on these rows.
        /// </summary>
        private IEnumerable<PersonPermissionDto> GetPersonIResponsiblePermissions<T, TListDto>(int personId)
            where T : BusinessBaseObject, DataModels.Interfaces.IResponsible, IAccessListControlled
            where TListDto : BusinessBaseObjectListDto, new()
        {
            // When the person holds both roles on one object, the object appears once, as
            // Verantwortlicher, because VerantwortlicherId is tested first. Example:
            // VerantwortlicherId 7 and StellvertreterId 7 with personId 7 give one row typed
            // Verantwortlicher.
            return GetRepository<T>().All()
                .Where(e => e.VerantwortlicherId == personId || e.StellvertreterId == (int?)personId)
                .Select(e => new PersonPermissionDto
                {
                    ResponsiblePermissionType = e.VerantwortlicherId == personId
                        ? ResponsibleType.Verantwortlicher
                        : ResponsibleType.Stellvertreter,
                    PermissionedObject = new TListDto
                    {
                        Id = e.Id,
                        Nummer = e.Nummer,
                        Name = e.Name,
                    },
                    AccessType = PermissionAccess.Schreiben,
                });
        }

        /// <summary>
        /// Collects the person's entries across all four object types as the base type, for
        /// comparison in SavePermissionedObjectsForPerson. The first Cast fixes the element type so
        /// the other typed sequences can be concatenated.
        /// </summary>
        private IEnumerable<PersonPermissionEntry> GetACLPermissionsForPerson(int personId)
        {
            return GetPersonPermissionEntries<Kostenart, BusinessObjects.Business.Kostenart.KostenartListDto>(personId).AsEnumerable().Cast<PersonPermissionEntry>()
                .Concat(GetPersonPermissionEntries<Kostenstelle, BusinessObjects.Business.Kostenstelle.KostenstelleListDto>(personId).AsEnumerable())
                .Concat(GetPersonPermissionEntries<Kostenträger, BusinessObjects.Business.Kostenträger.KostenträgerListDto>(personId).AsEnumerable())
                .Concat(GetPersonPermissionEntries<Projekt, BusinessObjects.Business.Projekt.ProjektListDto>(personId).AsEnumerable());
        }

        /// <summary>
        /// All listing and saving of a principal's rights requires function BerechtigungenVerwalten.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.PersonalverwaltungFunctions.BerechtigungenVerwalten })]
        public PermissionedObjectsDto GetPermissionedObjectsForPerson(int personId)
        {
            // Combines direct and group-derived rows for all four types with responsibility rows
            // for three types. ToArray runs every query before the result is wrapped.
            var all = GetPermissionedObjectsForPerson<Kostenart, BusinessObjects.Business.Kostenart.KostenartListDto>(personId)
                .Concat(GetPermissionedObjectsForPerson<Kostenstelle, BusinessObjects.Business.Kostenstelle.KostenstelleListDto>(personId))
                .Concat(GetPermissionedObjectsForPerson<Kostenträger, BusinessObjects.Business.Kostenträger.KostenträgerListDto>(personId))
                .Concat(GetPermissionedObjectsForPerson<Projekt, BusinessObjects.Business.Projekt.ProjektListDto>(personId))
                .Concat(GetPersonIResponsiblePermissions<Kostenstelle, BusinessObjects.Business.Kostenstelle.KostenstelleListDto>(personId))
                .Concat(GetPersonIResponsiblePermissions<Kostenträger, BusinessObjects.Business.Kostenträger.KostenträgerListDto>(personId))
                .Concat(GetPersonIResponsiblePermissions<Projekt, BusinessObjects.Business.Projekt.ProjektListDto>(personId))
                .ToArray();
            return WrapPermissionedObjects(all);
        }

        /// <summary>
        /// Builds two kinds of rows for one object type: the person's own entries, then entries
        /// reached through group membership.
        /// </summary>
        private IEnumerable<PersonPermissionDto> GetPermissionedObjectsForPerson<T, TListDto>(int personId)
            where T : BusinessBaseObject, IAccessListControlled
            where TListDto : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            var result = new List<PersonPermissionDto>();
            // Personal rows are the only ones that carry denied flags.
            result.AddRange(GetPersonPermissionEntries<T, TListDto>(personId)
                .Select(p => new PersonPermissionDto
                {
                    PermissionedObject = p.PermissionedObject,
                    AccessType = (PermissionAccess)p.AccessType,
                    ACLPermissionType = ACLPermissionType.Personal,
                    ExtendedPermissions = (ExtendedPermission)p.ExtendedPermissions,
                    DeniedExtendedPermissions = (ExtendedPermission)p.DeniedExtendedPermissions,
                }));

            // Group-derived rows name their granting groups, joined with ", ", in PermissionedBy.
            result.AddRange(GetGroupPermissionEntriesForPerson<T, TListDto>(personId)
                .Select(p => new PersonPermissionDto
                {
                    PermissionedObject = p.PermissionedObject,
                    AccessType = (PermissionAccess)p.AccessType,
                    ACLPermissionType = ACLPermissionType.PersonalThroughGroup,
                    ExtendedPermissions = (ExtendedPermission)p.ExtendedPermissions,
                    PermissionedBy = string.Join(", ", p.GroupNames),
                }));

            return result;
        }

        /// <summary>
        /// Finds objects whose ACL holds a group containing the person, then merges the person's
        /// groups on each object by (CanWrite, ExtendedPermissions). Example: groups A and B grant
        /// write with no extended flags and group C grants read; this gives two entries, write by A
        /// and B, and read by C. AccessControlListId stays null.
        /// </summary>
        private IEnumerable<PersonPermissionEntry<TListDto>> GetGroupPermissionEntriesForPerson<T, TListDto>(int personId)
            where T : BusinessBaseObject, IAccessListControlled
            where TListDto : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            return GetRepository<T>().All()
                .Where(p => p.AccessControlList.Groups.Any(g => g.Intermediates.Any(i => i.PersonId == personId)))
                .SelectMany(p => p.AccessControlList.Groups.Where(g => g.Intermediates.Any(i => i.PersonId == personId))
                    .GroupBy(e => new { e.CanWrite, e.ExtendedPermissions })
                    .Select(g => new PersonPermissionEntry<TListDto>
                    {
                        PermissionedObject = new TListDto
                        {
                            Id = p.Id,
                            Nummer = p.Nummer,
                            Name = p.Name,
                        },
                        AccessType = g.Key.CanWrite ? DataModels.Permission.PermissionAccess.Write : DataModels.Permission.PermissionAccess.Read,
                        ExtendedPermissions = g.Key.ExtendedPermissions,
                        GroupNames = g.Select(i => i.Principal.Name),
                    }));
        }

        /// <summary>
        /// Group counterpart of GetACLPermissionsForPerson, used for comparison in
        /// SavePermissionedObjectsForGroup. It holds only the group's own entries, none inherited.
        /// </summary>
        private IEnumerable<GroupPermissionEntry> GetACLPermissionsForGroup(int groupId)
        {
            return GetGroupPermissionEntries<Kostenart, BusinessObjects.Business.Kostenart.KostenartListDto>(groupId).Cast<GroupPermissionEntry>()
                .Concat(GetGroupPermissionEntries<Kostenstelle, BusinessObjects.Business.Kostenstelle.KostenstelleListDto>(groupId))
                .Concat(GetGroupPermissionEntries<Kostenträger, BusinessObjects.Business.Kostenträger.KostenträgerListDto>(groupId))
                .Concat(GetGroupPermissionEntries<Projekt, BusinessObjects.Business.Projekt.ProjektListDto>(groupId));
        }

        /// <summary>
        /// Lists the group's own and inherited entries for all four types, plus the full object
        /// lists for selection. Responsibility rows do not apply to groups.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.PersonalverwaltungFunctions.BerechtigungenVerwalten })]
        public PermissionedObjectsDto GetPermissionedObjectsForGroup(int groupId)
        {
            var all = GetPermissionedObjectsForGroup<Kostenart, BusinessObjects.Business.Kostenart.KostenartListDto>(groupId)
                .Concat(GetPermissionedObjectsForGroup<Kostenstelle, BusinessObjects.Business.Kostenstelle.KostenstelleListDto>(groupId))
                .Concat(GetPermissionedObjectsForGroup<Kostenträger, BusinessObjects.Business.Kostenträger.KostenträgerListDto>(groupId))
                .Concat(GetPermissionedObjectsForGroup<Projekt, BusinessObjects.Business.Projekt.ProjektListDto>(groupId))
                .ToArray();
            return WrapPermissionedObjects(all);
        }

        /// <summary>
        /// Direct entries of one group. On each object, the first ACL entry for the group supplies
        /// the ACL id, the write flag and the extended flags. GroupNames is left null, so these
        /// entries count as not inherited and can be deleted.
        /// </summary>
        private IEnumerable<GroupPermissionEntry<TListDto>> GetGroupPermissionEntries<T, TListDto>(int groupId)
            where T : BusinessBaseObject, IAccessListControlled
            where TListDto : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            return GetRepository<T>().All()
                .Where(p => p.AccessControlList.Groups.Any(g => g.PrincipalId == groupId))
                .Select(p => new GroupPermissionEntry<TListDto>
                {
                    PermissionedObject = new TListDto
                    {
                        Id = p.Id,
                        Nummer = p.Nummer,
                        Name = p.Name,
                    },
                    AccessControlListId = p.AccessControlList.Groups.FirstOrDefault(e => e.PrincipalId == groupId).AccessControlListId,
                    CanWrite = p.AccessControlList.Groups.FirstOrDefault(e => e.PrincipalId == groupId).CanWrite,
                    ExtendedPermissions = p.AccessControlList.Groups.FirstOrDefault(e => e.PrincipalId == groupId).ExtendedPermissions,
                });
        }

        /// <summary>
        /// Entries granted to any of the given ancestor groups, merged per object by (CanWrite,
        /// ExtendedPermissions) as in the person variant. Because the grouping key includes
        /// ExtendedPermissions, the first element's flags equal the key's. GroupNames is set, so
        /// these entries report IsInherited.
        /// </summary>
        private IEnumerable<GroupPermissionEntry<TListDto>> GetGroupPermissionEntries<T, TListDto>(int[] parentIds)
            where T : BusinessBaseObject, IAccessListControlled
            where TListDto : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            return GetRepository<T>().All()
                .Where(p => p.AccessControlList.Groups.Any(g => parentIds.Contains(g.PrincipalId)))
                .SelectMany(p => p.AccessControlList.Groups.Where(g => parentIds.Contains(g.PrincipalId))
                    .GroupBy(e => new { e.CanWrite, e.ExtendedPermissions })
                    .Select(g => new GroupPermissionEntry<TListDto>
                    {
                        PermissionedObject = new TListDto
                        {
                            Id = p.Id,
                            Nummer = p.Nummer,
                            Name = p.Name,
                        },
                        CanWrite = g.Key.CanWrite,
                        ExtendedPermissions = g.FirstOrDefault().ExtendedPermissions,
                        GroupNames = g.Select(e => e.Principal.Name).AsEnumerable()
                    }));
        }

        /// <summary>
        /// Returns the group's direct rows typed Group, then the rows inherited from all its
        /// ancestors typed GroupRepresentative, with the names of the granting groups.
        /// </summary>
        private IEnumerable<GroupPermissionDto> GetPermissionedObjectsForGroup<T, TListDto>(int groupId)
            where T : BusinessBaseObject, IAccessListControlled
            where TListDto : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            var result = new List<GroupPermissionDto>();
            result.AddRange(GetGroupPermissionEntries<T, TListDto>(groupId)
                .AsEnumerable()
                .Select(p => new GroupPermissionDto
                {
                    ACLPermissionType = GroupACLPermissionType.Group,
                    PermissionedObject = p.PermissionedObject,
                    PermissionAccess = p.CanWrite ? GroupPermissionAccess.Schreiben : GroupPermissionAccess.Lesen,
                    ExtendedPermissions = (ExtendedPermission)p.ExtendedPermissions,
                }));

            // Loads the group with its ancestors. An unknown group id yields null, and only direct
            // rows are returned.
            var avat = groupRepository.All().Include(g => g.AllParents).SingleOrDefault(g => g.Id == groupId);
            var parentIds = avat?.AllParents.Select(p => p.Id).ToArray();
            // An empty ancestor list gives an empty id array; the query then matches nothing and
            // adds no rows.
            if (parentIds != null)
            {
                result.AddRange(GetGroupPermissionEntries<T, TListDto>(parentIds)
                    .AsEnumerable()
                    .Select(p => new GroupPermissionDto
                    {
                        ACLPermissionType = GroupACLPermissionType.GroupRepresentative,
                        PermissionedObject = p.PermissionedObject,
                        PermissionAccess = p.CanWrite ? GroupPermissionAccess.Schreiben : GroupPermissionAccess.Lesen,
                        ExtendedPermissions = (ExtendedPermission)p.ExtendedPermissions,
                        PermissionedBy = string.Join(", ", p.GroupNames),
                    }));
            }

            return result;
        }

        /// <summary>
        /// Adds the complete list of every object of each of the four types to the permission rows,
        /// so a caller can offer objects that have no permissions yet.
        /// </summary>
        private PermissionedObjectsDto WrapPermissionedObjects(IEnumerable<StaffPermissionDto> staffPermissions)
        {
            return new PermissionedObjectsDto
            {
                StaffPermissions = staffPermissions,
                Kostenarten = permissiveKostenartRepository.All().ToList<BusinessObjects.Business.Kostenart.KostenartListDto>().ToArray(),
                Kostenstellen = permissiveKostenstelleRepository.All().ToList<BusinessObjects.Business.Kostenstelle.KostenstelleListDto>().ToArray(),
                Kostenträger = permissiveKostenträgerRepository.All().ToList<BusinessObjects.Business.Kostenträger.KostenträgerListDto>().ToArray(),
                Projekte = permissiveProjektRepository.All().ToList<BusinessObjects.Business.Projekt.ProjektListDto>().ToArray(),
            };
        }
        #endregion

        #region save

        /// <summary>
        /// Replaces the person's personal entries with the given set in one transaction. Direct
        /// entries missing from the input are deleted, changed ones are updated, and objects
        /// without an entry are added.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.PersonalverwaltungFunctions.BerechtigungenVerwalten })]
        public void SavePermissionedObjectsForPerson(IEnumerable<PersonPermissionDto> permissions, int personId)
        {
            // The deletes, the updates and the inserts all go through repositories taken from this
            // transaction.
            using var repo = new RepositoryTransaction(true);
            var personRepo = repo.GetPermissiveRepository<AccessListPerson>();

            // Rows of any other permission type in the input are ignored. The filter is lazy and
            // is reapplied each time permissions is enumerated below.
            permissions = permissions.Where(p => p.ACLPermissionType == ACLPermissionType.Personal);
            // One snapshot serves the whole save, because every read of AclCache builds a new
            // AclList and queries all four repositories again.
            var cache = AclCache;
            // ToArray runs the query once, before anything is deleted, so the set being compared
            // against stays fixed.
            var existing = GetACLPermissionsForPerson(personId).ToArray();
            // Only direct entries whose object no longer appears in the input are deleted;
            // group-derived entries are never touched.
            var deleted = GetDeletedPermissions(existing, permissions);
            // These removals run inside the transaction, which is committed only after validation
            // and the inserts.
            RemoveDeletedEntries(deleted, personId, personRepo);

            var entries = new List<AccessListPerson>();

            // Validates per runtime DTO type, because each type may carry its own
            // ExtendedPermissionsAttribute. Types without the attribute accept any flags.
            var allowed = permissions
                .GroupBy(p => p.PermissionedObject.GetType())
                .All(g =>
                {
                    var allowedPermissions = g.Key.GetAttribute<ExtendedPermissionsAttribute>()?.ExtendedPermissions;
                    // Same subset rule as in SaveAccessControlList, applied to both granted and
                    // denied flags.
                    return !allowedPermissions.HasValue
                        || g.All(e => (e.ExtendedPermissions | allowedPermissions.Value) == allowedPermissions
                                      && (e.DeniedExtendedPermissions | allowedPermissions.Value) == allowedPermissions);
                });
            if (!allowed)
            {
                throw new ValidationException("Für mindestens ein Objekt wurden erweiterte Berechtigungen definiert, die eine Art enthalten, die für dieses Objekt nicht zugelassen ist.");
            }

            foreach (var permission in permissions)
            {
                // Matches by object equality. SingleOrDefault throws when two existing entries
                // equal the same object.
                var entry = existing.SingleOrDefault(e => e.Object.Equals(permission.PermissionedObject));
                if (entry != null)
                {
                    // Equal entries are skipped, so unchanged rows are not rewritten.
                    if (!entry.Equals(permission))
                    {
                        // Value throws if the matched entry has no ACL id.
                        ChangeACLPersonEntry(permission, entry.AccessControlListId.Value, personId, personRepo);
                    }
                    continue;
                }

                // For a new object, the ACL id comes from the snapshot. If the snapshot lacks it,
                // the helper looks it up by type and id.
                if (!cache.TryGetAccessControlListId(permission.PermissionedObject, out var aclId))
                {
                    aclId = InternalGetAccessControlList(permission.PermissionedObject).Id;
                }

                // New rows reference the ACL and the person by id only.
                entries.Add(new AccessListPerson
                {
                    AccessControlListId = aclId,
                    ExtendedPermissions = (DataModels.Permission.ExtendedPermission)permission.ExtendedPermissions,
                    DeniedExtendedPermissions = (DataModels.Permission.ExtendedPermission)permission.DeniedExtendedPermissions,
                    Permission = (DataModels.Permission.PermissionAccess)permission.AccessType,
                    PrincipalId = personId
                });
            }

            // New rows are saved together after the loop, while updates were saved one by one
            // inside it.
            personRepo.Save(entries);
            repo.Commit();

            PermissionsChangedEvent?.Invoke(null, new EventArgs());
        }

        /// <summary>
        /// Group counterpart of SavePermissionedObjectsForPerson. Only rows typed Group are
        /// applied, and inherited entries are never deleted. Unlike the person save, validation
        /// runs before the removals, and new rows receive the ACL and group entities rather than
        /// only their ids.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.PersonalverwaltungFunctions.BerechtigungenVerwalten })]
        public void SavePermissionedObjectsForGroup(IEnumerable<GroupPermissionDto> permissions, int groupId)
        {
            // Fails with EntityNotFoundException before any transaction starts when the group does
            // not exist.
            var group = groupRepository.Get(groupId) ?? throw new EntityNotFoundException(typeof(Group), groupId);
            using var repo = new RepositoryTransaction(true);
            var repository = repo.GetPermissiveRepository<AccessListGroup>();

            permissions = permissions.Where(p => p.ACLPermissionType == GroupACLPermissionType.Group);
            var existing = GetACLPermissionsForGroup(groupId).ToArray();

            // Only granted flags are checked, because group entries have no denied flags.
            var allowed = permissions
                .GroupBy(p => p.PermissionedObject.GetType())
                .All(g =>
                {
                    var allowedPermissions = g.Key.GetAttribute<ExtendedPermissionsAttribute>()?.ExtendedPermissions;
                    return !allowedPermissions.HasValue
                        || g.All(e => (e.ExtendedPermissions | allowedPermissions.Value) == allowedPermissions);
                });
            if (!allowed)
            {
                throw new ValidationException("Für mindestens ein Objekt wurden erweiterte Berechtigungen definiert, die eine Art enthalten, die für dieses Objekt nicht zugelassen ist.");
            }
            
            // Read once; every access builds a new snapshot.
            var cache = AclCache;

            // Inherited entries are excluded, so only the group's own entries whose object is
            // absent from the input are removed.
            var deleted = GetDeletedPermissions(existing, permissions);
            RemoveDeletedEntries(deleted, groupId, repository);

            var entries = new List<AccessListGroup>();
            foreach (var permission in permissions)
            {
                // SingleOrDefault throws when two existing entries equal the same object.
                var entry = existing.SingleOrDefault(e => e.Object.Equals(permission.PermissionedObject));
                if (entry != null)
                {
                    if (!entry.Equals(permission))
                    {
                        ChangeACLGroupEntry(permission, entry.AccessControlListId.Value, groupId, repository);
                    }
                    continue;
                }

                // Uses the full ACL entity, loading that type's ACLs into the snapshot the first
                // time one is needed.
                if (!cache.TryGetAccessControlList(permission.PermissionedObject, out var acl))
                {
                    acl = InternalGetAccessControlList(permission.PermissionedObject);
                }
                
                // Sets both PrincipalId and Principal, so the new row carries the group entity
                // loaded at the start.
                entries.Add(new AccessListGroup
                {
                    AccessControlList = acl,
                    CanWrite = permission.PermissionAccess == GroupPermissionAccess.Schreiben,
                    ExtendedPermissions = (DataModels.Permission.ExtendedPermission)permission.ExtendedPermissions,
                    PrincipalId = groupId,
                    Principal = group,
                });
            }

            repository.Save(entries);
            repo.Commit();

            // Sender is the manager and the arguments are null here.
            PermissionsChangedEvent?.Invoke(this, null);
        }

        /// <summary>
        /// Builds a fresh AclList on every read, querying all four repositories each time.
        /// </summary>
        private AclList AclCache => new AclList(permissiveKostenartRepository, permissiveKostenstelleRepository, permissiveKostenträgerRepository, permissiveProjektRepository);

        /// <summary>
        /// Direct entries whose object is absent from the new set, compared by object equality.
        /// </summary>
        private IEnumerable<PersonPermissionEntry> GetDeletedPermissions(IEnumerable<PersonPermissionEntry> existingPermissions, IEnumerable<PersonPermissionDto> newPermissions)
        {
            return existingPermissions.Where(e => !e.IsGroupPermission)
                .Where(e => !newPermissions.Select(p => p.PermissionedObject).Any(x => x.Equals(e.Object)));
        }

        /// <summary>
        /// Inherited entries are excluded, so only the group's own entries can be returned.
        /// </summary>
        private IEnumerable<GroupPermissionEntry> GetDeletedPermissions(IEnumerable<GroupPermissionEntry> existingPermissions, IEnumerable<GroupPermissionDto> newPermissions)
        {
            return existingPermissions.Where(e => !e.IsInherited)
                .Where(e => !newPermissions.Select(p => p.PermissionedObject).Any(x => x.Equals(e.Object)));
        }

        /// <summary>
        /// Deletes the stored row of each entry by ACL id and principal id. Single throws if no row
        /// or several rows match.
        /// </summary>
        private void RemoveDeletedEntries(IEnumerable<PersonPermissionEntry> entries, int personId, PermissiveRepository<AccessListPerson> repo)
        {
            foreach (var entry in entries)
            {
                repo.Delete(repo.All().Single(e => e.AccessControlListId == entry.AccessControlListId && e.PrincipalId == personId));
            }
        }

        private void RemoveDeletedEntries(IEnumerable<GroupPermissionEntry> entries, int groupId, PermissiveRepository<AccessListGroup> repo)
        {
            foreach (var entry in entries)
            {
                repo.Delete(repo.All().Single(e => e.AccessControlListId == entry.AccessControlListId && e.PrincipalId == groupId));
            }
        }

        /// <summary>
        /// Overwrites the access and both flag sets of the stored row and saves it immediately.
        /// </summary>
        private void ChangeACLPersonEntry(PersonPermissionDto permissionDto, int aclId, int personId, PermissiveRepository<AccessListPerson> repo)
        {
            var entry = repo.All().Single(e => e.AccessControlListId == aclId && e.PrincipalId == personId);
            entry.ExtendedPermissions = (DataModels.Permission.ExtendedPermission)permissionDto.ExtendedPermissions;
            entry.DeniedExtendedPermissions = (DataModels.Permission.ExtendedPermission)permissionDto.DeniedExtendedPermissions;
            entry.Permission = (DataModels.Permission.PermissionAccess)permissionDto.AccessType;
            repo.Save(entry);
        }

        /// <summary>
        /// Overwrites the write flag and the extended flags of the stored row and saves it
        /// immediately.
        /// </summary>
        private void ChangeACLGroupEntry(GroupPermissionDto permissionDto, int aclId, int groupId, PermissiveRepository<AccessListGroup> repo)
        {
            var entry = repo.All().Single(e => e.AccessControlListId == aclId && e.PrincipalId == groupId);
            entry.CanWrite = permissionDto.PermissionAccess == GroupPermissionAccess.Schreiben;
            entry.ExtendedPermissions = (DataModels.Permission.ExtendedPermission)permissionDto.ExtendedPermissions;
            repo.Save(entry);
        }

        #endregion

        #region Historization

        /// <summary>
        /// One timestamped change on an object, produced by the responsibility and permission
        /// history queries and merged into intervals by GetHistorizedPermissions.
        /// </summary>
        private class HistoryItem
        {
            /// <summary>
            /// Verantwortlicher or Stellvertreter marks a responsibility item, and End marks the
            /// close of an interval. Read is zero, so a permission start is any value other than
            /// End, and HasFlag(Read) is always true.
            /// </summary>
            [Flags]
            public enum ItemType
            {
                Read = 0,
                Write = 1,
                End = 2,
                Verantwortlicher = 4,
                Stellvertreter = 8,
            }

            /// <summary>
            /// When the change took effect. Items are processed newest first by this value.
            /// </summary>
            public DateTime Time { get; set; }

            /// <summary>
            /// The object's runtime type and Id together group the items per object.
            /// </summary>
            public BusinessBaseObjectListDto BaseObject { get; set; }

            /// <summary>
            /// Copied into PersonFrom of the interval this item starts, and into PersonUntil of the
            /// next older interval.
            /// </summary>
            public PersonListDto Person { get; set; }

            public ItemType Type { get; set; }

            /// <summary>
            /// Copied to permission intervals only; responsibility intervals ignore it.
            /// </summary>
            public ExtendedPermission ExtendedPermission { get; set; }
        }

        /// <summary>
        /// Returns, for each object, the history of the person's permissions and responsibilities
        /// as intervals. As an iterator, it queries nothing until the result is enumerated.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.PersonalverwaltungFunctions.BerechtigungenVerwalten })]
        public IEnumerable<ObjectWithHistorizedPermissions> GetHistorizedPermissions(int personId, DateTime? from = null, DateTime? until = null)
        {
            // Responsibility items are read for four types and permission items for three; ToArray
            // runs all seven queries at once.
            var historyItems = GetResponsibilityHistoryItems<Kostenart>(personId, from, until)
                .Concat(GetResponsibilityHistoryItems<Kostenstelle>(personId, from, until))
                .Concat(GetResponsibilityHistoryItems<Kostenträger>(personId, from, until))
                .Concat(GetResponsibilityHistoryItems<Projekt>(personId, from, until))
                .Concat(GetPermissionHistoryItems<Kostenstelle>(personId, from, until))
                .Concat(GetPermissionHistoryItems<Kostenträger>(personId, from, until))
                .Concat(GetPermissionHistoryItems<Projekt>(personId, from, until))
                .ToArray();

            // Groups by runtime DTO type and id, because ids of different object types can be the
            // same.
            foreach (var items in historyItems.GroupBy(e => new { Type = e.BaseObject.GetType(), e.BaseObject.Id }))
            {
                var results = new List<HistorizedPermissionBase>();

                // Three separate tracks (permission, responsibility and substitution) each
                // remember the nearest newer item, which closes the interval of the next older
                // start.
                DateTime? newerTimestamp = null;
                PersonListDto newerPerson = null;
                DateTime? newerResponsibilityTimestamp = null;
                PersonListDto newerResponsibilityPerson = null;
                DateTime? newerSubstituteTimestamp = null;
                PersonListDto newerSubstitutePerson = null;
                // Walks from newest to oldest. Example with permission items: End at t3, Write at
                // t2 and Read at t1 give [t2, t3] writable and [t1, t2] read-only. The newest
                // start, with no later item, gets Until null and stays open.
                foreach (var item in items.OrderByDescending(h => h.Time))
                {
                    // Verantwortlicher is tested first, so an item carrying both responsibility
                    // flags counts as Verantwortlicher.
                    if (item.Type.HasFlag(HistoryItem.ItemType.Verantwortlicher))
                    {
                        if (!item.Type.HasFlag(HistoryItem.ItemType.End))
                        {
                            results.Add(new HistorizedResponsibility
                            {
                                IsVerantwortlicher = true,
                                From = item.Time,
                                PersonFrom = item.Person,
                                Until = newerResponsibilityTimestamp,
                                PersonUntil = newerResponsibilityPerson
                            });
                        }

                        // Updated for start and end items alike, so an end item closes the next
                        // older start.
                        newerResponsibilityTimestamp = item.Time;
                        newerResponsibilityPerson = item.Person;
                    }
                    else if (item.Type.HasFlag(HistoryItem.ItemType.Stellvertreter))
                    {
                        // Substitute intervals leave IsVerantwortlicher unset.
                        if (!item.Type.HasFlag(HistoryItem.ItemType.End))
                        {
                            results.Add(new HistorizedResponsibility
                            {
                                From = item.Time,
                                PersonFrom = item.Person,
                                Until = newerSubstituteTimestamp,
                                PersonUntil = newerSubstitutePerson
                            });
                        }

                        newerSubstituteTimestamp = item.Time;
                        newerSubstitutePerson = item.Person;
                    }
                    else
                    {
                        // Equality is used, so only a value of exactly End closes without starting
                        // an interval.
                        if (item.Type != HistoryItem.ItemType.End)
                        {
                            // CanWrite is true only when the type equals Write exactly.
                            results.Add(new HistorizedPermission
                            {
                                CanWrite = item.Type == HistoryItem.ItemType.Write,
                                From = item.Time,
                                Until = newerTimestamp,
                                ExtendedPermissions = item.ExtendedPermission,
                                PersonFrom = item.Person,
                                PersonUntil = newerPerson
                            });
                        }

                        newerTimestamp = item.Time;
                        newerPerson = item.Person;
                    }
                }

                // The first item supplies the object; every group has at least one item.
                yield return new ObjectWithHistorizedPermissions
                {
                    PermissionedObject = items.First().BaseObject,
                    HistorizedPermissions = results,
                };
            }
        }
        #endregion
    }
}
