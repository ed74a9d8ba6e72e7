/*
 * AutoMapper profile that turns imported booking DTOs into booking entities. The base map from
 * ImportbuchungDto to Buchung copies only the ids of the nested cost type, cost centre, cost unit
 * and project, and leaves the entity's Id and audit fields unset. It also turns tag names into Tag
 * entities, using a dictionary the caller must pass in the mapping options' Items under "allTags".
 * The three subtype maps reuse all of this through IncludeBase and ignore their own extra fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Staff;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    public class ImportbuchungProfile : DtoProfile
    {
        public ImportbuchungProfile()
        {
            // Navigation properties are ignored and only their foreign-key ids are set, taken from
            // the nested DTO objects.
            CreateMap<ImportbuchungDto, Buchung>()
                .ForMember(m => m.Kostenart, o => o.Ignore())
                .ForMember(m => m.KostenartId, o => o.MapFrom(v => v.Kostenart.Id))
                .ForMember(m => m.Kostenstelle, o => o.Ignore())
                .ForMember(m => m.KostenstelleId, o => o.MapFrom(v => v.Kostenstelle.Id))
                .ForMember(m => m.Kostenträger, o => o.Ignore())
                .ForMember(m => m.KostenträgerId, o => o.MapFrom(v => v.Kostenträger.Id))
                .ForMember(m => m.Projekt, o => o.Ignore())
                .ForMember(m => m.ProjektId, o => o.MapFrom(v => v.Projekt.Id))
                .ForMember(m => m.Id, o => o.Ignore())
                .ForMember(m => m.NBFinanz, o => o.Ignore())
                .ForMember(m => m.ModifiedAt, o => o.Ignore())
                .ForMember(m => m.ModifiedBy, o => o.Ignore())
                .ForMember(m => m.StorniertId, o => o.Ignore())

                .ForMember(m => m.CreatedAt, o => o.Ignore())
                .ForMember(m => m.CreatedBy, o => o.Ignore())
                .ForMember(m => m.Periode, o => o.MapFrom(v => v.Periode))
                .ForMember(m => m.Tags, o => o.MapFrom((src, _, _, context) =>
                {
                    // The caller must store an IDictionary<string, Tag> under "allTags". If the
                    // key is missing, the indexer throws. If the value has another type, the cast
                    // throws.
                    IDictionary<string, Tag> tags = (IDictionary<string, Tag>)((IDictionary<string, object?>)context.Options.Items)["allTags"];
                    // Duplicate names in src.Tags give a single entry, because they look up the
                    // same Tag object.
                    return new HashSet<Tag>(src.Tags.Select(tagName =>
                    {
                        // One unknown name stops the whole mapping. For example, the source tags
                        // ["A", "X"] with no "X" in the dictionary throw an exception that names
                        // "X".
                        if (!tags.TryGetValue(tagName, out var tag))
                            throw new Exception($"Ein Tag mit dem Namen \"{tagName}\" konnte nicht gefunden werden.");
                        return tag;
                    }));
                }));


            // IncludeBase brings in the base id, period and tag rules.
            CreateMap<IstImportbuchungDto, Istbuchung>()
                .IncludeBase<ImportbuchungDto, Buchung>()
                .ForMember(m => m.InvoiceDate, o => o.Ignore())
                .ForMember(m => m.Storniert, o => o.Ignore())
                .ForMember(m => m.Verteilungsart, o => o.Ignore())
                .ForMember(m => m.Rechnung, o => o.Ignore())
                .ForMember(m => m.RechnungId, o => o.Ignore())
                .ForMember(m => m.VerteilungsartId, o => o.Ignore());
            CreateMap<PlanungImportbuchungDto, Planbuchung>()
                .IncludeBase<ImportbuchungDto, Buchung>()
                .ForMember(m => m.Storniert, o => o.Ignore())
                .ForMember(m => m.Planstand, o => o.Ignore())
                .ForMember(m => m.PlanstandId, o => o.Ignore())
                .ForMember(m => m.OriginalBuchungId, o => o.Ignore());
            // The same DTO type also maps to Planbuchung, so the caller picks the entity by its
            // destination type.
            CreateMap<PlanungImportbuchungDto, Forecastbuchung>()
                .IncludeBase<ImportbuchungDto, Buchung>()
                .ForMember(m => m.Storniert, o => o.Ignore())
                .ForMember(m => m.Planstand, o => o.Ignore())
                .ForMember(m => m.PlanstandId, o => o.Ignore())
                .ForMember(m => m.OriginalBuchungId, o => o.Ignore());

        }


    }    
}
