/*
 * Merges the DTO's split list into the entity's existing Aufteilung collection for AutoMapper:
 * existing entries are matched by Id and updated in place or flagged deleted, then DTO entries
 * with Id 0 are mapped as new.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.BusinessLogicLayer.Rechnung;

public class RechnungsAufteilungResolver : IValueResolver<RechnungDto, DataModels.Rechnung.Rechnung, ICollection<Aufteilung>>
{
    public ICollection<Aufteilung> Resolve(RechnungDto source, DataModels.Rechnung.Rechnung destination, ICollection<Aufteilung> destMember, ResolutionContext context)
    {
        var mapper = context.Mapper;

        List<Aufteilung> newAufteilungen = [];

        //Bestehende Aufteilungen update
        foreach (var existing in destMember ?? [])
        {
            // Throws when two edited splits share an Id.
            var newAufteilung = source.Aufteilungen?.SingleOrDefault(e => e.Id == existing.Id);
            if (newAufteilung == null)
            {
                // The entry stays in the returned list and is only flagged, so it is soft-deleted
                // rather than dropped.
                existing.IsDeleted = true;
            }
            else
            {
                mapper.Map(newAufteilung, existing);
            }

            newAufteilungen.Add(existing);
        }

        //Neue Aufteilungen erstellen
        foreach (var newAufteilung in source.Aufteilungen?.Where(e => e.Id == 0) ?? [])
        {
            // A DTO entry with a nonzero Id that matches no existing entry is neither updated nor
            // added.
            newAufteilungen.Add(mapper.Map<Aufteilung>(newAufteilung));
        }

        return newAufteilungen;
    }
}
