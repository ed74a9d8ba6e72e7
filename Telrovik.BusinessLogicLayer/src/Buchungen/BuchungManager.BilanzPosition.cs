/*
 * Loads plan comments attached to balance-sheet positions for the given bases and maps them to
 * DTOs. One filtered query per basis is concatenated into a single query and projected to a flat
 * shape, including whether the position is an Ebene. The rest is then mapped in memory into
 * PlankommentarDto objects.
 */
using Telrovik.BusinessObjects.Controlling;
using System;
using System.Collections.Generic;

using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.Repository;
using System.Linq;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    partial class BuchungManager
    {
        private IEnumerable<PlankommentarDto> GetBilanzpositionskommentare(  IEnumerable<BasisDto> basen )
        {
            // Starts as null so the first basis supplies the query directly instead of being
            // concatenated onto an empty source.
            IQueryable<Plankommentar> abfrage = null;
            foreach (var basis in basen)
            {
                // Matches on basis type and year, and skips comments that have no Bilanzposition.
                var abfrageTeil = plankommentarRepository.All().Where(b => b.Bilanzposition != null && (Telrovik.DataModels.Controlling.BasisType)basis.Type == b.BasisType && b.BasisYear == basis.Year);
                abfrage = abfrage == null ? abfrageTeil : abfrage.Concat(abfrageTeil);
            }
            // An empty basen builds no query, so an empty result is returned.
            if (abfrage == null)
                return Enumerable.Empty<PlankommentarDto>();
            // The Bilanzpositionsebene type test is captured as IsEbene here, while Bilanzposition
            // is still available. AsEnumerable moves the later mapping into memory.
            return abfrage.MapperSelect(k => new
            {
                Basis = new BasisDto { Type = (BasisDto.BasisType)k.BasisType, Year = k.BasisYear },
                k.Bemerkung,
                k.Beschreibung,
                Bilanzposition = new
                {
                    k.Bilanzposition.Name,
                    k.Bilanzposition.Nummer,
                    k.Bilanzposition.Id
                },
                IsEbene = k.Bilanzposition is Bilanzpositionsebene,

                k.Id
            }).AsEnumerable().Select(k =>
            {
                var dto = new PlankommentarDto()
                {
                    Basis = k.Basis,
                    Bemerkung = k.Bemerkung,
                    Beschreibung = k.Beschreibung,
                };
                // An Ebene becomes a BilanzpositionsebeneListDto, anything else a
                // BilanzpositionListDto. Both carry the same Name, Nummer and Id.
                dto.Bilanzposition = !k.IsEbene ? (BilanzpositionListBaseDto)new BilanzpositionListDto
                {
                    Name = k.Bilanzposition.Name,
                    Nummer = k.Bilanzposition.Nummer,
                    Id = k.Bilanzposition.Id
                } : new BilanzpositionsebeneListDto
                {
                    Name = k.Bilanzposition.Name,
                    Nummer = k.Bilanzposition.Nummer,
                    Id = k.Bilanzposition.Id
                };
                    dto.Id = k.Id;
                return dto;
            });
        }

    }
}
