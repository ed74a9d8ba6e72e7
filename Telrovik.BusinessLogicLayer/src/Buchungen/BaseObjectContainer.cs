/*
 * Loads four kinds of cost-accounting objects (Kostenart, Kostenstelle, Kostenträger, Projekt)
 * into dictionaries keyed by Id, for use by the current person. Each loader projects a narrow
 * anonymous shape inside the repository query and switches to memory with AsEnumerable. It then
 * builds lightweight objects holding only ids, parent ids, responsible persons and the person's
 * ACL entries. The constructor reads the current person once and passes that Id to all four
 * loaders. GetFilteredBaseObjectIds then turns a single id into the set of matching object ids
 * from one of these dictionaries.
 */
using Telrovik.DataModels;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Permission;
using Telrovik.DataModels.Staff;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    /// <summary>
    /// Being a struct, a default instance has all four dictionaries null; only the constructor
    /// fills them.
    /// </summary>
    struct BaseObjectContainer
    {
        public BaseObjectContainer(DataRepository<Kostenart> kostenartRepository, DataRepository<Kostenstelle> kostenstelleRepository, DataRepository<Kostenträger> kostenträgerRepository, DataRepository<Projekt> projektRepository)
        {
            // Read once so all four dictionaries are built for the same person.
            var personId = PersonProvider.CurrentPerson.Id;
            // Each query runs here, eagerly; ToDictionary throws if two rows share an Id.
            this.Kostenarts = SelectKostenart(kostenartRepository, personId).ToDictionary(o => o.Id);
            this.Kostenstelles = SelectWithResponsible<Kostenstelle, KostenstelleBase, Geschäftsbereich>(kostenstelleRepository, personId).ToDictionary(o => o.Id);
            this.Kostenträgers = SelectKostenträger(kostenträgerRepository, personId).ToDictionary(o => o.Id);
            this.Projekts = SelectWithResponsible<Projekt, ProjektBase, Cluster>(projektRepository, personId).ToDictionary(o => o.Id);
        }
        /// <summary>
        /// Get-only, so the dictionaries are fixed after construction, though their contents stay
        /// mutable through IDictionary.
        /// </summary>
        public IDictionary<int, Kostenart> Kostenarts { get; }
        public IDictionary<int, Kostenstelle> Kostenstelles { get; }
        public IDictionary<int, Kostenträger> Kostenträgers { get; }
        public IDictionary<int, Projekt> Projekts { get; }

        /// <summary>
        /// Result is enumerated lazily until the caller materialises it.
        /// </summary>
        static IEnumerable<Kostenart> SelectKostenart(DataRepository<Kostenart> repository, int personId)
        {
            // The personId narrows only the ACL entries projected below, not which Kostenart rows
            // are returned.
            var query = repository.AllWithoutPermissions();
            // The nullable cast lets the query yield null for a missing alternative position. In
            // memory, Bilanzposition is always created, with Id 0 when BilanzpositionId is null.
            // AlternativeBilanzposition is built only when its id exists.
            return query
                .Select(o => new
                {
                    o.Id,
                    AllParents = o.AllParents.Select(p => p.Id),
                    o.ParentId,
                    PersonACLs = o.AccessControlList.Persons.Where(p => p.PrincipalId == personId),
                    Intermediates = o.AccessControlList.Groups.SelectMany(g => g.Intermediates).Where(i => i.PersonId == personId),
                    BilanzpositionId = o.BilanzpositionId,
                    BilanzpositionNummer = o.Bilanzposition.Nummer,
                    BilanzpositionGruppe = o.Bilanzposition.Gruppe,
                    BilanzpositionSoll = o.Bilanzposition.Soll,
                    AlternativeBilanzpositionId = o.AlternativeBilanzpositionId,
                    AlternativeBilanzpositionGruppe = o.AlternativeBilanzposition != null ? (BilanzpositionBase.Bilanzgruppe?)o.AlternativeBilanzposition.Gruppe : null,
                    Finanzpositionszuordnungen = o.Finanzpositionszuordnungen
                }
                )
                .AsEnumerable()
                .Select(o =>
                    new Kostenart
                    {
                        Id = o.Id,
                        AllParents = o.AllParents.Select(p => new Kontengruppe { Id = p }).ToArray(),
                        ParentId = o.ParentId,
                        AccessControlList = new AccessControlList
                        {
                            Persons = o.PersonACLs.ToArray(),
                            Groups = new AccessListGroup[]
                            {
                                new AccessListGroup
                                {
                                    // All of the person's intermediates from every group are
                                    // merged into one synthetic group, so which group they came
                                    // from is lost.
                                    Intermediates = o.Intermediates.ToArray()
                                }
                            }
                        },
                        BilanzpositionId = o.BilanzpositionId,
                        Bilanzposition = new Bilanzposition { Id = o.BilanzpositionId ?? 0, Nummer = o.BilanzpositionNummer, Gruppe = o.BilanzpositionGruppe, Soll = o.BilanzpositionSoll },
                        AlternativeBilanzpositionId = o.AlternativeBilanzpositionId,
                        AlternativeBilanzposition = o.AlternativeBilanzpositionId == null
                            ? null
                            : new Bilanzposition
                            {
                                Id = o.AlternativeBilanzpositionId.Value,
                                Gruppe = o.AlternativeBilanzpositionGruppe.Value
                            },
                        Finanzpositionszuordnungen = o.Finanzpositionszuordnungen
                    }
                );
        }

        /// <summary>
        /// Same pattern as SelectKostenart, adding the responsible persons, Leistungstyp and the
        /// Leistungsgruppen with only Id and NameHauptgruppe.
        /// </summary>
        static IEnumerable<Kostenträger> SelectKostenträger(DataRepository<Kostenträger> repository, int personId)
        {
            // As with Kostenart, personId filters only the ACL entries, not the Kostenträger rows.
            var query = repository.AllWithoutPermissions();
            return query
                .Select(o => new
                {
                    o.Id,
                    AllParents = o.AllParents.Select(p => p.Id),
                    o.VerantwortlicherId,
                    o.StellvertreterId,
                    PersonACLs = o.AccessControlList.Persons.Where(p => p.PrincipalId == personId),
                    Intermediates = o.AccessControlList.Groups.SelectMany(g => g.Intermediates).Where(i => i.PersonId == personId),
                    o.LeistungstypId,
                    Leistungsgruppen = o.Leistungsgruppen.Select(l => new { l.Id, l.NameHauptgruppe })
                }
                )
                .AsEnumerable()
                .Select(o =>
                    new Kostenträger
                    {
                        Id = o.Id,
                        AllParents = o.AllParents.Select(p => new Geschäftsfeld { Id = p }).ToArray(),
                        Verantwortlicher = new Person { Id = o.VerantwortlicherId },
                        VerantwortlicherId = o.VerantwortlicherId,
                        Stellvertreter = o.StellvertreterId.HasValue ? new Person { Id = o.StellvertreterId.Value } : null,
                        StellvertreterId = o.StellvertreterId,
                        AccessControlList = new AccessControlList
                        {
                            Persons = o.PersonACLs.ToArray(),
                            Groups = new AccessListGroup[]
                            {
                                new AccessListGroup
                                {
                                    // The person's intermediates from all groups are flattened
                                    // into a single group here as well.
                                    Intermediates = o.Intermediates.ToArray()
                                }
                            }
                        },
                        LeistungstypId = o.LeistungstypId,
                        Leistungstyp = new Leistungstyp { Id = o.LeistungstypId },
                        Leistungsgruppen = o.Leistungsgruppen.Select(l => new Leistungsgruppe { Id = l.Id, NameHauptgruppe = l.NameHauptgruppe }).ToArray()
                    }
                );
        }

        /// <summary>
        /// Shared loader for Kostenstelle (parents Geschäftsbereich) and Projekt (parents Cluster).
        /// The constraints let it create TObj and TParent and set Id, AllParents, responsible
        /// fields and the ACL.
        /// </summary>
        static IEnumerable<TObj> SelectWithResponsible<TObj,TBase,TParent>(DataRepository<TObj> repository, int personId) where TObj : TBase, IAccessListControlled, IResponsible, IParent<TParent>, new() where TBase : BusinessBaseObject<TBase, TParent> where TParent : TBase, new()
        {
            // Rows are not dropped based on personId here; only the ACL entries are.
            var query = repository.AllWithoutPermissions();
            // Persons are stubs carrying only an Id. Stellvertreter stays null when
            // StellvertreterId has no value, while Verantwortlicher is always created.
            return query
                .Select(o => new
                {
                    o.Id,
                    AllParents = o.AllParents.Select(p => p.Id),
                    o.VerantwortlicherId,
                    o.StellvertreterId,
                    PersonACLs = o.AccessControlList.Persons.Where(p => p.PrincipalId == personId),
                    Intermediates = o.AccessControlList.Groups.SelectMany(g => g.Intermediates).Where(i => i.PersonId == personId)
                }
                )
                .AsEnumerable()
                .Select(o =>
                new TObj
                {
                    Id = o.Id,
                    AllParents = o.AllParents.Select(p => new TParent { Id = p }).ToArray(),
                    VerantwortlicherId = o.VerantwortlicherId,
                    Verantwortlicher = new Person { Id = o.VerantwortlicherId },
                    StellvertreterId = o.StellvertreterId,
                    Stellvertreter = o.StellvertreterId.HasValue ? new Person { Id = o.StellvertreterId.Value } : null,
                    AccessControlList = new AccessControlList
                    {
                        Persons = o.PersonACLs.ToArray(),
                        Groups = new AccessListGroup[]
                        {
                            new AccessListGroup
                            {
                                // Same single-group flattening of the person's intermediates as in
                                // the other loaders.
                                Intermediates = o.Intermediates.ToArray()
                            }
                        }
                    }
                }
                );
        }

        /// <summary>
        /// Maps an id to the object ids it selects. Example: source holds 5 and 7, and 7 lists
        /// parent 3. Then id 5 gives {5}, id 3 gives {7}, and id 9 gives an empty set.
        /// </summary>
        public static HashSet<int> GetFilteredBaseObjectIds<TBaseObject, TBase, TParent>(IDictionary<int, TBaseObject> source, int id) where TBaseObject : BusinessBaseObject<TBase, TParent> where TBase : BusinessBaseObject where TParent : TBase
        {
            // A HashSet keeps the result free of duplicates, though each source key is visited at
            // most once anyway.
            var ids = new HashSet<int>();
            // A direct hit wins: only that id is returned, and objects listing it as a parent are
            // not added.
            if (source.TryGetValue(id, out TBaseObject nodeObject))
            {
                // The out value is not used; the lookup serves only as a membership test.
                ids.Add(id);
            }
            else
            {
                // Linear scan over every object. AllParents holds the full ancestor chain, so all
                // descendants at any depth match, not just direct children.
                foreach (var o in source.Values.Where(o => o.AllParents.Any(p => p.Id == id)))
                {
                    // Every object having the id anywhere among its ancestors is collected.
                    ids.Add(o.Id);
                }
            }

            // Empty when the id is neither a key nor any object's ancestor.
            return ids;
        }
    }
}
