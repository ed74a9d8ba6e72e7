/*
 * Manages order types (Auftragsart) and orders (Auftrag) in the controlling module: lists them,
 * builds editor data, saves with validation, deletes, and posts cost bookings once an order is
 * completed. The repository's CurrentPerson is the acting user throughout. Whether that person
 * counts as contractor, as decided by GetIsAuftragnehmer, controls read access, writability, which
 * save path runs and which permission checks are skipped. SaveAuftrag either takes a narrow path
 * that changes only the remark, completion date and working time, or the general SaveEntity path
 * with CheckAuftrag, price fill-in and CheckForBaseObjects. SaveChangesOnAuftrag creates the
 * Istbuchung entries when a completion date is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using TelrovikSecurityException = Telrovik.BusinessLogicLayer.Base.TelrovikSecurityException;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.DataAccessLayer;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.BusinessLogicLayer.License;
namespace Telrovik.BusinessLogicLayer.Controlling.IBL
{
    /// <summary>
    /// The class requires the Controlling license module, and every public entry point except
    /// GetBelegnummer also requires the IBL controlling function.
    /// </summary>
    [RequiredModule(LicenseModule.Controlling)]
    public class AuftragswesenManager : ObjectManager<AuftragswesenManager>
    {
        /// <summary>
        /// auftragRepository also supplies CurrentPerson, IsWritable and the permission-free
        /// queries used to find an order's type.
        /// </summary>
        private readonly DataRepository<Auftrag> auftragRepository;
        private readonly DataRepository<Auftragsart> auftragsartRepository;
        private readonly DataRepository<Istbuchung> istbuchungRepository;
        private readonly DataRepository<DataModels.Business.Kostenstelle> kostenstelleRepository;
        /// <summary>
        /// Supplies the Kostenart, Kostenstelle, Kostenträger and Projekt lists for both editors
        /// and the Kostenart access check in GetAvailableAuftragsarten.
        /// </summary>
        private readonly BusinessBaseObjectManager businessBaseObjectManager;
        /// <summary>
        /// People is used to read the acting person's current part-time blocks, and GetAllPersons
        /// fills the Auftraggeber choice.
        /// </summary>
        private readonly Staff.StaffManager staffManager;

        public AuftragswesenManager(DataRepository<Auftrag> auftragRepository,
            DataRepository<Auftragsart> auftragsartRepository,
            DataRepository<Istbuchung> istbuchungRepository,
            DataRepository<DataModels.Business.Kostenstelle> kostenstelleRepository,
            BusinessBaseObjectManager businessBaseObjectManager,
            Staff.StaffManager staffManager)
        {
            this.auftragRepository = auftragRepository;
            this.auftragsartRepository = auftragsartRepository;
            this.istbuchungRepository = istbuchungRepository;
            this.kostenstelleRepository = kostenstelleRepository;
            this.businessBaseObjectManager = businessBaseObjectManager;
            this.staffManager = staffManager;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public ListDto<AuftragsartPreviewDto> GetAuftragsartList(bool showDeletedItems = false)
        {
            // Deleted order types are left out unless showDeletedItems is true.
            return new ListDto<AuftragsartPreviewDto>().With(auftragsartRepository.AllOptionalWithDeleted(showDeletedItems));
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public AuftragsartEditorDto GetAuftragsart(int id)
        {
            // Admins get every Kostenart, while other users get only those they have full access
            // to. Kostenstellen are not filtered here.
            var auftragsartEditorDto = new AuftragsartEditorDto
            {
                Kostenarten =
                    businessBaseObjectManager.GetKostenartList(
                        k =>
                            PersonProvider.CurrentPerson.IsAdmin ||
                            PermissionChecker.HasVollzugriff(k, PersonProvider.CurrentPerson)).ToArray(),
                Kostenstellen = businessBaseObjectManager.GetKostenstelleList().ToArray()
            };

            // Id 0 means a new type. It gets empty arrays so the ToArray calls below have
            // something to copy. Existing types are loaded from all types, deleted ones included,
            // so a deleted type can still be opened.
            if (id == 0)
                auftragsartEditorDto.Dto = new AuftragsartDto
                {
                    IsWritable = true,
                    Anweisungsarten = new AnweisungsartDto[] { },
                    Leistungsarten = new LeistungsartDto[] { }
                };
            else
                auftragsartEditorDto.With(auftragsartRepository.All(DeletedScope.All), id);

            // Both lists are replaced with arrays so the returned DTO holds materialized
            // collections rather than the mapped sequences.
            auftragsartEditorDto.Dto.Leistungsarten = auftragsartEditorDto.Dto.Leistungsarten.ToArray();
            auftragsartEditorDto.Dto.Anweisungsarten = auftragsartEditorDto.Dto.Anweisungsarten.ToArray();
            return auftragsartEditorDto;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public int SaveAuftragsart(AuftragsartDto dto)
        {
            // Order is rewritten from list position, so the client's sequence decides sorting. For
            // example, three Leistungsarten become 0, 1 and 2 whatever Order values they arrived
            // with. Each list has its own counter.
            var i = 0;
            foreach (var leistung in dto.Leistungsarten)
                leistung.Order = i++;
            var j = 0;
            foreach (var anweisung in dto.Anweisungsarten)
                anweisung.Order = j++;

            // ValidateLeistungsarten is passed as the reference action, and the saved entity's Id
            // is returned.
            return SaveEntity(dto, auftragsartRepository, referenceAction: ValidateLeistungsarten).Id;
        }

        /// <summary>
        /// Stops at the first Leistungsart that has errors and throws only that item's errors, so
        /// later items are not reported in the same call. A null list passes.
        /// </summary>
        private static void ValidateLeistungsarten(Auftragsart auftragsart, AuftragsartDto dto)
        {
            if (dto.Leistungsarten == null)
                return;

            foreach (var leistungsart in dto.Leistungsarten)
            {
                var validationErrors = leistungsart.GetValidationErrors();

                if (validationErrors.Any())
                    throw new DtoValidationException(validationErrors);
            }
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public void DeleteAuftragsart(int id)
        {
            DeleteEntity(id, auftragsartRepository);
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public ListDto<AuftragPreviewDto> GetAuftragList(AuftragsartListDto auftragsart, bool includeFinished)
        {
            // Falls back to the first order type in the repository, deleted ones included, and
            // then to 0. With a null argument and no types at all, the id is 0 and the personal
            // filter below applies.
            var auftragsartId = auftragsart?.Id ?? auftragsartRepository.All(DeletedScope.All).FirstOrDefault()?.Id ?? 0;
            // Without includeFinished, only orders that have no Abschlussdatum remain.
            IQueryable<Auftrag> result = auftragRepository.All().Where(a => includeFinished || a.Abschlussdatum == null);
            if (auftragsartId == 0)
            {
                // Id 0 shows orders where the person is the Auftraggeber, or where the order
                // type's Kostenstelle matches the department of one of the person's current
                // part-time blocks.
                var currentPersonId = auftragRepository.CurrentPerson.Id;
                var currentTeilzeitblock = staffManager.People.Where(p => p.Id == currentPersonId)
                    .Select(p => p.CurrentTeilzeitblock).DecompileOnce();
                result = result.Where(a => a.AuftraggeberId == currentPersonId || currentTeilzeitblock.Any(tb => tb.AbteilungId == a.Auftragsart.KostenstelleId));
            }
            else
                result = result.Where(a => a.Auftragsart.Id == auftragsartId);

            var list = new ListDto<AuftragPreviewDto>().With(result);
            // Creation is offered whenever the permission-filtered type query returns at least one
            // type.
            list.CanCreate = auftragsartRepository.All().Any();
            return list;
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public IEnumerable<AuftragsartListDto> GetAvailableAuftragsarten()
        {
            // Returns the list if it is non-empty, or if the user is an admin, even when empty.
            // For a non-admin with no types, null means the IBL function or full access to any
            // Kostenart is missing, and an empty array means both are present.
            var auftragsarten = auftragsartRepository.All().ToList<AuftragsartListDto>();
            if (auftragsarten.Any() || PersonProvider.CurrentPerson.IsAdmin)
                return auftragsarten.ToArray();

            if (!PersonProvider.CurrentPerson.SatisfiesFunction(FunctionConstants.ControllingFunctions.IBL))
                return null;

            var anyKostenart = businessBaseObjectManager.GetKostenartList(k => PermissionChecker.HasVollzugriff(k, PersonProvider.CurrentPerson)).Any();
            if (!anyKostenart)
                return null;

            return auftragsarten.ToArray();
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public AuftragEditorDto GetAuftrag(int id, AuftragsartListDto auftragsartListDto)
        {
            // A new order takes the given order type, deleted ones included; otherwise the type
            // comes from the stored order and Single throws if the id does not exist.
            var auftragsart = auftragsartListDto != null && id == 0
                ? auftragsartRepository.AllWithoutPermissions(DeletedScope.All).WithId(auftragsartListDto.Id).FirstOrDefault()
                : auftragRepository.AllWithoutPermissions().WithId(id).Select(a => a.Auftragsart).Single();

            // Contractor status depends only on the order type, so a new and a stored order of the
            // same type give the same result.
            var isAuftragnehmer = GetIsAuftragnehmer(auftragsart);
            AuftragDto dto;
            // A new order keeps the caller's type DTO when one is given and is always writable at
            // this point.
            if (id == 0)
                dto = new AuftragDto{ Auftragsart = auftragsartListDto ?? Mapper.Map<AuftragsartListDto>(auftragsart), IsWritable = true };
            else
            {
                // Get is called after the earlier Single so that an id missing here is reported as
                // EntityNotFoundException.
                var auftrag = auftragRepository.Get(id);
                if (auftrag == null)
                    throw new EntityNotFoundException(typeof(AuftragDto), id);

                var currentPerson = auftragRepository.CurrentPerson;
                // Opening is allowed for the contractor, for admins, or when the order's
                // Kostenstelle is returned by the Kostenstelle query, deleted ones included.
                // Anyone else gets a TelrovikSecurityException.
                var hasWriteAccess = isAuftragnehmer || currentPerson.IsAdmin ||
                                     kostenstelleRepository.All(DeletedScope.All).WithId(auftrag.KostenstelleId).Any();
                if (!hasWriteAccess)
                    throw new TelrovikSecurityException("Sie sind nicht berechtigt diesen Auftrag zu öffnen.", new Auftrag[0]);
                dto = Mapper.Map<AuftragDto>(auftrag);
                dto.IsWritable = auftragRepository.IsWritable(auftrag);
            }

            // A completed order is read-only for everyone, overriding the writability set in
            // either branch.
            if (dto.Abschlussdatum.HasValue)
                dto.IsWritable = false;

            // The type's Kostenart decides Kostenträger relevance. The data-model value is cast to
            // the business enum, and Single throws if the type id is unknown.
            var kostenträgerrelevanz = auftragsartRepository.All(DeletedScope.All).WithId(dto.Auftragsart.Id).Select(a => a.Kostenart.Kostenträgerrelevanz).Single();
            // Every choice list is built for the order's type. Blocked Kostenträger and
            // Kostenstellen and finished Projekte are left out, and the contractor flag is passed
            // on to the list queries.
            return new AuftragEditorDto
            {
                Dto = dto,
                IsAuftragnehmer = isAuftragnehmer,
                Leistungen = auftragsartRepository.All(DeletedScope.All).WithId(dto.Auftragsart.Id).SelectMany(e => e.Leistungsarten).ToList<LeistungsartDto>().ToArray(),
                Ausführungen = auftragsartRepository.All(DeletedScope.All).WithId(dto.Auftragsart.Id).SelectMany(e => e.Anweisungsarten).ToList<AnweisungsartDto>().ToArray(),
                Auftraggeber = staffManager.GetAllPersons().ToArray(),
                Kostenträger = businessBaseObjectManager.GetKostenträgerList(null, isAuftragnehmer).Where(e => !e.Buchungssperre).ToArray(),
                Kostenstellen = businessBaseObjectManager.GetKostenstelleList(null, isAuftragnehmer).Where(e => !e.Buchungssperre).ToArray(),
                Projekte = businessBaseObjectManager.GetProjektList(null, isAuftragnehmer).Where(e => !e.Abgeschlossen).ToArray(),
                Kostenträgerrelevanz = (BusinessObjects.Business.Kostenart.Kostenträgerrelevanz)kostenträgerrelevanz,
            };
        }

        /// <summary>
        /// True only when two things hold: the department of the first non-null current part-time
        /// block equals the type's KostenstelleId, and the person has full Kostenart access for the
        /// type. For example, department 12 with Kostenstelle 12 and full access gives true, while
        /// department 7 gives false.
        /// </summary>
        private bool GetIsAuftragnehmer(Auftragsart auftragsart)
        {
            var currentPerson = auftragRepository.CurrentPerson;
            var currentPersonTz = staffManager.People.WithId(currentPerson.Id).Select(p => p.CurrentTeilzeitblock);
            return currentPersonTz.Where(p => p != null).Select(p => p.AbteilungId).DecompileOnce().FirstOrDefault() ==
                   auftragsart.KostenstelleId
                   && PermissionChecker.HasKostenartVollzugriff(auftragsart, currentPerson);
        }


        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public int SaveAuftrag(AuftragDto dto)
        {
            // New orders take their type from the DTO, deleted types included. Existing orders
            // take it from storage, so a type changed in the DTO does not affect the contractor
            // check.
            var auftragsart = dto.Id == 0
                ? auftragsartRepository.Get(dto.Auftragsart.Id, DeletedScope.All)
                : auftragRepository.AllWithoutPermissions().WithId(dto.Id).Select(a => a.Auftragsart).Single();
            var isAuftragnehmer = GetIsAuftragnehmer(auftragsart);

            Auftrag auftrag;
            // Narrow path: an existing order edited by its contractor, who is neither admin nor
            // the Auftraggeber named in the DTO. CheckAuftrag still runs first. After that, only
            // Bemerkung, Abschlussdatum and Arbeitszeit reach the entity.
            if ((dto.Id != 0) && isAuftragnehmer && !auftragRepository.CurrentPerson.IsAdmin && auftragRepository.CurrentPerson.Id != dto.Auftraggeber.Id)
            {
                auftrag = auftragRepository.Get(dto.Id);
                CheckAuftrag(auftrag, dto);
                auftrag.Bemerkung = dto.Bemerkung;
                SaveChangesOnAuftrag(ref dto, ref auftrag);
            }
            else
            {
                // General path for everyone else. Completion date, working time and bookings are
                // applied afterwards only for admins.
                auftrag = SaveEntity<AuftragDto, Auftrag>(dto, auftragRepository, SavePreiseOfLeistungsartenInAuftragsleistungen, CheckForBaseObjects, beforeMap: CheckAuftrag);
                if (auftragRepository.CurrentPerson.IsAdmin)
                    SaveChangesOnAuftrag(ref dto, ref auftrag);
            }
            return auftrag.Id;
        }

        private void SavePreiseOfLeistungsartenInAuftragsleistungen(Auftrag auftrag, AuftragDto auftragDto)
        {
            // Returns early when every Leistung has a price. Otherwise each zero price is replaced
            // by its Leistungsart's price: a Leistung at 0 with a Leistungsart at 12.50 becomes
            // 12.50, while one at 8 stays 8.
            if (auftrag.Leistungen.All(l => l.Preis != 0))
                return;

            foreach (var leistung in auftrag.Leistungen)
                if (leistung.Preis == 0)
                    leistung.Preis = leistung.Leistungsart.Preis;
        }

        /// <summary>
        /// Collects errors instead of throwing. Admins and the contractor skip the Kostenstelle and
        /// Projekt permission checks, and Projekt is checked only when one is set. The Kostenträger
        /// rules are always appended.
        /// </summary>
        private IEnumerable<ValidationError> CheckForBaseObjects(Auftrag auftrag)
        {
            var validationErrors = new List<ValidationError>();
            var currentPerson = auftragRepository.CurrentPerson;

            if (!currentPerson.IsAdmin && !GetIsAuftragnehmer(auftrag.Auftragsart))
            {
                if (!PermissionChecker.IsKostenstelleAllowedOrResponsible(auftrag, currentPerson))
                    validationErrors.Add(new ValidationError("Kostenstelle", "Sie besitzen keine Berechtigung für die angegebene Kostenstelle."));
                if (auftrag.Projekt != null && !PermissionChecker.IsProjektAllowedOrResponsible(auftrag, currentPerson))
                    validationErrors.Add(new ValidationError("Projekt", "Sie besitzen keine Berechtigung für das angegebene Projekt."));
            }

            validationErrors.AddRange(CheckForKostenträger(auftrag));
            return validationErrors;
        }

        /// <summary>
        /// An iterator, so these rules run only when AddRange enumerates it. NichtRelevant forbids
        /// a Kostenträger and Erforderlich requires one. Any other relevance adds no error from the
        /// first block.
        /// </summary>
        private IEnumerable<ValidationError> CheckForKostenträger(Auftrag auftrag)
        {
            if (auftrag.Auftragsart.Kostenart.Kostenträgerrelevanz == DataModels.Business.Kostenträgerrelevanz.NichtRelevant && auftrag.Kostenträger != null)
                yield return new ValidationError("Kostenträger", "Es darf kein Kostenträger angegeben werden, da für die Auftragsart eine Kostenart festgelegt wurde, die keine Kostenträgerrelevanz besitzt.");
            else if (auftrag.Auftragsart.Kostenart.Kostenträgerrelevanz == DataModels.Business.Kostenträgerrelevanz.Erforderlich && auftrag.Kostenträger == null)
                yield return new ValidationError("Kostenträger", "Der Kostenträger ist erforderlich, da für die Auftragsart eine Kostenart festgelegt wurde, die Kostenträgerrelevanz hat.");

            var person = auftragRepository.CurrentPerson;
            // For other users, a given Kostenträger must be permitted. Without a Kostenträger,
            // full Kostenstelle access is needed, so such a user without that access must name a
            // Kostenträger.
            if (!person.IsAdmin && !GetIsAuftragnehmer(auftrag.Auftragsart))
            {
                if (auftrag.Kostenträger != null && !PermissionChecker.IsKostenträgerAllowedOrResponsible(auftrag, person))
                    yield return new ValidationError("Kostenträger", "Sie besitzen keine Berechtigung für den angegebenen Kostenträger.");
                if (auftrag.Kostenträger == null && !PermissionChecker.HasKostenstelleVollzugriff(auftrag, person))
                    yield return new ValidationError("Kostenträger",
                        "Da für die angegebene Kostenstelle kein erweiterter Zugriff vorliegt, muss entweder ein Kostenträger angegeben werden oder eine Kostenstelle ausgewählt werden, für die der erweiterte Zugriff vorliegt.");
            }
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.IBL)]
        public void DeleteAuftrag(int id)
        {
            // Reads only Id and Abschlussdatum through the permission-filtered query, so an order
            // the user cannot see is reported as not found.
            var toDelete = auftragRepository.All().WithId(id).Select(a => new { a.Id, a.Abschlussdatum }).SingleOrDefault();
            if(toDelete == null)
                throw new EntityNotFoundException(typeof(AuftragDto), id);
            if (toDelete.Abschlussdatum.HasValue)
                throw new DtoValidationException("Abschlussdatum", "Der Auftrag wurde bereits abgeschlossen und kann daher nicht gelöscht werden.");
            DeleteEntity(id, auftragRepository);
        }

        private void SaveBuchungenForAuftrag(Auftrag auftrag)
        {
            // Precondition: bookings exist only for completed orders, and the completion date
            // becomes the booking date.
            if(!auftrag.Abschlussdatum.HasValue)
                throw new ArgumentException("Der Auftrag ist nicht abgeschlossen.");

            var auftragsart = auftrag.Auftragsart;
            // Material is the sum of Los × Menge × Preis, rounded as currency. For example, Los 2,
            // Menge 3 and Preis 1.50 give 9.00. A null Leistungen list gives 0.
            var materialsumme = (auftrag.Leistungen?.Sum(l => (l.Los * l.Menge) * l.Preis) ?? 0).AsRoundedCurrency();
            // Arbeitszeit is divided by 60 before being multiplied by the order type's
            // Verrechnungssatz, then rounded as currency.
            var arbeitszeitsumme = (auftrag.Arbeitszeit / 60 * auftragsart.Verrechnungssatz).AsRoundedCurrency();
            var kostenart = auftragsart.Kostenart;
            var kostenstelle = auftrag.Kostenstelle;
            var kostenträger = auftrag.Kostenträger;
            var projekt = auftrag.Projekt;
            var kostenstelleAuftragsart = auftragsart.Kostenstelle;
            var belegdatum = auftrag.CreatedAt;
            var buchungsdatum = auftrag.Abschlussdatum.Value;
            // The period is the first day of the booking month, so a completion on the 17th books
            // into the period starting on the 1st of that month.
            var periode = new DateTime(buchungsdatum.Year, buchungsdatum.Month, 1);
            var bezeichnungMaterial = $"{auftrag.Bezeichnung} (Materialkosten)";
            var bezeichnungArbeitszeit = $"{auftrag.Bezeichnung} (Personalkosten)";
            var belegnummer = GetBelegnummer(auftrag.Id);
            // Four entries that net to zero per cost kind. The order's Kostenstelle, Kostenträger
            // and Projekt are charged with the negative material and personnel amounts. The order
            // type's Kostenstelle receives the matching positive amounts without Kostenträger or
            // Projekt. All four share the Kostenart and the voucher number.
            var buchungen = new List<Istbuchung>
            {
                new Istbuchung {
                    Betrag = -materialsumme,
                    Belegnummer = belegnummer,
                    Belegdatum = belegdatum,
                    Buchungsdatum = buchungsdatum,
                    Periode = periode,
                    Text = bezeichnungMaterial,
                    Kostenart = kostenart,
                    Kostenstelle = kostenstelle,
                    Kostenträger = kostenträger,
                    Projekt = projekt,
                    Quelle = "IBL-Auftragswesen"
                },
                new Istbuchung {
                    Betrag = -arbeitszeitsumme,
                    Belegnummer = belegnummer,
                    Belegdatum = belegdatum,
                    Buchungsdatum = buchungsdatum,
                    Periode = periode,
                    Text = bezeichnungArbeitszeit,
                    Kostenart = kostenart,
                    Kostenstelle = kostenstelle,
                    Kostenträger = kostenträger,
                    Projekt = projekt,
                    Quelle = "IBL-Auftragswesen"
                },
                new Istbuchung {
                    Betrag = materialsumme,
                    Belegnummer = belegnummer,
                    Belegdatum = belegdatum,
                    Buchungsdatum = buchungsdatum,
                    Periode = periode,
                    Text = bezeichnungMaterial,
                    Kostenstelle = kostenstelleAuftragsart,
                    Kostenart = kostenart,
                    Quelle = "IBL-Auftragswesen"
                },
                new Istbuchung {
                    Betrag = arbeitszeitsumme,
                    Belegnummer = belegnummer,
                    Belegdatum = belegdatum,
                    Buchungsdatum = buchungsdatum,
                    Periode = periode,
                    Text = bezeichnungArbeitszeit,
                    Kostenstelle = kostenstelleAuftragsart,
                    Kostenart = kostenart,
                    Quelle = "IBL-Auftragswesen"
                }
            };
            // All four bookings are passed to the repository in one call.
            istbuchungRepository.Save(buchungen);
        }

        public static string GetBelegnummer(int auftragId)
        {
            // D5 pads the id to at least five digits: 42 gives IBL-A00042, and 123456 gives
            // IBL-A123456.
            return $"IBL-A{auftragId:D5}";
        }

        /// <summary>
        /// Runs three checks in order: the stored entity must not be completed, each Leistung must
        /// be valid and the total must fit, and only admins or the contractor may set a completion
        /// date.
        /// </summary>
        private void CheckAuftrag(Auftrag auftrag, AuftragDto dto)
        {
            CheckForFinishedAuftrag(auftrag);
            CheckForInvalidAuftragsleistungen(dto);

            if (dto.Abschlussdatum.HasValue && !auftragRepository.CurrentPerson.IsAdmin && !GetIsAuftragnehmer(auftrag.Auftragsart))
                throw new TelrovikSecurityException("Der Auftrag kann nicht abgeschlossen werden, da Sie nicht der Auftragnehmer sind.", new[] { auftrag });
        }

        private static void CheckForFinishedAuftrag(Auftrag entity)
        {
            // The null-conditional check means a null entity counts as not completed.
            bool Predicate(Auftrag a) => a?.Abschlussdatum != null;

            if (Predicate(entity))
                throw new DtoValidationException("Abschlussdatum",
                    "Der Auftrag kann nicht bearbeitet werden, da er bereits abgeschlossen ist.");
        }

        private static void CheckForInvalidAuftragsleistungen(AuftragDto dto)
        {
            if (dto.Leistungen == null)
                return;

            // As with order types, the first Leistung that has errors throws on its own.
            foreach (var leistung in dto.Leistungen)
            {
                var validationErrors = leistung.GetValidationErrors();

                if (validationErrors.Any())
                    throw new DtoValidationException(validationErrors);
            }

            try
            {
                // The total is computed only to trigger OverflowException and is then discarded.
                // Los × Menge is checked, and it is multiplied by the Leistungsart's price, not by
                // the Leistung's own Preis.
                var _ = dto.Leistungen?.Sum(l => checked(l.Los * l.Menge) * l.Leistungsart.Preis);
            }
            catch (OverflowException)
            {
                throw new DtoValidationException("Leistungen", "Der Gesamtbetrag für alle Leistungen überschreitet den Maximalwert.");
            }
        }

        /// <summary>
        /// Copies completion date and working time onto the entity and saves the order. Only when
        /// a completion date is present are the bookings posted. Entity validation failures from
        /// that save are rethrown as DtoValidationException.
        /// </summary>
        private void SaveChangesOnAuftrag(ref AuftragDto dto, ref Auftrag auftrag)
        {
            // Both values are assigned first because SaveBuchungenForAuftrag reads them from the
            // entity. A null completion date from the DTO is copied as well.
            auftrag.Abschlussdatum = dto.Abschlussdatum;
            auftrag.Arbeitszeit = dto.Arbeitszeit;
            try
            {
                // The bookings are saved before the order itself.
                if (auftrag.Abschlussdatum != null)
                    SaveBuchungenForAuftrag(auftrag);
                auftragRepository.Save(auftrag);
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException e)
            {
                throw new DtoValidationException(e);
            }
        }
    }
}
