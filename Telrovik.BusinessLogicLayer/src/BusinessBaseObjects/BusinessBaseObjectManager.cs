/*
 * Manages four group-and-item master-data hierarchies: Kostenart under Kontengruppe, Kostenstelle
 * under Geschäftsbereich, Kostenträger under Geschäftsfeld, and Projekt under Cluster. For each it
 * offers lists, previews, editor DTOs, creation, saving, deletion and moving an object to another
 * parent. Every family has a DataRepository and a PermissiveRepository. The private ...Repository
 * properties choose between them on each call from the current person's StammdatenBearbeiten
 * right, while ignorePermissions flags make the choice explicitly. Saves go through the inherited
 * SaveEntity with a shared number-uniqueness check plus per-family callbacks that guard number and
 * responsible-person changes. Lookups that need parents are served by caches built in field
 * initializers, which Dispose releases.
 */
using AutoMapper;
using AutoMapper.Extensions.ExpressionMapping;
using DelegateDecompiler;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Controlling.Bilanz;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;
using Serialize.Linq.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects;

/// <summary>
/// Repositories come in pairs per family, and the permissive one is what both ignorePermissions =
/// true and the privileged path select. The three managers supply editor lookup lists,
/// Bilanzpositionen and Leistungstypen, plus the staff data used for Kostenstelle membership and
/// deletion checks.
/// </summary>
public class BusinessBaseObjectManager(
    PermissiveRepository<KostenartBase> permissiveKostenartRepository,
    DataRepository<KostenartBase> kostenartRepository,
    PermissiveRepository<KostenstelleBase> permissiveKostenstelleRepository,
    DataRepository<KostenstelleBase> kostenstelleRepository,
    PermissiveRepository<KostenträgerBase> permissiveKostenträgerRepository,
    DataRepository<KostenträgerBase> kostenträgerRepository,
    PermissiveRepository<ProjektBase> permissiveProjektRepository,
    DataRepository<ProjektBase> projektRepository,
    DataRepository<Leistungsgruppe> leistungsgruppeRepository,
    RepositoryProvider repositoryProvider,
    StaffManager staffManager,
    BilanzManager bilanzManager,
    LeistungstypManager leistungstypManager)
    : ObjectManager<BusinessBaseObjectManager>, IDisposable
{
    private readonly StaffManager staffManager = staffManager;
    private readonly BilanzManager bilanzManager = bilanzManager;
    private readonly LeistungstypManager leistungstypManager = leistungstypManager;

    private readonly DataRepository<Leistungsgruppe> leistungsgruppeRepository = leistungsgruppeRepository;
    private readonly RepositoryProvider repositoryProvider = repositoryProvider;

    private readonly PermissiveRepository<KostenartBase> permissiveKostenartRepository = permissiveKostenartRepository;
    private readonly DataRepository<KostenartBase> kostenartRepository = kostenartRepository;
    /// <summary>
    /// Built once per manager instance from both Kostenart repositories and used by
    /// GetControllingKostenartsIncluding. The kontengruppe cache below reads the permissive
    /// repository, and the other caches read their family's data repository.
    /// </summary>
    private readonly ControllingKostenartCache controllingKostenartCache = new(permissiveKostenartRepository, kostenartRepository);
    private readonly KostenartCache kostenartCache = new(kostenartRepository);
    private readonly KontengruppeCache kontengruppeCache = new(permissiveKostenartRepository);

    private readonly PermissiveRepository<KostenstelleBase> permissiveKostenstelleRepository = permissiveKostenstelleRepository;
    private readonly DataRepository<KostenstelleBase> kostenstelleRepository = kostenstelleRepository;
    private readonly KostenstelleCache kostenstelleCache = new(kostenstelleRepository);

    private readonly PermissiveRepository<KostenträgerBase> permissiveKostenträgerRepository = permissiveKostenträgerRepository;
    private readonly DataRepository<KostenträgerBase> kostenträgerRepository = kostenträgerRepository;
    private readonly KostenträgerCache kostenträgerCache = new(kostenträgerRepository);

    private readonly PermissiveRepository<ProjektBase> permissiveProjektRepository = permissiveProjektRepository;
    private readonly DataRepository<ProjektBase> projektRepository = projektRepository;
    private readonly ProjektCache projektCache = new(projektRepository);

    /// <summary>
    /// Shared by every instance of the manager. It rewrites the caller's predicate in
    /// GetKostenartList before that predicate reaches the query.
    /// </summary>
    private static readonly PermissionCheckerLinqProvider visitor = new();

    #region Kostenart

    /// <summary>
    /// Privileged users get the permissive repository and everyone else gets the data repository.
    /// The choice is re-evaluated on every access, so a change in the current person's rights takes
    /// effect on the next call.
    /// </summary>
    private PermissiveRepository<KostenartBase> KostenartRepository => SelectRepositoryByPermission(kostenartRepository, permissiveKostenartRepository);

    /// <summary>
    /// Returns Kontengruppen and Kostenarten as one preview list, with deleted rows only when
    /// showDeletedItems is true; the assembly happens in GetListDto.
    /// </summary>
    public ListDto<KostenartPreviewBaseDto> GetKostenartPreviewList(bool showDeletedItems)
    {
        return GetListDto<KostenartBase, KostenartPreviewBaseDto, Kontengruppe, KontengruppePreviewDto, Kostenart, KostenartPreviewDto>(
            KostenartRepository,
            showDeletedItems);
    }

    /// <summary>
    /// Groups come first: they are mapped to KontengruppeListDto and narrowed to the shared base
    /// DTO with OfType. The concrete Kostenarten from GetKostenartList follow, using the same
    /// ignorePermissions choice. The result is materialised into an array, so enumerating it again
    /// does not re-run the queries.
    /// </summary>
    public IEnumerable<KostenartListBaseDto> GetKostenartBaseList(bool ignorePermissions = false)
    {
        var repository = ignorePermissions ? permissiveKostenartRepository : kostenartRepository;
        return repository.AllOfType<Kontengruppe>()
            .ToList<KontengruppeListDto>()
            .AsEnumerable()
            .OfType<KostenartListBaseDto>()
            .Concat(GetKostenartList(ignorePermissions: ignorePermissions))
            .ToArray();
    }

    internal IEnumerable<KontengruppeListDto> GetKontengruppenWithParents(params int[] ids)
    {
        return kontengruppeCache.GetWithParents(ids);
    }

    internal IEnumerable<KostenartListDto> GetKostenartList(Expression<Func<Kostenart, bool>>? predicate = null, bool ignorePermissions = false)
    {
        var repository = ignorePermissions ? permissiveKostenartRepository : kostenartRepository;
        IQueryable<Kostenart> query = repository.AllOfType<Kostenart>();
        // The shared visitor rewrites the predicate first. If the predicate is null, or the
        // visitor returns null, a match-all filter is used instead, so a call with no arguments
        // returns every Kostenart the chosen repository exposes.
        var visitedExpression = (Expression<Func<Kostenart, bool>>?)visitor.Visit(predicate);
        return query.Where(visitedExpression ?? (_ => true)).ToList<KostenartListDto>().ToArray();
    }

    /// <summary>
    /// A raw query over concrete Kostenarten in the data repository. Callers compose further
    /// filters onto it before it executes.
    /// </summary>
    internal IQueryable<Kostenart> Kostenarts => kostenartRepository.AllOfType<Kostenart>();

    internal IEnumerable<KostenartListBaseDto> GetKostenartsWithParentsIncluding(params int[] ids)
    {
        return kostenartCache.GetAllIncluding(ids);
    }

    internal IEnumerable<ControllingKostenartListDto> GetControllingKostenartList(
        Expression<Func<Kostenart, bool>>? predicate = null)
    {
        // Unlike GetKostenartList, the predicate is applied as given, without the visitor, and
        // always against the data repository.
        IQueryable<Kostenart> query = kostenartRepository.AllOfType<Kostenart>();
        return query.Where(predicate ?? (_ => true)).ToList<ControllingKostenartListDto>().ToArray();
    }

    internal IEnumerable<ControllingKostenartListDto> GetControllingKostenartsIncluding(params int[] ids)
    {
        return controllingKostenartCache.GetAllIncluding(ids);
    }

    public KostenartEditorDto GetKostenart(int id)
    {
        var dto = new KostenartEditorDto { Bilanzpositionen = [.. bilanzManager.GetBilanzpositionBebuchbarList()] };
        // With loads the DTO by id with deleted rows included. The entity is then read a second
        // time only to hand its ancestor chain to SetParents, so a deleted Kostenart still opens
        // with its parents.
        dto.With(KostenartRepository.All(DeletedScope.All), id);
        var entity = KostenartRepository.All(DeletedScope.All).WithId(id).SingleOrDefault();
        dto.SetParents(entity.AllParents);
        SetWritePermissions(dto);
        return dto;
    }

    [RequiredFunction(FunctionConstants.StammdatenBearbeiten)]
    public KostenartEditorDto GetNewKostenart(KontengruppeListDto parent, bool isConcrete)
    {
        // isConcrete picks a bookable Kostenart; otherwise a Kontengruppe is created. Either one
        // gets a generated number derived from the parent's number.
        var entity = isConcrete
            ? (KostenartBase)new Kostenart()
            : new Kontengruppe();
        entity.Nummer = CreateNewNumberForKostenart(parent);
        entity.ParentId = parent?.Id;
        // Parents is the chosen parent group preceded by its own ancestors, built by SelectMany
        // over AllParents plus the group itself. IncludeReferences is applied before AllParents is
        // read.
        var dto = new KostenartEditorDto
        {
            Parents = [.. KostenartRepository.AllOfType<Kontengruppe>().WithId(entity.ParentId).IncludeReferences<Kontengruppe, KontengruppeDto>()
                .SelectMany(x => x.AllParents.Concat(new[] { x })).OfType<Kontengruppe>().ToList<KontengruppeListDto>().ToArray()],
            Bilanzpositionen = [.. bilanzManager.GetBilanzpositionBebuchbarList()]
        };
        dto.With(entity);
        // Marked writable without a per-user check, because the method itself requires
        // StammdatenBearbeiten.
        dto.Dto.IsWritable = true;
        return dto;
    }

    public int SaveKostenart(KostenartBaseDto dto)
    {
        // SaveKostenart_Check supplies the validation errors, and CheckForNumberChange receives
        // the entity and the incoming DTO. The remaining optional arguments stay null. The method
        // returns the saved entity's Id.
        return SaveEntity(dto, KostenartRepository, null, SaveKostenart_Check, null, null, CheckForNumberChange).Id;
    }

    private IEnumerable<ValidationError> SaveKostenart_Check(KostenartBase entity)
    {
        // The generic checks, number uniqueness and deleted responsible persons, run first.
        // Because this is an iterator, none of the checks runs until the caller enumerates the
        // result.
        foreach (var e in SaveBusinessBaseObject_Check(entity))
        {
            yield return e;
        }
        if (entity is Kostenart kostenart)
        {
            // The side and group rules apply only when both positions are set. With only one of
            // them set, these rules are skipped.
            if (kostenart.Bilanzposition is not null && kostenart.AlternativeBilanzposition is not null)
            {
                // An equal Soll flag means both positions sit on the same side. The error is
                // reported on both fields so that each one can be marked.
                if (kostenart.Bilanzposition.Soll == kostenart.AlternativeBilanzposition.Soll)
                {
                    yield return new ValidationError(nameof(kostenart.Bilanzposition),
                        "Bilanzposition und alternative Bilanzposition müssen auf verschiedenen Seiten (Soll/Haben) sein.");
                    yield return new ValidationError(nameof(kostenart.AlternativeBilanzposition),
                        "Bilanzposition und alternative Bilanzposition müssen auf verschiedenen Seiten (Soll/Haben) sein.");
                }
                var alternativeGruppe = kostenart.AlternativeBilanzposition.Gruppe;
                // Aktiva must pair with Passiva and Passiva with Aktiva, GuV with GuV and Umlage
                // with Umlage. For example, a Bilanzposition in Aktiva whose alternative is also
                // in Aktiva yields the Passivaseite error. Any group not listed in the switch
                // passes without a check.
                switch (kostenart.Bilanzposition.Gruppe)
                {
                    case BilanzpositionBase.Bilanzgruppe.Aktiva:
                        if (alternativeGruppe != BilanzpositionBase.Bilanzgruppe.Passiva)
                            yield return new ValidationError(nameof(kostenart.AlternativeBilanzposition), "Die alternative Bilanzposition muss auf Passivaseite sein");
                        break;
                    case BilanzpositionBase.Bilanzgruppe.Passiva:
                        if (alternativeGruppe != BilanzpositionBase.Bilanzgruppe.Aktiva)
                            yield return new ValidationError(nameof(kostenart.AlternativeBilanzposition), "Die alternative Bilanzposition muss auf Aktivaseite sein");
                        break;
                    case BilanzpositionBase.Bilanzgruppe.GuV:
                        if (alternativeGruppe != BilanzpositionBase.Bilanzgruppe.GuV)
                            yield return new ValidationError(nameof(kostenart.AlternativeBilanzposition), "Die alternative Bilanzposition muss auch in der GuV sein.");
                        break;
                    case BilanzpositionBase.Bilanzgruppe.Umlage:
                        if (alternativeGruppe != BilanzpositionBase.Bilanzgruppe.Umlage)
                            yield return new ValidationError(nameof(kostenart.AlternativeBilanzposition), "Die alternative Bilanzposition muss sich auch im Umlagenbereich befinden.");
                        break;
                }
            }

            // This check is independent of the alternative position, so a single Bilanzposition
            // that has a DeletedAt value still fails.
            if (kostenart.Bilanzposition?.DeletedAt is { })
                yield return new ValidationError(nameof(kostenart.Bilanzposition), "Die Kostenart ist einer gelöschten Bilanzposition zugeordnet.");
        }
    }

    public void DeleteKostenart(int id)
    {
        DeleteEntity(id, KostenartRepository);
    }

    #endregion

    #region Kostenstelle

    /// <summary>
    /// Same permission-based repository choice as KostenartRepository, applied to the Kostenstelle
    /// family.
    /// </summary>
    private PermissiveRepository<KostenstelleBase> KostenstelleRepository => SelectRepositoryByPermission(kostenstelleRepository, permissiveKostenstelleRepository);

    public IEnumerable<KostenstelleListBaseDto> GetKostenstelleBaseList(bool ignorePermissions = false)
    {
        var repository = ignorePermissions ? permissiveKostenstelleRepository : kostenstelleRepository;
        // Same shape as GetKostenartBaseList: Geschäftsbereiche first, then the concrete
        // Kostenstellen, both from the repository chosen by ignorePermissions.
        return repository.AllOfType<Geschäftsbereich>()
            .ToList<GeschäftsbereichListDto>()
            .AsEnumerable()
            .OfType<KostenstelleListBaseDto>()
            .Concat(GetKostenstelleList(ignorePermissions: ignorePermissions))
            .ToArray();
    }

    internal IEnumerable<KostenstelleListBaseDto> GetKostenstellenWithParents(params int[] ids)
    {
        return kostenstelleCache.GetWithParents(ids);
    }

    /// <summary>
    /// Excludes deleted Kostenstellen unless a wider deletedScope is passed. It returns a query, so
    /// callers can add filters before it executes.
    /// </summary>
    public IQueryable<Kostenstelle> GetKostenstelles(bool ignorePermissions = false, DeletedScope deletedScope = DeletedScope.Exclude)
    {
        var repository = ignorePermissions ? permissiveKostenstelleRepository : kostenstelleRepository;
        return repository.AllOfType<Kostenstelle>(deletedScope);
    }

    internal IEnumerable<KostenstelleListDto> GetKostenstelleList(Expression<Func<Kostenstelle, bool>>? predicate = null, bool ignorePermissions = false)
    {
        var query = GetKostenstelles(ignorePermissions);
        // A null predicate leaves the query unfiltered, so every non-deleted Kostenstelle in the
        // chosen repository is mapped.
        if (predicate != null)
            query = query.Where(predicate);

        return query.ToList<KostenstelleListDto>();
    }

    public ListDto<KostenstellePreviewBaseDto> GetKostenstellePreviewList(bool showDeletedItems)
    {
        return GetListDto<KostenstelleBase, KostenstellePreviewBaseDto, Geschäftsbereich, GeschäftsbereichPreviewDto, Kostenstelle, KostenstellePreviewDto>(
            KostenstelleRepository,
            showDeletedItems);
    }

    internal IEnumerable<KostenstelleListBaseDto> GetKostenstellesWithParentsIncluding(params int[] ids)
    {
        return kostenstelleCache.GetAllIncluding(ids);
    }

    /// <summary>
    /// The active variant of the cache lookup; the cache decides which entries count as active.
    /// </summary>
    internal IEnumerable<KostenstelleListBaseDto> GetActiveKostenstellesWithParentsIncluding(params int[] ids)
    {
        return kostenstelleCache.GetAllActiveIncluding(ids);
    }

    public KostenstelleEditorDto GetKostenstelle(int id)
    {
        var dto = new KostenstelleEditorDto();
        dto.With(KostenstelleRepository.All(DeletedScope.All), id);
        var entity = KostenstelleRepository.All(DeletedScope.All).WithId(id).SingleOrDefault();
        dto.SetParents(entity.AllParents);
        SetWritePermissions(dto);
        dto.People = staffManager.GetAllPersons();
        // Its staff: the persons with a part-time block on it, active while their current one is.
        if (dto.Dto is KostenstelleDto kostenstelle)
            kostenstelle.Mitarbeiter = staffManager.People.Where(p => p.Zeiträume.OfType<Teilzeitblock>().Any(t => t.AbteilungId == id)).ToList()
                .Select(p => (Mapper.Map<PersonListDto>(p), p.CurrentTeilzeitblock?.AbteilungId == id)).ToArray();
        return dto;
    }

    [RequiredFunction(FunctionConstants.StammdatenBearbeiten)]
    public KostenstelleEditorDto GetNewKostenstelle(GeschäftsbereichListDto parent, bool isConcrete)
    {
        // Unlike GetNewKostenart, no number is generated here. The parent query also reads
        // AllParents without an IncludeReferences step.
        var entity = isConcrete
            ? (KostenstelleBase)new Kostenstelle()
            : new Geschäftsbereich();
        entity.ParentId = parent?.Id;
        var dto = new KostenstelleEditorDto
        {
            Parents = [.. KostenstelleRepository.AllOfType<Geschäftsbereich>().WithId(entity.ParentId)
                .SelectMany(x => x.AllParents.Concat(new[] { x })).OfType<Geschäftsbereich>().ToList<GeschäftsbereichListDto>().ToArray()],
            People = staffManager.GetAllPersons()
        };
        dto.With(entity);
        dto.Dto.IsWritable = true;
        return dto;
    }

    public int SaveKostenstelle(KostenstelleBaseDto dto)
    {
        // The explicit type arguments give SaveEntity Geschäftsbereich as the group type.
        // CheckKostenstelle adds the responsible-person guard on top of the number guard.
        return SaveEntity<KostenstelleBaseDto, KostenstelleBase, Geschäftsbereich>(dto, KostenstelleRepository, null, SaveBusinessBaseObject_Check, null, null,
            CheckKostenstelle).Id;
    }

    /// <summary>
    /// The number guard runs for every entity. The responsible-person guard runs only when both the
    /// entity and the DTO are the concrete Kostenstelle types that it needs.
    /// </summary>
    private void CheckKostenstelle(KostenstelleBase entity, KostenstelleBaseDto dto)
    {
        CheckForNumberChange(entity, dto);
        if (entity is Kostenstelle kostenstelle && dto is KostenstelleDto kostenstelleDto)
        {
            CheckForReponsibleChange(kostenstelle, kostenstelleDto);
        }
    }

    public void DeleteKostenstelle(int id)
    {
        var conflictingPersons = staffManager.People
            .Where(p => p.Teilzeitblöcke.Any(t => t.AbteilungId == id && (!p.Zeiträume.Any(z => z.BasisType == t.BasisType && z.Beginn > t.Beginn) ||
                                                                          p.Zeiträume.Where(z => z.BasisType == t.BasisType && z.Beginn > t.Beginn &&
                                                                                                 !p.Zeiträume.Any(x => x.BasisType == z.BasisType &&
                                                                                                                       x.Beginn > t.Beginn && x.Beginn < z.Beginn))
                                                                              .Any(z => z.Beginn > DateTime.Today))))
            .Select(p => p.Name)
            .Decompile()
            .ToArray();

        // Any conflict aborts before DeleteEntity is called, and the message lists every
        // conflicting name separated by commas.
        if (conflictingPersons.Any())
        {
            throw new InvalidOperationException("Diese Kostenstelle kann nicht gelöscht werden, da die folgenden Personen noch aktuelle oder zukünftige " +
                                                "Zeitabschnitte haben, die diese Kostenstelle angeben: " + string.Join(", ",
                                                    conflictingPersons));
        }

        DeleteEntity(id, KostenstelleRepository);
    }

    #endregion

    #region Kostenträger

    /// <summary>
    /// Permission-based repository choice for Kostenträger, following the same rule as the other
    /// families.
    /// </summary>
    private PermissiveRepository<KostenträgerBase> KostenträgerRepository => SelectRepositoryByPermission(kostenträgerRepository, permissiveKostenträgerRepository);

    /// <summary>
    /// Reads through the permission-selected repository, so the list returned depends on the
    /// current user's rights.
    /// </summary>
    public IEnumerable<GeschäftsfeldListDto> GetGeschäftsfeldList()
    {
        return KostenträgerRepository.AllOfType<Geschäftsfeld>().ToList<GeschäftsfeldListDto>().ToArray();
    }

    public IEnumerable<KostenträgerListBaseDto> GetKostenträgerBaseList(bool ignorePermissions = false)
    {
        var repository = ignorePermissions ? permissiveKostenträgerRepository : kostenträgerRepository;
        return repository.AllOfType<Geschäftsfeld>()
            .ToList<GeschäftsfeldListDto>()
            .ToArray()
            .OfType<KostenträgerListBaseDto>()
            .Concat(GetKostenträgerList(ignorePermissions: ignorePermissions))
            .ToArray();
    }

    internal IEnumerable<KostenträgerListBaseDto> GetKostenträgerWithParents(params int[] ids)
    {
        return kostenträgerCache.GetWithParents(ids);
    }

    internal IQueryable<Kostenträger> GetKostenträgers(bool ignorePermissions = false, DeletedScope deletedScope = DeletedScope.Exclude)
    {
        var repository = ignorePermissions ? permissiveKostenträgerRepository : kostenträgerRepository;
        return repository.AllOfType<Kostenträger>(deletedScope);
    }

    /// <summary>
    /// Deleted Kostenträger are excluded through the default scope of GetKostenträgers. A null
    /// predicate matches every Kostenträger.
    /// </summary>
    public IEnumerable<KostenträgerListDto> GetKostenträgerList(Expression<Func<Kostenträger, bool>>? predicate = null, bool ignorePermissions = false)
    {
        return GetKostenträgers(ignorePermissions).Where(predicate ?? (_ => true)).ToList<KostenträgerListDto>();
    }

    public IEnumerable<ControllingKostenträgerListDto> GetControllingKostenträgerList(Expression<Func<Kostenträger, bool>>? predicate = null,
        bool ignorePermissions = false)
    {
        // The same query as GetKostenträgerList, mapped to the controlling list DTO instead.
        return GetKostenträgers(ignorePermissions).Where(predicate ?? (_ => true)).ToList<ControllingKostenträgerListDto>();
    }

    internal IEnumerable<KostenträgerListBaseDto> GetKostenträgersWithParentsIncluding(params int[] ids)
    {
        return kostenträgerCache.GetAllIncluding(ids);
    }

    internal IEnumerable<KostenträgerListBaseDto> GetActiveKostenträgersWithParentsIncluding(params int[] ids)
    {
        return kostenträgerCache.GetAllActiveIncluding(ids);
    }

    public ListDto<KostenträgerPreviewBaseDto> GetKostenträgerPreviewList(bool showDeletedItems)
    {
        return GetListDto<KostenträgerBase, KostenträgerPreviewBaseDto, Geschäftsfeld, GeschäftsfeldPreviewDto, Kostenträger, KostenträgerPreviewDto>(
            KostenträgerRepository,
            showDeletedItems);
    }

    public KostenträgerEditorDto GetKostenträger(int id)
    {
        var dto = new KostenträgerEditorDto();
        dto.With(KostenträgerRepository.All(DeletedScope.All), id);
        var entity = KostenträgerRepository.All(DeletedScope.All).WithId(id).SingleOrDefault();
        dto.SetParents(entity.AllParents);
        SetWritePermissions(dto);

        // Editor lookup lists: all persons, the concrete Kostenstellen visible to the current
        // user, the Leistungstypen, and Leistungsgruppen with deleted ones included through
        // DeletedScope.All.
        dto.People = staffManager.GetAllPersons();
        var kostenstellen = GetKostenstelleList();
        dto.Kostenstellen = kostenstellen.ToArray();
        dto.Leistungstypen = leistungstypManager.GetLeistungstyps();
        dto.Leistungsgruppen = leistungsgruppeRepository.All(DeletedScope.All)
            .ToList<LeistungsgruppeListDto>().ToList();
        return dto;
    }

    [RequiredFunction(FunctionConstants.StammdatenBearbeiten)]
    public KostenträgerEditorDto GetNewKostenträger(GeschäftsfeldListDto parent, bool isConcrete)
    {
        var entity = isConcrete
            ? (KostenträgerBase)new Kostenträger()
            : new Geschäftsfeld();
        entity.ParentId = parent?.Id;
        // Unlike GetKostenträger, the Leistungsgruppen here come from All() with no explicit scope
        // argument.
        var dto = new KostenträgerEditorDto
        {
            Parents = [.. KostenträgerRepository.AllOfType<Geschäftsfeld>().WithId(entity.ParentId).IncludeReferences<Geschäftsfeld, GeschäftsfeldDto>()
                .SelectMany(x => x.AllParents.Concat(new[] { x })).OfType<Geschäftsfeld>().ToList<GeschäftsfeldListDto>().ToArray()],
            People = staffManager.GetAllPersons(),
            Kostenstellen = GetKostenstelleList().ToArray(),
            Leistungstypen = leistungstypManager.GetLeistungstyps(),
            Leistungsgruppen = leistungsgruppeRepository.All()
                .ToList<LeistungsgruppeListDto>().ToList()
        };
        dto.With(entity);
        dto.Dto.IsWritable = true;
        return dto;
    }

    public int SaveKostenträger(KostenträgerBaseDto dto)
    {
        return SaveEntity<KostenträgerBaseDto, KostenträgerBase, Geschäftsfeld>(dto, KostenträgerRepository, null, SaveBusinessBaseObject_Check, null, null,
            CheckKostenträger).Id;
    }

    private void CheckKostenträger(KostenträgerBase entity, KostenträgerBaseDto dto)
    {
        CheckForNumberChange(entity, dto);
        if (entity is Kostenträger kostenträger && dto is KostenträgerDto kostenträgerDto)
        {
            CheckForReponsibleChange(kostenträger, kostenträgerDto);
        }
    }

    public void DeleteKostenträger(int id)
    {
        DeleteEntity(id, KostenträgerRepository);
    }

    #endregion

    #region Projekt

    private PermissiveRepository<ProjektBase> ProjektRepository => SelectRepositoryByPermission(projektRepository, permissiveProjektRepository);

    public ListDto<ProjektPreviewBaseDto> GetProjektPreviewList(bool showDeletedItems)
    {
        return GetListDto<ProjektBase, ProjektPreviewBaseDto, Cluster, ClusterPreviewDto, Projekt, ProjektPreviewDto>(
            ProjektRepository,
            showDeletedItems);
    }

    internal IEnumerable<ProjektListBaseDto> GetProjektBaseList(bool ignorePermissions = false)
    {
        var repository = ignorePermissions ? permissiveProjektRepository : projektRepository;
        // Clusters first, narrowed to the base DTO, then the concrete Projekte from
        // GetProjektList, both using the same repository choice.
        return repository.AllOfType<Cluster>()
            .ToList<ClusterListDto>()
            .AsEnumerable()
            .OfType<ProjektListBaseDto>()
            .Concat(GetProjektList(ignorePermissions: ignorePermissions))
            .ToArray();
    }

    internal IQueryable<Projekt> GetProjekts(bool ignorePermissions = false, DeletedScope deletedScope = DeletedScope.Exclude)
    {
        var repository = ignorePermissions ? permissiveProjektRepository : projektRepository;
        return repository.AllOfType<Projekt>(deletedScope);
    }

    internal IEnumerable<ProjektListDto> GetProjektList(Expression<Func<Projekt, bool>>? predicate = null, bool ignorePermissions = false)
    {
        return GetProjekts(ignorePermissions).Where(predicate ?? (_ => true)).ToList<ProjektListDto>();
    }

    internal IEnumerable<ControllingProjektListDto> GetControllingProjektList(Expression<Func<Projekt, bool>>? predicate = null, bool ignorePermissions = false)
    {
        var repository = ignorePermissions ? permissiveProjektRepository : projektRepository;
        // Reads the repository directly instead of going through GetProjekts, and calls AllOfType
        // without a deletedScope argument.
        return repository.AllOfType<Projekt>().Where(predicate ?? (_ => true)).ToList<ControllingProjektListDto>();
    }

    internal IEnumerable<ProjektListBaseDto> GetProjekteWithParents(params int[] ids)
    {
        return projektCache.GetWithParents(ids);
    }

    internal IEnumerable<ProjektListBaseDto> GetProjektsWithParentsIncluding(params int[] ids)
    {
        return projektCache.GetAllIncluding(ids);
    }

    internal IEnumerable<ProjektListBaseDto> GetActiveProjektsWithParentsIncluding(params int[] ids)
    {
        return projektCache.GetAllActiveIncluding(ids);
    }

    public ProjektEditorDto GetProjekt(int id)
    {
        var dto = new ProjektEditorDto();
        dto.With(ProjektRepository.All(DeletedScope.All), id);
        var entity = ProjektRepository.All(DeletedScope.All).WithId(id).SingleOrDefault();
        dto.SetParents(entity.AllParents);
        SetWritePermissions(dto);
        // The Kostenstellen offered here are concrete only, from GetKostenstelleList.
        // GetNewProjekt instead offers groups and concrete ones through GetKostenstelleBaseList.
        dto.People = staffManager.GetAllPersons();
        var kostenstellen = GetKostenstelleList();
        dto.Kostenstellen = kostenstellen.ToArray();
        dto.Geschäftsfelder = GetGeschäftsfeldList();
        return dto;
    }

    [RequiredFunction(FunctionConstants.StammdatenBearbeiten)]
    public ProjektEditorDto GetNewProjekt(ClusterListDto parent, bool isConcrete)
    {
        var entity = isConcrete
            ? (ProjektBase)new Projekt()
            : new Cluster();
        entity.ParentId = parent?.Id;
        // The parent lookup filters on Id directly rather than using WithId. The result is the
        // chosen cluster preceded by its ancestors.
        var dto = new ProjektEditorDto
        {
            Parents = [.. ProjektRepository.AllOfType<Cluster>().Where(e => e.Id == entity.ParentId).IncludeReferences<Cluster, ClusterDto>()
                .SelectMany(x => x.AllParents.Concat(new[] { x })).OfType<Cluster>().ToList<ClusterListDto>().ToArray()],
            People = staffManager.GetAllPersons(),
            Kostenstellen = GetKostenstelleBaseList(),
            Geschäftsfelder = GetGeschäftsfeldList()
        };
        dto.With(entity);

        dto.Dto.IsWritable = true;
        return dto;
    }

    public int SaveProjekt(ProjektBaseDto dto)
    {
        // Long-term projects carry no dates. Both dates are cleared on the caller's DTO object
        // itself, so a date range sent together with the flag is dropped before SaveEntity sees
        // it.
        if (dto is ProjektDto { Langzeitprojekt: true } projektDto)
        {
            projektDto.Projektbeginn = null;
            projektDto.Projektende = null;
        }

        return SaveEntity<ProjektBaseDto, ProjektBase, Cluster>(dto, ProjektRepository, null, SaveBusinessBaseObject_Check, null, null, CheckProjekt).Id;
    }

    private void CheckProjekt(ProjektBase entity, ProjektBaseDto dto)
    {
        CheckForNumberChange(entity, dto);
        if (entity is Projekt projekt && dto is ProjektDto projektDto)
        {
            CheckForReponsibleChange(projekt, projektDto);
        }
    }

    public void DeleteProjekt(int id)
    {
        DeleteEntity(id, ProjektRepository);
    }

    #endregion

    /// <summary>
    /// Uses the data repositories directly rather than the permission-based choice. It builds one
    /// flat array per family, with groups placed ahead of concrete items.
    /// </summary>
    public BaseObjectsDto GetBaseObjects()
    {
        return new BaseObjectsDto
        {
            Kostenarten = GetBaseObjectList<KostenartBase, KostenartListBaseDto, Kontengruppe, KontengruppeListDto, Kostenart, KostenartListDto>(
                kostenartRepository).ToArray(),
            Kostenstellen = GetBaseObjectList<KostenstelleBase, KostenstelleListBaseDto, Geschäftsbereich, GeschäftsbereichListDto, Kostenstelle, KostenstelleListDto>(
                kostenstelleRepository).ToArray(),
            Kostenträger = GetBaseObjectList<KostenträgerBase, KostenträgerListBaseDto, Geschäftsfeld, GeschäftsfeldListDto, Kostenträger, KostenträgerListDto>(
                kostenträgerRepository).ToArray(),
            Projekte = GetBaseObjectList<ProjektBase, ProjektListBaseDto, Cluster, ClusterListDto, Projekt, ProjektListDto>(
                projektRepository).ToArray()
        };
    }

    /// <summary>
    /// Generic over one family: TNonConcrete is the summing group type and TConcrete the bookable
    /// type, and each has its own DTO deriving from TBaseDto.
    /// </summary>
    internal static IEnumerable<TBaseDto> GetBaseObjectList<TBase, TBaseDto, TNonConcrete, TNonConcreteDto, TConcrete, TConcreteDto>(
        PermissiveRepository<TBase> repository)
        where TBase : BusinessBaseObject
        where TBaseDto : BusinessBaseObjectListDto
        where TNonConcrete : TBase, IBusinessBaseSumme
        where TNonConcreteDto : TBaseDto
        where TConcrete : TBase, IBusinessBaseBebuchbar
        where TConcreteDto : TBaseDto
    {
        // The group list is materialised and upcast to the base DTO, and Union then appends the
        // concrete DTOs. Union also drops any entries that are equal under the DTOs' default
        // equality.
        return repository.AllOfType<TNonConcrete>().ToList<TNonConcreteDto>().ToList()
            .Cast<TBaseDto>()
            .Union(repository.AllOfType<TConcrete>().ToList<TConcreteDto>());
    }

    /// <summary>
    /// The local variable names refer to Kostenart, but the method serves all four families.
    /// TSumEntity is the group type and TConcreteEntity the bookable type.
    /// </summary>
    private static ListDto<TBaseDto> GetListDto<TBaseEntity, TBaseDto, TSumEntity, TSumDto, TConcreteEntity, TConcreteDto>(
        PermissiveRepository<TBaseEntity> repository, bool showDeletedItems)
        where TBaseEntity : BusinessBaseObject<TBaseEntity, TSumEntity>, Telrovik.DataModels.Interfaces.INotDeletable
        where TBaseDto : BusinessBaseObjectListDto
        where TSumEntity : TBaseEntity
        where TSumDto : TBaseDto
        where TConcreteEntity : TBaseEntity
        where TConcreteDto : TBaseDto
    {
        // showDeletedItems decides whether deleted groups and deleted items are included alongside
        // the others.
        var kontengruppen = repository.AllOfTypeOptionalWithDeleted<TSumEntity, TBaseEntity>(showDeletedItems);
        var kostenarten = repository.AllOfTypeOptionalWithDeleted<TConcreteEntity, TBaseEntity>(showDeletedItems);

        var previewDto = new ListDto<TBaseDto>();
        // The metadata receives true for privileged users and null for everyone else.
        previewDto.SetMetadata<TBaseEntity>(CanCurrentUserEditBaseObjects ? true : null);
        previewDto.AddRange<ListDto<TBaseDto>, TSumDto, TSumEntity>(kontengruppen);
        previewDto.AddRange<ListDto<TBaseDto>, TConcreteDto, TConcreteEntity>(kostenarten);

        // CanCurrentUserEditBaseObjects is evaluated again here. Privileged users get every row
        // marked writable, while other users keep whatever AddRange set.
        if (CanCurrentUserEditBaseObjects)
        {
            foreach (var obj in previewDto.Objects)
                obj.IsWritable = true;
        }

        return previewDto;
    }

    private IEnumerable<ValidationError> SaveBusinessBaseObject_Check(BusinessBaseObject entity)
    {
        // The conditional chain picks the permissive repository of the entity's family, with
        // deleted rows included. A number is therefore blocked by a deleted object and by an
        // object of the other kind in the same family. An entity that belongs to none of the four
        // families skips the check.
        if (entity is KostenartBase
            ? CheckExistenceOfNumbers(permissiveKostenartRepository.All(DeletedScope.Include), out var existing)
            : entity is KostenstelleBase
            ? CheckExistenceOfNumbers(permissiveKostenstelleRepository.All(DeletedScope.Include), out existing)
            : entity is KostenträgerBase
            ? CheckExistenceOfNumbers(permissiveKostenträgerRepository.All(DeletedScope.Include), out existing)
            : entity is ProjektBase
            ? CheckExistenceOfNumbers(permissiveProjektRepository.All(DeletedScope.Include), out existing)
            : false)
        {
            // Example: saving a new entity with Nummer 12 while an existing row named Lager
            // already holds 12 yields "Die Nummer 12 ist bereits an Lager vergeben."
            yield return new ValidationError(nameof(entity.Nummer), $"Die Nummer {existing.Item1} ist bereits an {existing.Item2} vergeben.");
        }

        // Only objects implementing IResponsible are checked. A referenced person with a DeletedAt
        // value produces one error for each affected field.
        if (entity is Telrovik.DataModels.Interfaces.IResponsible responsible)
        {
            if (responsible.Verantwortlicher?.DeletedAt is { })
                yield return new ValidationError(nameof(responsible.Verantwortlicher), "Die verantwortliche Person existiert nicht mehr.");
            if (responsible.Stellvertreter?.DeletedAt is { })
                yield return new ValidationError(nameof(responsible.Stellvertreter), "Der ausgewählte Stellvertreter existiert nicht mehr.");
        }

        // entity.Id == default marks a new entity, so any row with the same number conflicts; for
        // an existing entity its own row is excluded. Only Name and Nummer are fetched, and when
        // nothing matches, existing becomes a pair of nulls.
        bool CheckExistenceOfNumbers<T>(IQueryable<T> query, out (string nummer, string name) existing) where T : BusinessBaseObject
        {
            var result = query
                .Where(k => k.Nummer == entity.Nummer && (entity.Id == default || k.Id != entity.Id))
                .Select(k => new { k.Name, k.Nummer })
                .FirstOrDefault();
            existing = result != null
                ? (result.Nummer, result.Name)
                : (null, null);

            return result != null;
        }
    }

    /// <summary>
    /// A null entity means nothing is stored yet, so a new object can take any number. For stored
    /// objects, only users with StammdatenBearbeiten may change the number; anyone else gets a
    /// DtoValidationException.
    /// </summary>
    private void CheckForNumberChange(BusinessBaseObject? entity, BusinessBaseObjectListDto dto)
    {
        if (entity is null)
            return;
        if (!CanCurrentUserEditBaseObjects && entity.Nummer != dto.Nummer)
            throw new DtoValidationException(nameof(entity.Nummer), "Die Nummer eines bestehenden Grundobjekts kann nur mit der Berechtigung Stammdaten bearbeiten geändert werden.");
    }

    /// <summary>
    /// Only concrete Kostenstellen, Kostenträger and Projekte count, read through the data
    /// repositories. The checks run in that order and stop at the first family with a match.
    /// </summary>
    public bool IsPersonResponsibleOrSubstitute(int personId)
    {
        return kostenstelleRepository.AllOfType<Kostenstelle>().Any(e => e.VerantwortlicherId == personId || e.StellvertreterId == personId)
               || kostenträgerRepository.AllOfType<Kostenträger>().Any(e => e.VerantwortlicherId == personId || e.StellvertreterId == personId)
               || projektRepository.AllOfType<Projekt>().Any(e => e.VerantwortlicherId == personId || e.StellvertreterId == personId);
    }

    /// <summary>
    /// Loads the child with deleted rows included. A non-null parentId must name an existing
    /// TParent, while null moves the child to the top level. A missing child or parent raises
    /// EntityNotFoundException before anything is saved.
    /// </summary>
    private static void ChangeParentId<T, TParent>(int id, int? parentId, RepositoryProvider repositoryProvider)
        where T : EntityBase, IParent<TParent>
        where TParent : EntityBase
    {
        var repository = repositoryProvider.GetPermissiveRepository<T>();
        var entity = repository.Get(id, DeletedScope.Include) ?? throw new EntityNotFoundException(typeof(T), id);
        if (parentId.HasValue && !repositoryProvider.GetPermissiveRepository<TParent>().All().WithId(parentId).Any())
            throw new EntityNotFoundException(typeof(TParent), parentId.Value);
        entity.ParentId = parentId;
        repository.Save(entity);
    }

    [RequiredFunction(FunctionConstants.StammdatenBearbeiten)]
    public void ChangeParentId<T>(T dto) where T : Dto
    {
        // The DTO must expose ParentId through IHasParentDto. Its entity type must implement
        // IParent<>, and the generic argument of that interface gives the parent type.
        if (dto is not IHasParentDto hasParent)
            throw new ArgumentException("DTO implementiert nicht IHasParentDto", nameof(dto));

        var dtoType = dto.GetOriginalType();
        var parentType = (dtoType.GetInterface("IParent`1") ?? throw new InvalidOperationException("Der Datenbanktyp implementiert nicht IParent."))
            .GenericTypeArguments[0];

        try
        {
            // Reflection finds the static generic overload by its name, two type arguments and
            // (int, int?, RepositoryProvider) signature. It closes the overload over Kostenart and
            // Kontengruppe and wraps the call in a lambda with the constants 0, null and null.
            // AssemblyUtils.GetGenericMethod receives that lambda with the entity type and parent
            // type. Its result is invoked with the DTO's Id, its ParentId and this manager's
            // provider.
            AssemblyUtils.GetGenericMethod(Expression.Lambda<Action>(Expression.Call(null,
                    typeof(BusinessBaseObjectManager).GetMethods(
                        BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.Public)
                        .Single(m => m.Name == nameof(ChangeParentId)
                                     && m.IsGenericMethodDefinition
                                     && m.IsStatic && m.GetGenericArguments().Length == 2
                                     && m.GetParameters().Length == 3 && m.ReturnType == typeof(void)
                                     && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(
                                         new[] { typeof(int), typeof(int?), typeof(RepositoryProvider) }))
                        .MakeGenericMethod(typeof(Kostenart), typeof(Kontengruppe)),
                    Expression.Constant(0, typeof(int)), Expression.Constant(default(int?), typeof(int?)),
                    Expression.Constant(null, typeof(RepositoryProvider)))), dtoType,
                parentType).Invoke(null, new object?[] { dto.Id, hasParent.ParentId, repositoryProvider });
        }
        catch (TargetInvocationException e)
        {
            // Unwraps the reflection wrapper, so callers see the EntityNotFoundException or other
            // error thrown inside the static overload.
            throw e.InnerException!;
        }
    }

    /// <summary>
    /// The DataRepository&lt;T&gt; is returned through the PermissiveRepository&lt;T&gt; type, so
    /// callers use either one in the same way.
    /// </summary>
    private static PermissiveRepository<T> SelectRepositoryByPermission<T>(DataRepository<T> dataRepository, PermissiveRepository<T> permissiveRepository)
        where T : BusinessBaseObject
    {
        return CanCurrentUserEditBaseObjects ? permissiveRepository : dataRepository;
    }

    /// <summary>
    /// A new DataRepository is created on every read to find the current person. Nothing is cached,
    /// so a method that reads this property twice evaluates it twice.
    /// </summary>
    private static bool CanCurrentUserEditBaseObjects => new DataRepository().CurrentPerson.SatisfiesFunction(Functions.StammdatenBearbeiten);

    private static void CheckForReponsibleChange<TEntity, TDto>(TEntity entity, TDto dto)
        where TEntity : BusinessBaseObject, Telrovik.DataModels.Interfaces.IResponsible
        where TDto : BusinessBaseObjectListDto, Telrovik.BusinessObjects.Common.IResponsible
    {
        // The guard is skipped when the data repository reports the entity as writable, or when
        // the user lacks StammdatenBearbeiten. It therefore applies only to privileged users
        // editing an entity that the data repository does not report as writable.
        if (new DataRepository().IsWritable(entity) || !CanCurrentUserEditBaseObjects)
            return;

        var myPersonId = PersonProvider.CurrentPerson.Id;
        // The guard fires only on a change that names the current person. For example, with stored
        // Verantwortlicher 5, a DTO that sets the current person 7 throws. A DTO that keeps an
        // already stored 7 passes, because the id is unchanged.
        if (entity.VerantwortlicherId != dto.Verantwortlicher?.Id && dto.Verantwortlicher?.Id == myPersonId)
            throw new DtoValidationException(nameof(entity.Verantwortlicher), "Sie sind nicht berechtigt, sich selbst als Verantwortlicher einzutragen.");
        if (entity.StellvertreterId != dto.Stellvertreter?.Id && dto.Stellvertreter?.Id == myPersonId)
            throw new DtoValidationException(nameof(entity.Stellvertreter), "Sie sind nicht berechtigt, sich selbst als Stellvertreter einzutragen.");
    }

    private void SetWritePermissions<T, TParent>(BusinessBaseObjectEditorDto<T, TParent> editorDto) where T : BusinessBaseObjectListDto, IBusinessBaseObjectDto
        where TParent : BusinessBaseObjectListDto
    {
        // Only ever raises IsWritable. For other users, the value set by With is left as it was.
        if (CanCurrentUserEditBaseObjects)
        {
            editorDto.Dto.IsWritable = true;
        }
    }

    private string? CreateNewNumberForKostenart(KontengruppeListDto? kontengruppe)
    {
        // Returns null when no parent group is given, so root-level objects start without a
        // number.
        if (kontengruppe is not null)
        {
            // The numbers of all Kostenarten, deleted ones included, are collected so that a
            // deleted number is not handed out again.
            var existing = permissiveKostenartRepository.All(DeletedScope.All).Select(k => k.Nummer).ToArray();
            // A parent whose Id is the default gives an empty prefix. Otherwise the parent's
            // number is right-padded with zeros to four characters; a longer number is kept whole.
            var parent = kontengruppe.Id == default ? string.Empty : permissiveKostenartRepository.Get(kontengruppe.Id).Nummer.PadRight(4, '0');
            // Tries the two-digit suffixes 00 to 99 and returns the first unused number. For a
            // parent numbered 41 the prefix is 4100, so 410000 is tried first and then 410001 if
            // that is taken. If all 100 are taken, the loop ends and null is returned.
            for (var i = 0; i <= 99; i++)
            {
                var number = parent + i.ToString().PadLeft(2, '0');
                if (!existing.Contains(number))
                    return number;
            }
        }

        return null;
    }

    #region IDisposable

    private bool disposedValue;

    /// <summary>
    /// Runs only once; the flag stops a second call from disposing the caches again.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                kontengruppeCache.Dispose();
                kostenstelleCache.Dispose();
                kostenträgerCache.Dispose();
                projektCache.Dispose();
            }

            disposedValue = true;
        }
    }

    /// <summary>
    /// Disposes the managed caches through the disposing path. Calls after the first have no
    /// effect.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
    }

    #endregion

    /// <summary>
    /// Closed cache types, one per family, each filled from that family's data repository. The
    /// Kostenart cache uses KostenartWithInfoDto and the Kostenträger cache
    /// LeistungKostenträgerListDto as the last DTO argument.
    /// </summary>
    private class KostenartCache(DataRepository<KostenartBase> source) : BusinessBaseObjectCache<KostenartBase, Kontengruppe, Kostenart,
        KostenartListBaseDto,
        KontengruppeListDto, KostenartWithInfoDto>(source);

    private class KostenstelleCache(DataRepository<KostenstelleBase> source) : BusinessBaseObjectCache<KostenstelleBase, Geschäftsbereich,
        Kostenstelle, KostenstelleListBaseDto, GeschäftsbereichListDto, KostenstelleListDto>(source);

    private class KostenträgerCache(DataRepository<KostenträgerBase> source) : BusinessBaseObjectCache<KostenträgerBase, Geschäftsfeld,
        Kostenträger, KostenträgerListBaseDto, GeschäftsfeldListDto, LeistungKostenträgerListDto>(source);

    private class ProjektCache(DataRepository<ProjektBase> source)
        : BusinessBaseObjectCache<ProjektBase, Cluster, Projekt, ProjektListBaseDto,
            ClusterListDto, ProjektListDto>(source);
}
