/*
 * Configures AutoMapper mappings between the Auftragswesen data models and their DTOs, all
 * registered in the constructor. Full DTOs map both ways, while preview and list DTOs map only
 * from model to DTO. The reference and ignore options are chained after ReverseMap, so they govern
 * mapping a DTO back onto a model.
 */
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Controlling.IBL {
    internal class AuftragswesenProfile : DtoProfile {
        public AuftragswesenProfile() {
            // ReverseMap returns the DTO-to-model map, so both HasReference calls configure how
            // the DTO's Kostenart and Kostenstelle are carried back onto Auftragsart, not the
            // forward direction.
            CreateMap<Auftragsart, AuftragsartDto>().ReverseMap()
                .HasReference<AuftragsartDto, Auftragsart, KostenartListDto, Kostenart>(src => src.Kostenart, src => src.Kostenart, true)
                .HasReference<AuftragsartDto, Auftragsart, KostenstelleListDto, Kostenstelle>(src => src.Kostenstelle, src => src.Kostenstelle, true);
            // These maps are one-way, so preview and list DTOs cannot be mapped back to
            // Auftragsart.
            CreateMap<Auftragsart, AuftragsartPreviewDto>();
            CreateMap<Auftragsart, AuftragsartListDto>();

            CreateMap<Leistungsart, LeistungsartDto>().ReverseMap().DefaultEqualityComparison();

            CreateMap<Anweisungsart, AnweisungsartDto>().ReverseMap().DefaultEqualityComparison();

            // Only the Auftragsart reference passes DeletedScope.All. The two Ignore calls stop
            // Abschlussdatum and Arbeitszeit on Auftrag from being set from DTO values.
            CreateMap<Auftrag, AuftragDto>().ReverseMap()
                .HasReference<AuftragDto, Auftrag, AuftragsartListDto, Auftragsart>(src => src.Auftragsart, src => src.Auftragsart, true, DeletedScope.All)
                .HasReference<AuftragDto, Auftrag, PersonListDto, Person>(src => src.Auftraggeber, src => src.Auftraggeber, true)
                .HasMinimalReference<AuftragDto, Auftrag, KostenstelleListDto, Kostenstelle>(src => src.Kostenstelle, src => src.Kostenstelle, false)
                .HasMinimalReference<AuftragDto, Auftrag, KostenträgerListDto, Kostenträger>(src => src.Kostenträger, src => src.Kostenträger, false)
                .HasMinimalReference<AuftragDto, Auftrag, ProjektListDto, Projekt>(src => src.Projekt, src => src.Projekt, false)
                .ForMember(t => t.Abschlussdatum, s => s.Ignore()).ForMember(t => t.Arbeitszeit, s => s.Ignore());
            CreateMap<Auftrag, AuftragPreviewDto>();

            // Preis is ignored only in the DTO-to-model direction, so Auftragsleistung's Preis is
            // never taken from the DTO.
            CreateMap<Auftragsleistung, AuftragsleistungDto>().ReverseMap().DefaultEqualityComparison()
                .HasMinimalReference<AuftragsleistungDto, Auftragsleistung, LeistungsartDto, Leistungsart>(src => src.Leistungsart, src => src.Leistungsart, true)
                .ForMember(m => m.Preis, o => o.Ignore());

            // The Ausführungsart reference option likewise applies only when mapping the DTO back
            // to Auftragsausführung.
            CreateMap<Auftragsausführung, AuftragsausführungDto>().ReverseMap().DefaultEqualityComparison()
                .HasMinimalReference<AuftragsausführungDto, Auftragsausführung, AnweisungsartDto, Anweisungsart>(src => src.Ausführungsart, src => src.Ausführungsart, true);
        }
    }
}
