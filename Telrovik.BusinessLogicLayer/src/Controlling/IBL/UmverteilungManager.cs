/*
 * Manages internal cost reallocations stored as Istbuchung rows: one relief posting that carries a
 * Verteilungsart, plus charge postings that share its Belegnummer and have no Verteilungsart. The
 * list and editor methods read these rows by distribution type and month range, or by id; new
 * entries get defaults derived from the system year. Save validates cost-unit relevance and the
 * booking lock, then writes the relief and its charges in one transaction and deletes stored
 * charges that the DTO no longer contains. Deleting removes every row of the relief's Belegnummer;
 * the Verteilungsart methods delegate to the base manager's generic save and delete helpers.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.DataModels;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.Repository;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;
using Telrovik.Utils.Settings;
using Settings = Telrovik.DataModels.Controlling.Settings;
using Kostenträgerrelevanz = Telrovik.DataModels.Business.Kostenträgerrelevanz;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.BusinessLogicLayer.Controlling.IBL
{
    [RequiredModule(LicenseModule.Controlling)]
    public class UmverteilungManager : Base.ObjectManager<UmverteilungManager>
    {
        /// <summary>
        /// Holds both relief and charge postings; charge rows are told apart by a null
        /// Verteilungsart.
        /// </summary>
        private readonly DataRepository<Istbuchung> istbuchungRepository;
        private readonly DataRepository<Verteilungsart> artRepository;
        private readonly BusinessBaseObjectManager businessBaseObjectManager;

        public UmverteilungManager(
            DataRepository<Istbuchung> istbuchungRepository,
            DataRepository<Verteilungsart> artRepository,
            BusinessBaseObjectManager businessBaseObjectManager)
        {
            this.istbuchungRepository = istbuchungRepository;
            this.artRepository = artRepository;
            this.businessBaseObjectManager = businessBaseObjectManager;
        }

        /// <summary>
        /// Gets all Umverteilungen.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Finanzcontrolling })]
        public ListDto<UmverteilungPreviewDto> GetUmverteilungList(VerteilungsartListDto verteilungsart, DateTime from, DateTime until)
        {
            // Falls der Mitarbeiter nicht Admin ist, prüfen, ob er Vollzugriff für mindestens
            // eine Kostenart besitzt.
            if (!PersonProvider.CurrentPerson.IsAdmin
                && !businessBaseObjectManager.GetKostenartList(k => k.HasVollzugriff(PersonProvider.CurrentPerson), false).Any())
            {
                // Non-admins need full access to at least one Kostenart; otherwise listing is
                // refused before any query runs.
                throw new TelrovikSecurityException("Sie können keine Buchungen umverteilen, weil Sie für keine Kostenart Vollzugriff besitzen.");
            }
            // Without a given Verteilungsart the first stored one is used, and id 0 when the
            // repository has none.
            var verteilungsartId = verteilungsart?.Id ?? artRepository.All().FirstOrDefault()?.Id ?? 0;

            // Widens the range to whole months, with an exclusive upper bound: a from in month 3
            // and an until in month 5 give the first of month 3 up to, but not including, the
            // first of month 6. For an until in month 12 the bound rolls over to January of the
            // next year.
            from = new DateTime(from.Year, from.Month, 1);
            until = new DateTime(until.Year, until.Month, 1).AddMonths(1);

            var umverteilungQuery = istbuchungRepository.All()
                .Where(e =>
                    e.VerteilungsartId == verteilungsartId &&
                    e.Periode >= from &&
                    e.Periode < until);

            // Passes whether the current person has the Finanzcontrolling function, and an empty
            // report array.
            return new ListDto<UmverteilungPreviewDto>()
                .With(umverteilungQuery, artRepository.CurrentPerson.SatisfiesFunction(ControllingFunctions.Finanzcontrolling), new ReportDto[0]);
        }

        /// <summary>
        /// Gets an Umverteilung.
        /// </summary>
        /// <param name="id">The id of the Umverteilung</param>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Finanzcontrolling })]
        public UmverteilungEditorDto GetUmverteilung(int id, VerteilungsartListDto verteilungsart = null)
        {
            UmverteilungDto dto;
            // Id 0 requests an empty editor for a new reallocation, with defaults taken from the
            // configured system year.
            if (id == 0)
            {
                var monat = DateTime.Now.Month;
                // The month is the current month when the system year is the calendar year, 12
                // when the system year is in the past and 1 when it is in the future.
                if (SettingsProvider<Settings>.Default.SystemYear < DateTime.Now.Year)
                {
                    monat = 12;
                }
                else if (SettingsProvider<Settings>.Default.SystemYear > DateTime.Now.Year)
                {
                    monat = 1;
                }

                // When the years differ, the posting date is the last day of the system year
                // (month 12, day 31) or its first day (month 1, day 1). The period is the first of
                // that same month.
                dto = new UmverteilungDto
                {
                    Buchungsdatum = SettingsProvider<Settings>.Default.SystemYear == DateTime.Now.Year
                        ? DateTime.Today
                        : new DateTime(SettingsProvider<Settings>.Default.SystemYear, monat, (monat == 12) ? 31 : 1),
                    IsWritable = true,
                    Periode = new DateTime(SettingsProvider<Settings>.Default.SystemYear, monat, 1),
                    Belastungen = new Belastungsbuchung[0],
                    Verteilungsart = verteilungsart
                };
            }
            else
            {
                // Loads the row with its references and throws EntityNotFoundException when the id
                // does not exist.
                var umverteilung = istbuchungRepository.All().WithId(id).IncludeReferences<Istbuchung, IstbuchungDto>().SingleOrDefault()
                                   ?? throw new EntityNotFoundException(typeof(Istbuchung), id);

                dto = Mapper.Map<UmverteilungDto>(umverteilung);
                // The charges are the rows that have this Belegnummer and no Verteilungsart.
                dto.Belastungen = istbuchungRepository.All().Where(v => v.Belegnummer == umverteilung.Belegnummer && v.VerteilungsartId == null).ToList<Belastungsbuchung>().ToArray();
                dto.IsWritable = istbuchungRepository.IsWritable(umverteilung);
            }

            // Relevance comes from the Kostenart of the DTO's Verteilungsart. When no row matches,
            // SingleOrDefault yields the enum's default value.
            var kostenträgerrelevanz = artRepository.All().WithId(dto.Verteilungsart?.Id ?? 0).Select(v => v.Kostenart.Kostenträgerrelevanz).SingleOrDefault();
            return new UmverteilungEditorDto
            {
                CurrentYear = SettingsProvider<Settings>.Default.SystemYear,
                Dto = dto,
                Kostenstellen = businessBaseObjectManager.GetKostenstelleList(k => !k.Buchungssperre, true).ToArray(),
                Kostenträger = kostenträgerrelevanz != Kostenträgerrelevanz.NichtRelevant
                    ? businessBaseObjectManager.GetKostenträgerList(k => !k.Buchungssperre, true).ToArray()
                    : new Telrovik.BusinessObjects.Business.Kostenträger.KostenträgerListDto[] { },
                Kostenträgerrelevanz = (BusinessObjects.Business.Kostenart.Kostenträgerrelevanz)kostenträgerrelevanz,
                Projekte = businessBaseObjectManager.GetProjektList(null, true).ToArray()
            };
        }

        /// <summary>
        /// Stores or Updates an Umverteilung.
        /// </summary>
        /// <param name="dto">An Umverteilung Dto</param>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Finanzcontrolling })]
        public int Save(UmverteilungDto dto)
        {
            // The relief DTO and every charge are validated before any database work starts.
            dto.ExpectValid();

            foreach (var item in dto.Belastungen)
            {
                item.ExpectValid();

            }
            Telrovik.DataModels.Controlling.Finanzcontrolling.Istbuchung entlastungsbuchung;

            // Prüfen ob die Kostenträgerrelevanz der Kostenart der Verteilungsart vorhanden ist wenn ja kein Kostenträger angegeben
            // werden und umgekehrt deshalb SingleOrDefault
            var kostenträgerrelevanz = artRepository.All().WithId(dto.Verteilungsart.Id).Select(v => new { v.Kostenart.Kostenträgerrelevanz, v.Kostenstelle.Buchungssperre }).SingleOrDefault();
            if (kostenträgerrelevanz != null)
            {

                // With NichtRelevant, neither the relief nor any charge may name a Kostenträger.
                // With Erforderlich, all of them must; other relevance values are not checked.
                if (kostenträgerrelevanz.Kostenträgerrelevanz == Kostenträgerrelevanz.NichtRelevant)
                {
                    if (dto.Kostenträger != null || dto.Belastungen.Any(b => b.Kostenträger != null))
                    {
                        throw new DtoValidationException("Kostenträger", "Es darf kein Kostenträger angegeben werden, da für die Auftragsart eine Kostenart festgelegt wurde, die keine Kostenträgerrelevanz besitzt.");
                    }
                }
                else if (kostenträgerrelevanz.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich)
                {
                    if (dto.Kostenträger == null || dto.Belastungen.Any(b => b.Kostenträger == null))
                    {
                        throw new DtoValidationException("Kostenträger", "Der Kostenträger ist erforderlich, da für die Auftragsart eine Kostenart festgelegt wurde, die Kostenträgerrelevanz hat.");
                    }
                }
                // Refuses the save when the Kostenstelle to be relieved is locked for booking.
                if (kostenträgerrelevanz.Buchungssperre)
                {
                    throw new DtoValidationException("Kostenstelle", "Die Umverteilung kann nicht gespeichert werden, weil die zu entlastende Kostenstelle für die Buchung gesperrt ist.");
                }
            }
            var entries = new List<Istbuchung>();
            // All writes and deletions below go through this transaction's repository and are
            // committed together at the end.
            using var transaction = new RepositoryTransaction(true);
            var repository = transaction.GetDataRepository<Istbuchung>();

            try
            {
                // Zu entlastende Buchung
                if (dto.Id != 0)
                {
                    // An existing relief is checked for concurrent modification before the DTO is
                    // mapped onto it.
                    var umverteilung = repository.Get(dto.Id);
                    if (umverteilung == null)
                    {
                        throw new EntityNotFoundException(typeof(Istbuchung), dto.Id);
                    }
                    CheckConcurrentModification(umverteilung, dto);

                    entlastungsbuchung = Mapper.Map(dto, umverteilung);
                }
                else
                {
                    entlastungsbuchung = Mapper.Map<Istbuchung>(dto);

                    // Belegnummer für zu entlastende Buchung vergeben
                    string GenerateNumber()
                    {
                        string number;
                        var rd = new Random();
                        do
                        {
                            number = $"IBL-{dto.Periode:MMyyyy}{rd.Next(10000, 99999)}";
                        } while (repository.All().Any(b => b.Belegnummer == number));
                        return number;
                    }
                    entlastungsbuchung.Belegnummer = GenerateNumber();
                }
                // Kostenart and Kostenstelle always come from the Verteilungsart and override the
                // values mapped from the DTO.
                entlastungsbuchung.Kostenart = entlastungsbuchung.Verteilungsart.Kostenart;
                entlastungsbuchung.Kostenstelle = entlastungsbuchung.Verteilungsart.Kostenstelle;
                entlastungsbuchung.Quelle = "IBL";

                entries.Add(entlastungsbuchung);

                // Belastungen
                var originBelastungen = repository.All()
                    .Where(b => b.Belegnummer == entlastungsbuchung.Belegnummer && b.Verteilungsart == null).ToDictionary(b => b.Id);

                foreach (var dtoe in dto.Belastungen)
                {
                    Istbuchung entity;
                    if (dtoe.Id != 0)
                    {
                        // An id that is not among this Beleg's charges is rejected, so postings of
                        // other Belege cannot be edited through this DTO.
                        originBelastungen.TryGetValue(dtoe.Id, out var e);

                        if (e == null)
                        {
                            throw new EntityNotFoundException(typeof(Istbuchung), dtoe.Id);
                        }
                        originBelastungen.Remove(dtoe.Id);
                        entity = Mapper.Map(dtoe, e);
                    }
                    else
                    {
                        entity = Mapper.Map<Istbuchung>(dtoe);
                    }

                    // Each charge copies the Beleg number and dates, the period and the
                    // Verteilungsart's Kostenart from the relief. Its Kostenstelle and
                    // Kostenträger stay as mapped from the DTO.
                    entity.Belegdatum = entlastungsbuchung.Belegdatum;
                    entity.Belegnummer = entlastungsbuchung.Belegnummer;
                    entity.Buchungsdatum = entlastungsbuchung.Buchungsdatum;
                    entity.Kostenart = entlastungsbuchung.Verteilungsart.Kostenart;
                    entity.Quelle = "IBL";
                    entity.Periode = entlastungsbuchung.Periode;
                    entries.Add(entity);
                }

                // Saves the relief and its charges, then removes the charges that were dropped
                // from the DTO, before committing.
                repository.Save(entries);
                repository.Delete(originBelastungen.Values);
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // AutoMapper mapping failures are turned into a validation error on the source
                // member, carrying the inner exception's message.
                if (ex is AutoMapper.AutoMapperMappingException exception)
                {
                    throw new DtoValidationException(exception.MemberMap.SourceMember.Name, exception.InnerException.Message);
                }
                throw;
            }

            // Returns the relief posting's Id.
            return entlastungsbuchung.Id;
        }

        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.Finanzcontrolling })]
        public void DeleteUmverteilung(int id)
        {
            // Only a relief posting, meaning one with a Verteilungsart and Quelle "IBL", is
            // accepted as the id. Deletion then removes every row with its Belegnummer, charges
            // included.
            var belegnr = istbuchungRepository.All().Where(b => b.Id == id && b.Verteilungsart != null && b.Quelle == "IBL")
                                   .Select(b => b.Belegnummer)
                                   .SingleOrDefault() ?? throw new EntityNotFoundException(typeof(Istbuchung), id);

            var deleteQuery = istbuchungRepository.All().Where(b => b.Belegnummer == belegnr).ToArray();
            istbuchungRepository.Delete(deleteQuery);
        }

        /// <summary>
        /// Gets all Verteilungsarten.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.IBL })]
        public VerteilungsartList GetVerteilungsartList(bool showDeletedItems = false)
        {
            // Offers the Kostenarten the current person has full access to (all of them for
            // admins) and every Kostenstelle. Deleted Verteilungsarten are included only when
            // showDeletedItems is set.
            return new VerteilungsartList
            {
                Kostenarts = businessBaseObjectManager.GetKostenartList(k => PersonProvider.CurrentPerson.IsAdmin || k.HasVollzugriff(PersonProvider.CurrentPerson), false).ToArray(),
                Kostenstelles = businessBaseObjectManager.GetKostenstelleList(null, false).ToArray()
            }.With<VerteilungsartList, VerteilungsartDto, Verteilungsart>(artRepository.AllOptionalWithDeleted(showDeletedItems));
        }

        /// <summary>
        /// Gets all active Verteilungsarten
        /// </summary>
        public IEnumerable<VerteilungsartListDto> GetAvailableVerteilungsarten()
            => artRepository.All().ToList<VerteilungsartListDto>().ToArray();

        /// <summary>
        /// Stores or Updates a Verteilungsart
        /// </summary>
        /// <param name="verteilungsart">A Verteilungsart Dto</param>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.IBL })]
        public int Save(VerteilungsartDto verteilungsart)
            => SaveEntity(verteilungsart, artRepository).Id;

        /// <summary>
        /// Deletes a Verteilungsart
        /// </summary>
        /// <param name="id">The id belonging to the verteilungsart</param>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.IBL })]
        public void DeleteVerteilungsart(int id)
        {
            DeleteEntity<Verteilungsart>(id, artRepository);
        }
    }
}
