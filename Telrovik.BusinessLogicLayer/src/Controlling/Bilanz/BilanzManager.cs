/*
 * Manages the Bilanzposition and Finanzposition hierarchies. It reads editor and list DTOs,
 * prepares blank items under a parent, saves items after checking that their numbers are unique,
 * and deletes items behind guards. Each hierarchy has a repository and a cache built over it. The
 * internal lookup methods read from the caches; editor, save and delete go to the repositories
 * directly. Saving a concrete Finanzposition also merges its Kostenart assignments and validates
 * them against those of every other non-deleted Finanzposition.
 */
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Interfaces;
using Telrovik.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.DataModels;
using Telrovik.Utils;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Controlling.Bilanz
{
    /// <summary>
    /// Owns the two caches, so the instance must be disposed to release them; the repositories are
    /// only borrowed.
    /// </summary>
    public class BilanzManager : ObjectManager<BilanzManager>, IDisposable
    {
        #region Fields and Constructors

        private readonly DataRepository<Kostenart> kostenartRepository;
        private readonly DataRepository<BilanzpositionBase> bilanzpositionBaseRepository;
        /// <summary>
        /// Built once in the constructor over the same repository instance, so reads through the
        /// cache and writes through the repository hit the same source.
        /// </summary>
        private readonly BilanzpositionCache bilanzpositionCache;
        private readonly DataRepository<FinanzpositionBase> finanzpositionBaseRepository;
        private readonly FinanzpositionCache finanzpositionCache;

        public BilanzManager(
            DataRepository<BilanzpositionBase> bilanzpositionBaseRepository,
            DataRepository<FinanzpositionBase> finanzpositionBaseRepository,
            DataRepository<Kostenart> kostenartRepository)
        {
            this.bilanzpositionBaseRepository = bilanzpositionBaseRepository;
            this.finanzpositionBaseRepository = finanzpositionBaseRepository;
            this.kostenartRepository = kostenartRepository;

            // The caches are created after the repository fields are assigned, because they are
            // handed those fields.
            this.bilanzpositionCache = new BilanzpositionCache(this.bilanzpositionBaseRepository);
            this.finanzpositionCache = new FinanzpositionCache(this.finanzpositionBaseRepository);
        }
        #endregion

        #region Bilanzposition

        internal IEnumerable<BilanzpositionListDto> GetBilanzpositionBebuchbarList()
        {
            // Returns only concrete, non-deleted Bilanzposition entries (no Bilanzpositionsebene),
            // since only those are returned as bookable.
            return bilanzpositionBaseRepository.All(DeletedScope.Exclude).OfType<Bilanzposition>().ToList<BilanzpositionListDto>();
        }

        internal IEnumerable<BilanzpositionListBaseDto> GetBilanzpositionsIncluding(int[] ids)
        {
            // Served from the cache rather than a fresh query.
            return bilanzpositionCache.GetAllIncluding(ids);
        }

        public BilanzpositionEditorDto GetBilanzposition(int id)
        {
            var entity = new BilanzpositionEditorDto();
            // Includes deleted items so that a deleted Bilanzposition can still be opened in the
            // editor.
            entity.With(bilanzpositionBaseRepository.All(DeletedScope.Include), id);
            // Loads the item again with its references to fill the parent chain; First throws if
            // the id does not exist.
            entity.SetParents(bilanzpositionBaseRepository.All(DeletedScope.Include).WithId(id).IncludeReferences<BilanzpositionBase, BilanzpositionBaseDto>().First().AllParents);
            return entity;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.Bilanz)]
        public ListDto<BilanzpositionPreviewBaseDto> GetBilanzpositionPreviewList(bool showDeletedItems)
        {
            // Deleted items are included only when showDeletedItems is true.
            return GetListDto<BilanzpositionBase, BilanzpositionPreviewBaseDto>(bilanzpositionBaseRepository, showDeletedItems);
        }

        public BilanzpositionEditorDto GetNewBilanzposition(BilanzpositionsebeneListDto parent, bool isConcrete)
        {
            // isConcrete chooses a leaf Bilanzposition; otherwise a grouping Bilanzpositionsebene
            // is created.
            var o = isConcrete
                ? new Bilanzposition() as BilanzpositionBase
                : new Bilanzpositionsebene() as BilanzpositionBase;
            // A null parent leaves ParentId null, so the new item starts at the top level.
            o.ParentId = parent?.Id;

            // Parents lists the chosen parent's ancestors followed by the parent itself, keeping
            // only levels, so the editor can show the full path down to the new item.
            var dto = new BilanzpositionEditorDto
            {
                Parents = bilanzpositionBaseRepository.All(DeletedScope.Exclude).WithId(o.ParentId).SelectMany(x => x.AllParents.Concat(new[] { x })).OfType<Bilanzpositionsebene>().ToList<BilanzpositionsebeneListDto>().ToArray(),
            };
            dto.With(o);
            return dto;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.Bilanz)]
        public int SaveBilanzposition(BilanzpositionBaseDto dto)
        {
            // Any DTO that is not a BilanzpositionDto is cast to BilanzpositionsebeneDto; another
            // type throws InvalidCastException. Both branches run the same number check.
            return (dto switch
            {
                BilanzpositionDto d => SaveEntity(d, bilanzpositionBaseRepository, additionalChecks: CheckBilanzposition),
            _ => SaveEntity((BilanzpositionsebeneDto)dto, bilanzpositionBaseRepository, additionalChecks: CheckBilanzposition),
            }).Id;
        }

        internal static BilanzpositionBase.Bilanzgruppe GetGruppeByNumber(string number)
        {
            // Only the first character decides the group. For example, "2100" gives 2 and Passiva.
            // Blank input, or a leading non-digit such as "A1" or " 1", returns the enum's default
            // value.
            if (string.IsNullOrWhiteSpace(number) || !int.TryParse(number.Substring(0, 1), out var gruppenId))
            {
                return default(BilanzpositionBase.Bilanzgruppe);
            }

            switch (gruppenId)
            {
                case 1:
                    return BilanzpositionBase.Bilanzgruppe.Aktiva;
                case 2:
                    return BilanzpositionBase.Bilanzgruppe.Passiva;
                case 9:
                    return BilanzpositionBase.Bilanzgruppe.Neutral;
                default:
                    // Every other first digit, that is 0 and 3 to 8, maps to Aufwand.
                    return BilanzpositionBase.Bilanzgruppe.Aufwand;
            }
        }

        public void DeleteBilanzposition(int id)
        {
            // Yields one flag per matching non-deleted concrete Bilanzposition; the flag is true
            // when all of its Kostenart assignments are deleted (or when it has none).
            var kostenartGeloescht = bilanzpositionBaseRepository.AllOfType<Bilanzposition>(DeletedScope.Exclude).WithId(id)
                .Select(b=>b.Kostenartzuordnungen.All(k=>k.DeletedAt != null));
            // All over an empty sequence is true. When the id belongs to a Bilanzpositionsebene or
            // is unknown, deletion is therefore not blocked here.
            if (kostenartGeloescht.All(r=>r == true))
            {
                DeleteEntity<BilanzpositionBase>(id, bilanzpositionBaseRepository);
            }
            else
            {
                throw new DtoValidationException(new ValidationError[] { new ValidationError(nameof(Bilanzposition.Kostenartzuordnungen), "Die Bilanzposition kann nicht gelöscht werden, da ihr nicht gelöschte Kostenarten zugeordnet sind.") });
            }
        }

        private System.Collections.Generic.IEnumerable<ValidationError> CheckBilanzposition(BilanzpositionBase entity)
        {
            {
                // The item being saved is excluded from the lookup, so saving an unchanged number
                // does not report itself.
                if (NumberExists(bilanzpositionBaseRepository.All(DeletedScope.Exclude), entity, out var vi))
                {
                    yield return new ValidationError(nameof(BilanzpositionBase.Nummer), $@"Die Nummer {vi.Nummer} ist bereits an {vi.Name} vergeben.");
                }
            }
        }

        #endregion Bilanzposition

        #region Finanzposition

        internal IEnumerable<FinanzpositionListBaseDto> GetFinanzpositionsWithParents(params int[] ids)
        {
            // Returns the requested items with their parents, plus every item flagged to be shown.
            return finanzpositionCache.GetWithParentsAndForced(ids);
        }

        public FinanzpositionEditorDto GetFinanzposition(int id)
        {
            var entity = new FinanzpositionEditorDto();
            entity.With(finanzpositionBaseRepository.All(DeletedScope.Include), id);
            // Single throws if the id is missing, or if it matches more than one row.
            entity.SetParents(finanzpositionBaseRepository.All(DeletedScope.Include).WithId(id).IncludeReferences<FinanzpositionBase, FinanzpositionBaseDto>().Single().AllParents);
            return entity;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.Bilanz)]
        public ListDto<FinanzpositionPreviewBaseDto> GetFinanzpositionPreviewList(bool showDeletedItems)
        {
            return GetListDto<FinanzpositionBase, FinanzpositionPreviewBaseDto>(finanzpositionBaseRepository, showDeletedItems);
        }

        public FinanzpositionEditorDto GetNewFinanzposition(FinanzpositionsebeneListDto parent, bool isConcrete)
        {
            var o = isConcrete
                ? new Finanzposition() as FinanzpositionBase
                : new Finanzpositionsebene() as FinanzpositionBase;
            o.ParentId = parent?.Id;

            var dto = new FinanzpositionEditorDto
            {
                Parents = finanzpositionBaseRepository.All(DeletedScope.Exclude).WithId(o.ParentId).SelectMany(x => x.AllParents.Concat(new[] { x })).OfType<Finanzpositionsebene>().ToList<FinanzpositionsebeneListDto>().ToArray(),
            };
            dto.With(o);
            return dto;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.Bilanz)]
        public int SaveFinanzposition(FinanzpositionBaseDto dto)
        {
            // The callback merges the Kostenart assignments from the DTO into the entity.
            // CheckKostenartzuordnungen is passed as an extra validation, and the
            // Finanzpositionsebene branch gets only the number check.
            FinanzpositionBase entity = dto switch
            {
                FinanzpositionDto d => SaveEntity(d, finanzpositionBaseRepository,
                    (baseEntity, _dto) => {
                        if(baseEntity is Finanzposition _entity)
                        {
                            // Creates the collection first so that the Remove and AddRange calls
                            // below never act on null.
                            if (_entity.Kostenartzuordnungen == null)
                            {
                                _entity.Kostenartzuordnungen = new System.Collections.ObjectModel.Collection<Finanzpositionszuordnung>();
                            }
                            // Each incoming assignment is matched by Id to an existing one. A
                            // match is mapped onto the existing object in place; no match yields a
                            // new entity. A null DTO list becomes empty, which removes every
                            // existing assignment.
                            var dtos = (_dto.Kostenartzuordnungen ?? new FinanzpositionszuordnungKostenartDto[] { }).Select(z => new { New = z, Existing = _entity.Kostenartzuordnungen.SingleOrDefault(e => e.Id == z.Id) }).Select(o => o.Existing != null ? Mapper.Map(o.New, o.Existing) : Mapper.Map<Finanzpositionszuordnung>(o.New)).ToList();

                            // Existing assignments whose Id is absent from the DTO are removed.
                            // ToList takes a snapshot first, so the collection is not changed
                            // while it is being enumerated.
                            foreach (var e in _entity.Kostenartzuordnungen?.Where(e => !dtos.Any(f => f.Id == e.Id)).ToList())
                                _entity.Kostenartzuordnungen.Remove(e);

                            // Only Id 0 items are added, because updated ones are already in the
                            // collection. Example: existing {3, 5} with DTO {3, new} keeps 3
                            // updated, removes 5 and adds the new one.
                            _entity.Kostenartzuordnungen.AddRange(dtos.Where(e => e.Id == 0));
                        }
                    }, additionalChecks: CheckFinanzposition, null, null, CheckKostenartzuordnungen),
                _ => SaveEntity((FinanzpositionsebeneDto)dto, finanzpositionBaseRepository, additionalChecks: CheckFinanzposition),
            };
            // The saved entity's Id is returned to the caller; for a new item this is the Id
            // assigned during the save.
            return entity.Id;
        }

        public void CheckKostenartzuordnungen(FinanzpositionBase entity, FinanzpositionDto dto)
        {
            // A null list means there is nothing to validate.
            if (dto.Kostenartzuordnungen == null)
            {
                return;
            }
            // None is rejected before the duplicate checks.
            if (dto.Kostenartzuordnungen.Any(k => k.Inhalt == FinanzpositionszuordnungDto.ZuordnungInhalt.None))
            {
                throw new ArgumentOutOfRangeException(nameof(FinanzpositionDto.Kostenartzuordnungen), @"None ist kein gültiger Wert für den Inhalt einer Kostenartzuordnung.");
            }
            // Finds Kostenarten that appear more than once within this DTO, keyed by Id and Name;
            // their names are listed in the error.
            var doubleAssignments = dto.Kostenartzuordnungen.GroupBy(z => new { z.Kostenart.Id, z.Kostenart.Name }).Where(g => g.Count() > 1).Select(g => g.Key.Name).ToArray();
            if (doubleAssignments.Any())
            {
                throw new DtoValidationException(nameof(FinanzpositionDto.Kostenartzuordnungen), $"Die folgenden Kostenarten wurden mehrfach zugeordnet: {string.Join(", ", doubleAssignments)}");
            }
            // Checks against all other non-deleted Finanzpositions without permission filtering,
            // so conflicts are found even in items the current user cannot see.
            var andere = finanzpositionBaseRepository.AllWithoutPermissions(DeletedScope.Exclude).OfType<Finanzposition>().Where(f => f.Id != dto.Id);
            // Projected and materialized once, so the conflict test below runs in memory.
            var kostenartzuordnungenQuery = andere.SelectMany(f => f.Kostenartzuordnungen.Select(z => new { Finanzposition = new FinanzpositionListDto { AnzeigenFinanzrechnung = z.Finanzposition.AnzeigenFinanzrechnung, HasFooterSum = z.Finanzposition.HasFooterSum, Id = z.Finanzposition.Id, Name = z.Finanzposition.Name, Nummer = z.Finanzposition.Nummer, ParentId = z.Finanzposition.ParentId, Präfix = z.Finanzposition.Präfix }, z.KostenartId, z.Inhalt, z.Vorzeichenumkehr })).ToArray();
            // A new assignment conflicts when another Finanzposition uses the same Kostenart and
            // either side is Beides, or the entity value equals the DTO value minus one. The
            // same-content match relies on that numeric offset between the two enums.
            var doppelt = dto.Kostenartzuordnungen.Where(k => kostenartzuordnungenQuery.Any(e => e.KostenartId == k.Kostenart.Id && (e.Inhalt == Finanzpositionszuordnung.ZuordnungInhalt.Beides || (k.Inhalt == FinanzpositionszuordnungDto.ZuordnungInhalt.Beides || (int)e.Inhalt == ((int)k.Inhalt) - 1)))).Select(k => new { k.Kostenart, kz = kostenartzuordnungenQuery.Where(e => e.KostenartId == k.Kostenart.Id && (e.Inhalt == Finanzpositionszuordnung.ZuordnungInhalt.Beides || (k.Inhalt == FinanzpositionszuordnungDto.ZuordnungInhalt.Beides || (int)e.Inhalt == ((int)k.Inhalt) - 1))).Select(e => new { e.Finanzposition, e.Inhalt }) }).ToArray();
            if (doppelt.Any())
            {
                // Produces one error per conflicting existing assignment, so one Kostenart can
                // report several Finanzpositions.
                throw new DtoValidationException(doppelt.SelectMany(z => z.kz.Select(e => new ValidationError(nameof(FinanzpositionDto.Kostenartzuordnungen), $"Die Kostenart {z.Kostenart} ist bereits der Finanzposition {e.Finanzposition} als {e.Inhalt} zugeordnet."))));
            }
        }

        private System.Collections.Generic.IEnumerable<ValidationError> CheckFinanzposition(FinanzpositionBase entity)
        {
            {
                // Same uniqueness rule as for Bilanzposition, but run against the Finanzposition
                // repository.
                if (NumberExists(finanzpositionBaseRepository.All(DeletedScope.Exclude), entity, out var vi))
                {
                    yield return new ValidationError(nameof(FinanzpositionBase.Nummer), $@"Die Nummer {vi.Nummer} ist bereits an {vi.Name} vergeben.");
                }
            }
        }

        public void DeleteFinanzposition(int id)
        {
            // A missing id gives null; the system-type check is then skipped and DeleteEntity
            // still runs.
            var f = finanzpositionBaseRepository.All(DeletedScope.Exclude).WithId(id).SingleOrDefault();
            // Any SystemType other than Normal marks a system item, and those cannot be deleted.
            if(f != null && f.SystemType != FinanzpositionBase.Type.Normal)
            {
                throw new InvalidOperationException("Eine System-Finanzposition kann nicht gelöscht werden.");
            }
            DeleteEntity<FinanzpositionBase>(id, finanzpositionBaseRepository);
        }

        internal IDictionary<FinanzpositionBase.Type, int> GetSystemFinanzpositionIds()
        {
            // Keyed by SystemType, so two non-deleted items with the same system type make
            // ToDictionary throw ArgumentException.
            return finanzpositionBaseRepository.AllWithoutPermissions(DeletedScope.Exclude).Where(p => p.SystemType != FinanzpositionBase.Type.Normal).ToDictionary(p => p.SystemType, p => p.Id);
        }

        #endregion  Finanzposition

        private static bool NumberExists<T>(IQueryable<T> query, BusinessBaseObject entity, out (string Nummer, string Name) existing)
                                    where T : BusinessBaseObject
        {
            // A new entity (Id 0) clashes with any row carrying its number; a saved one ignores
            // its own row. Example: saving Id 5 with Nummer "100" while Id 7 holds "100" reports
            // Id 7.
            var match = query
                .Where(k => k.Nummer == entity.Nummer && (entity.Id == 0 || k.Id != entity.Id))
                .Select(k => new { k.Name, k.Nummer }).FirstOrDefault();
            // When no match is found, existing is set to the default tuple, and its values are
            // only read when true is returned.
            existing = match != null 
                ? (match.Nummer, match.Name)
                : default;
            return match != null;
        }

        private static ListDto<TDto> GetListDto<TEntity, TDto>(PermissiveRepository<TEntity> repository, bool showDeletedItems)
            where TEntity : EntityBase, DataModels.Interfaces.INotDeletable
            where TDto : Dto
        {
            // Builds the list DTO from the repository, including deleted rows only when
            // showDeletedItems is true.
            return new ListDto<TDto>()
                .With(repository.AllOptionalWithDeleted(showDeletedItems));
        }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless; the caches are released once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.bilanzpositionCache.Dispose();
                    this.finanzpositionCache.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Hides rather than overrides the base member. This method runs when called through a
        /// BilanzManager or IDisposable reference, but not through an ObjectManager reference.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
        }

        class FinanzpositionCache : BusinessBaseObjectCache<FinanzpositionBase, Finanzpositionsebene, Finanzposition, FinanzpositionListBaseDto, FinanzpositionsebeneListDto, FinanzpositionListDto>
        {
            public FinanzpositionCache(DataRepository<FinanzpositionBase> source) : base(source)
            {
            }
            /// <summary>
            /// The cache is rebuilt first if it has been invalidated, so that the forced flags are
            /// read from current data.
            /// </summary>
            public IEnumerable<FinanzpositionListBaseDto> GetWithParentsAndForced(int[] ids)
            {
                this.BuildCacheIfInvalidated();
                // Non-deleted items with ForceShow set are always added to the result, whatever
                // ids are requested.
                var forced = objects.Values.Where(o => o.ForceShow && !o.IsDeleted).Select(o => o.Id).ToArray();
                // Union removes items that appear in both parent chains, so shared ancestors are
                // returned once.
                return GetWithParents(ids).Union(GetWithParents(forced));
            }
        }

        /// <summary>
        /// Adds nothing to the base cache; it only fixes the Bilanzposition type arguments.
        /// </summary>
        class BilanzpositionCache : BusinessBaseObjectCache<BilanzpositionBase, Bilanzpositionsebene, Bilanzposition, BilanzpositionListBaseDto, BilanzpositionsebeneListDto, BilanzpositionListDto>
        {
            public BilanzpositionCache(DataRepository<BilanzpositionBase> source) : base(source)
            {
            }
        }
        #endregion
    }
}
