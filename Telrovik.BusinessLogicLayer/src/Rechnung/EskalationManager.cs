/*
 * Stores escalation rules in a repository, lets callers list, validate, save and delete them, and
 * picks the rule that applies to an invoice's dates. A lazily built DTO cache feeds validation and
 * GetCurrentEskalation. Save and Delete replace that cache so the next read reloads from the
 * repository, while GetAll reads the repository on every call. Validation keeps overall
 * escalations from having fewer days than review escalations, and rejects a second rule of the
 * same or a derived type with the same day count.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.DataModels.Rechnung.Eskalation;
using Telrovik.Repository;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    public class EskalationManager : ObjectManager<EskalationManager>
    {
        private readonly PermissiveRepository<Eskalation> eskalationRepository;

        /// <summary>
        /// Lazy, so the repository is read only on the first Value access. It is replaced, never
        /// cleared, whenever the stored rules change.
        /// </summary>
        public Lazy<IEnumerable<EskalationDto>> eskalationCache;

        public EskalationManager(PermissiveRepository<Eskalation> eskalationRepository)
        {
            this.eskalationRepository = eskalationRepository;
            // Built here so the cache is never null before the first Save or Delete.
            ResetCache();
        }

        private void ResetCache()
        {
            // ToArray loads the rows before mapping. The new Lazy replaces the old one, so earlier
            // cached DTOs are dropped.
            eskalationCache = new Lazy<IEnumerable<EskalationDto>>(() => eskalationRepository.All().ToArray().MapTo<EskalationDto>());
        }

        [RequiredFunction(FunctionConstants.RechnungseingangFunctions.WorkflowBearbeiten)]
        public IEnumerable<EskalationWithNotificationsDto> GetAll()
        {
            return Eskalationen;
        }

        internal IEnumerable<EskalationWithNotificationsDto> Eskalationen =>
            eskalationRepository
                .All()
                .ToArray()
                .MapTo<EskalationWithNotificationsDto>();

        [RequiredFunction(FunctionConstants.RechnungseingangFunctions.WorkflowBearbeiten)]
        public int Save(EskalationWithNotificationsDto dto)
        {
            Validate(dto);

            Eskalation e;

            // An Id of 0 marks a new rule mapped from scratch. Any other Id must exist, and the
            // DTO is mapped onto the stored entity.
            if (dto.Id == 0)
            {
                e = Mapper.Map<Eskalation>(dto);
            }
            else
            {
                var storedEskalation = eskalationRepository.Get(dto.Id);

                if (storedEskalation == null)
                    throw new EntityNotFoundException(typeof(Eskalation), dto.Id);

                e = Mapper.Map(dto, storedEskalation);
            }

            eskalationRepository.Save(e);
            // Without this reset, validation and GetCurrentEskalation would keep seeing the rules
            // from before the save.
            ResetCache();

            return e.Id;
        }

        private void Validate(EskalationWithNotificationsDto eskalation)
        {
            if (eskalation is GesamteskalationWithNotificationsDto gesamteskalation)
            {
                // The comparison is strict. With a review escalation of 10 days, an overall
                // escalation of 7 days is rejected, but one of 10 days is allowed.
                if (eskalationCache.Value.OfType<PrüfungseskalationDto>().Any(e => e.Days > gesamteskalation.Days))
                {
                    throw new DtoValidationException(nameof(gesamteskalation.Days), $"Eine Gesamteskalation mit {GetDayString(gesamteskalation.Days)} kann nicht angelegt werden, da es eine Prüfungseskalation mit mehr als {GetDayString(gesamteskalation.Days)} gibt.");
                }
            }

            if (eskalation is PrüfungseskalationWithNotificationsDto prüfungseskalation)
            {
                // This is the mirror check. With an overall escalation of 10 days, a review
                // escalation of 12 days is rejected, but one of 10 days is allowed.
                if (eskalationCache.Value.OfType<GesamteskalationDto>().Any(e => e.Days < prüfungseskalation.Days))
                {
                    throw new DtoValidationException(nameof(prüfungseskalation.Days), $"Eine Prüfungseskalation mit {GetDayString(prüfungseskalation.Days)} kann nicht angelegt werden, da es eine Gesamteskalation mit weniger als {GetDayString(prüfungseskalation.Days)} gibt.");
                }
            }

            // Reads the repository directly instead of the cache. The rule's own Id is excluded,
            // so re-saving an unchanged rule passes. A conflict is any stored rule with equal days
            // whose mapped type is the DTO's type or derives from it.
            if (eskalationRepository.All().Where(e => e.Days == eskalation.Days && e.Id != eskalation.Id).ToArray().MapTo<EskalationWithNotificationsDto>().Any(e => eskalation.GetType().IsAssignableFrom(e.GetType())))
            {
                var entityDisplay = eskalation.GetType().GetAttribute<EntityDisplayAttribute>().Name;
                throw new DtoValidationException(nameof(eskalation.Days), $"Es gibt bereites eine {entityDisplay} mit {GetDayString(eskalation.Days)}.");
            }

            string GetDayString(int value)
            {
                // Returns the singular "einem Tag" for 1, otherwise the count with "Tagen".
                return value == 1 ? "einem Tag" : $"{value} Tagen";
            }
        }

        [RequiredFunction(FunctionConstants.RechnungseingangFunctions.WorkflowBearbeiten)]
        public void Delete(int id)
        {
            // A missing Id throws before Delete is called, so the cache is then left unchanged.
            eskalationRepository.Delete(eskalationRepository.Get(id) ?? throw new EntityNotFoundException(typeof(Eskalation), id));
            ResetCache();
        }

        /// <summary>
        /// Tries the kinds in a fixed order: overall, review, payment, then discount. The first
        /// kind that yields a match wins, and null is returned if none matches.
        /// </summary>
        public EskalationDto GetCurrentEskalation(DateTime createdAt, DateTime prüfungChangedAt, byte? zahlungsfrist, byte[] skontoTage)
        {
            EskalationDto eskalation = null;

            var eskalationen = eskalationCache.Value;

            if (eskalationen.OfType<GesamteskalationDto>().Any())
            {
                // Picks the highest threshold already reached. With rules of 5, 10 and 20 days and
                // creation 12 days ago, the 10-day rule is chosen.
                var currentDays = (DateTime.Today - createdAt.Date).Days;

                eskalation = eskalationen
                    .OfType<GesamteskalationDto>()
                    .Where(e => e.Days <= currentDays)
                    .OrderByDescending(e => e.Days)
                    .FirstOrDefault();
            }

            if (eskalation == null && eskalationen.OfType<PrüfungseskalationDto>().Any())
            {
                // Same selection as above, counted from the last review change instead of
                // creation.
                var daysSincePrüfungChanged = (DateTime.Today - prüfungChangedAt.Date).Days;

                eskalation = eskalationen
                    .OfType<PrüfungseskalationDto>()
                    .Where(e => e.Days <= daysSincePrüfungChanged)
                    .OrderByDescending(e => e.Days)
                    .FirstOrDefault();
            }

            if (eskalation == null && zahlungsfrist.HasValue && eskalationen.OfType<ZahlungseskalationDto>().Any())
            {
                // Counts the days left until the payment deadline and picks the smallest threshold
                // at or above them. With creation 20 days ago, a term of 30 and rules of 3, 7 and
                // 14, 10 days remain and 14 is chosen. When the deadline is overdue, the remaining
                // days are negative and the smallest rule matches.
                var remainingDays = (createdAt.Date.AddDays(zahlungsfrist.Value) - DateTime.Today).Days;

                eskalation = eskalationen
                    .OfType<ZahlungseskalationDto>()
                    .Where(e => e.Days >= remainingDays)
                    .OrderBy(e => e.Days)
                    .FirstOrDefault();
            }

            if (eskalation == null && skontoTage != null && skontoTage.Any() && eskalationen.OfType<SkontoeskalationDto>().Any())
            {
                // Only the earliest discount deadline not yet passed is used, and the loop stops
                // there even if no rule matches. With terms of 10 and 14, creation 12 days ago and
                // rules of 1 and 3, the 10-day term is skipped at -2, 2 days remain for the 14-day
                // term, and the 3-day rule is chosen.
                foreach (var tage in skontoTage.OrderBy(e => e))
                {
                    var remainingDays = (createdAt.Date.AddDays(tage) - DateTime.Today).Days;

                    if (remainingDays >= 0)
                    {
                        eskalation = eskalationen
                            .OfType<SkontoeskalationDto>()
                            .Where(e => e.Days >= remainingDays)
                            .OrderBy(e => e.Days)
                            .FirstOrDefault();

                        break;
                    }
                }
            }                
            
            return eskalation;
        }
    }
}
