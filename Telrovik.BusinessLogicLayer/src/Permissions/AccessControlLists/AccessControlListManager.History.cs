/*
 * Builds a person's history of permissions and responsibilities over business objects of any type
 * T, and lists the person's current direct ACL entries. Permission items come from joining each
 * object's access control list id with the stored access list history. Responsibility items come
 * from replaying the objects' entity history records in time order. Both paths apply until in the
 * query and from only afterwards, through SkipEndedBefore, because earlier items decide what was
 * still in force at from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Permission;
using Telrovik.Repository;
using PermissionAccess = Telrovik.DataModels.Permission.PermissionAccess;
using ExtendedPermission = Telrovik.BusinessObjects.Permissions.ExtendedPermission;

namespace Telrovik.BusinessLogicLayer.Permissions.AccessControlLists
{
    public partial class AccessControlListManager
    {
        /// <summary>
        /// The person's own ACL rows, at most one per object; rights through groups are not
        /// included.
        /// </summary>
        private IQueryable<PersonPermissionEntry<TListDto>> GetPersonPermissionEntries<T, TListDto>(int personId)
            where T : BusinessBaseObject, IAccessListControlled
            where TListDto : BusinessBaseObjectListDto, IAccessListControlledDto, new()
        {
            // Returned as an IQueryable, so nothing runs until a caller enumerates it. The Where
            // guarantees a matching row, so each of the three FirstOrDefault lookups finds the
            // person's entry; if there are several, the first is used.
            return GetRepository<T>().All()
                .Where(p => p.AccessControlList.Persons.Any(e => e.PrincipalId == personId))
                .Select(p => new PersonPermissionEntry<TListDto>
                {
                    PermissionedObject = new TListDto
                    {
                        Id = p.Id,
                        Nummer = p.Nummer,
                        Name = p.Name,
                    },
                    AccessControlListId = p.AccessControlListId,
                    AccessType = p.AccessControlList.Persons.FirstOrDefault(e => e.PrincipalId == personId).Permission,
                    ExtendedPermissions = p.AccessControlList.Persons.FirstOrDefault(e => e.PrincipalId == personId).ExtendedPermissions,
                    DeniedExtendedPermissions = p.AccessControlList.Persons.FirstOrDefault(e => e.PrincipalId == personId).DeniedExtendedPermissions,
                });
        }

        /// <summary>
        /// One item per change of the person's effective right on an object of type T, from the
        /// access list history; losing the right is an End item.
        /// </summary>
        private IEnumerable<HistoryItem> GetPermissionHistoryItems<T>(int personId, DateTime? from, DateTime? until)
            where T : BusinessBaseObject, IAccessListControlled
        {
            var objects = GetRepository<T>().All()
                .Where(o => o.AccessControlListId != null)
                .Select(o => new { o.Id, o.Nummer, o.Name, AccessControlListId = o.AccessControlListId.Value });
            // Only until is applied in the query; older rows stay so that SkipEndedBefore can tell
            // which right was in force at from.
            var history = new PermissiveRepository<AccessListHistoryItem>().All()
                .Where(h => h.PersonId == personId && (until == null || h.Time <= until));

            // ToArray ends the database query, so MapListDto and Mapper.Map run in memory. Deny
            // maps to End, any value carrying the Write flag maps to Write, and everything else
            // maps to Read.
            var items = objects
                .Join(history, o => o.AccessControlListId, h => h.AccessControlListId, (o, h) => new { Object = o, h.Time, h.Permission, h.ExtendedPermission, h.CreatedBy })
                .ToArray()
                .Select(e => new HistoryItem
                {
                    Time = e.Time,
                    BaseObject = MapListDto<T>(e.Object.Id, e.Object.Nummer, e.Object.Name),
                    Person = Mapper.Map<PersonListDto>(e.CreatedBy),
                    Type = e.Permission == PermissionAccess.Deny ? HistoryItem.ItemType.End
                        : e.Permission.HasFlag(PermissionAccess.Write) ? HistoryItem.ItemType.Write
                        : HistoryItem.ItemType.Read,
                    ExtendedPermission = (ExtendedPermission)e.ExtendedPermission,
                });
            return SkipEndedBefore(items, from);
        }

        /// <summary>
        /// Items for the periods in which the person was Verantwortlicher or Stellvertreter of an
        /// object of type T, read from the objects' entity history.
        /// </summary>
        private IEnumerable<HistoryItem> GetResponsibilityHistoryItems<T>(int personId, DateTime? from, DateTime? until)
            where T : BusinessBaseObject
        {
            // The order matters: an entry equal to properties[0] later marks an item as
            // Verantwortlicher, and anything else marks it as Stellvertreter.
            var properties = new[] { nameof(DataModels.Interfaces.IResponsible.VerantwortlicherId), nameof(DataModels.Interfaces.IResponsible.StellvertreterId) };
            // Keeps only records up to until that changed one of the two properties, and drops
            // objects without such records before loading.
            var objects = GetRepository<T>().All()
                .Where(o => o.EntityHistory != null)
                .Select(o => new
                {
                    o.Id,
                    o.Nummer,
                    o.Name,
                    Records = o.EntityHistory.Records
                        .Where(r => until == null || r.ModifiedAt <= until)
                        .Select(r => new { r.ModifiedAt, r.ModifiedBy, Values = r.Values.Where(v => properties.Contains(v.PropertyName)) })
                        .Where(r => r.Values.Any()),
                })
                .Where(o => o.Records.Any())
                .ToArray();

            var items = new List<HistoryItem>();
            foreach (var o in objects)
            {
                var baseObject = MapListDto<T>(o.Id, o.Nummer, o.Name);
                // Holds, per property, whether the person had the role after the last record seen;
                // a missing key reads as false, so a first record naming someone else produces no
                // item.
                var holds = new Dictionary<string, bool>();
                foreach (var record in o.Records.OrderBy(r => r.ModifiedAt))
                {
                    foreach (var value in record.Values)
                    {
                        // Equals compares the deserialized value with the boxed personId, so any
                        // other value counts as someone else.
                        var isPerson = Equals(HistoryRecordValue.Deserialize(value.ValueSerialized), personId);
                        holds.TryGetValue(value.PropertyName, out var held);
                        // Only changes produce items. For example, Verantwortlicher set to the
                        // person, then to the person again, then to another person gives
                        // Verantwortlicher, then Verantwortlicher | End.
                        if (isPerson == held)
                            continue;
                        holds[value.PropertyName] = isPerson;
                        var type = value.PropertyName == properties[0] ? HistoryItem.ItemType.Verantwortlicher : HistoryItem.ItemType.Stellvertreter;
                        items.Add(new HistoryItem
                        {
                            Time = record.ModifiedAt,
                            BaseObject = baseObject,
                            Person = Mapper.Map<PersonListDto>(record.ModifiedBy),
                            Type = isPerson ? type : type | HistoryItem.ItemType.End,
                        });
                    }
                }
            }
            return SkipEndedBefore(items, from);
        }

        /// <summary>
        /// Drops the items of periods that were over before from: an item is kept when no newer
        /// item of the same object and kind lies before from.
        /// </summary>
        private static IEnumerable<HistoryItem> SkipEndedBefore(IEnumerable<HistoryItem> items, DateTime? from)
        {
            // The key keeps only the Verantwortlicher and Stellvertreter bits of Type, so a role's
            // start item and its End item share a group. The key also includes the DTO type,
            // because objects of different types can share an id. With from at day 10 and items on
            // days 2, 5 and 12, day 2 is dropped because day 5 lies between it and from. Day 5,
            // the state at from, and day 12 are kept.
            var kind = HistoryItem.ItemType.Verantwortlicher | HistoryItem.ItemType.Stellvertreter;
            return items
                .GroupBy(i => new { Type = i.BaseObject.GetType(), i.BaseObject.Id, Kind = i.Type & kind })
                .SelectMany(g => g.Where(i => from == null || !g.Any(n => n.Time > i.Time && n.Time < from)))
                .ToArray();
        }

        private static BusinessBaseObjectListDto MapListDto<T>(int id, string nummer, string name)
        {
            // The DTO type for T is looked up through MapperFactory with IAccessListControlledDto
            // and created by its parameterless constructor; the cast throws if that type is not a
            // BusinessBaseObjectListDto.
            var dto = (BusinessBaseObjectListDto)Activator.CreateInstance(MapperFactory.Instance.GetDtoType(typeof(T), new[] { typeof(IAccessListControlledDto) }));
            dto.Id = id;
            dto.Nummer = nummer;
            dto.Name = name;
            return dto;
        }
    }
}
