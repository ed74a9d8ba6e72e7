/*
 * Registers the AutoMapper maps that turn distribution keys, their key values and the seven Umlage
 * entity kinds into DTOs and back again. Outgoing maps come in layers: a list or preview map
 * carries the shared members, and the fuller DTO map pulls them in through IncludeBase, so a
 * member set in the base map reaches every derived DTO. Incoming maps from DTO to entity attach
 * related entities through the HasReference, HasMinimalReference and HasManyMinimalReferences
 * helpers instead of mapping nested objects. Umlagen, Targets and Schlüsselwerte are excluded from
 * these maps, so mapping never fills or overwrites them.
 */
namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    using System.Data.Entity;
    using System.Linq;

    using Telrovik.BusinessLogicLayer.Mapper;
    using Telrovik.Repository;
    using Telrovik.BusinessObjects.Business.Kostenart;
    using Telrovik.BusinessObjects.Business.Kostenstelle;
    using Telrovik.BusinessObjects.Business.Kostenträger;
    using Telrovik.BusinessObjects.Business.Projekt;
    using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
    using Telrovik.BusinessObjects.Controlling.Umlagen;
    using Telrovik.DataModels.Business;
    using Telrovik.DataModels.Controlling.Umlage;

    internal class UmlagenProfile : DtoProfile
    {
        protected UmlagenProfile()
        {
            // Asking for a SchlüsselwertDto from a Kostenstelle key value yields a
            // KostenstellenschlüsselwertDto instance; As<> relies on the concrete map declared a
            // few lines below, so that map has to stay registered.
            this.CreateMap<Schlüsselwert<Kostenstelle>, SchlüsselwertDto>().As<KostenstellenschlüsselwertDto>();
            this.CreateMap<Schlüsselwert<Kostenträger>, SchlüsselwertDto>().As<KostenträgerschlüsselwertDto>();

            this.CreateMap<Schlüsselwert<Kostenstelle>, KostenstellenschlüsselwertDto>();
            this.CreateMap<Schlüsselwert<Kostenträger>, KostenträgerschlüsselwertDto>();

            // Preview maps take Type from the list map through IncludeBase; Umlagen is excluded,
            // so a preview leaves the allocations attached to a key unset.
            this.CreateMap<Kostenstellenschlüssel, VerteilungsschlüsselPreviewDto>()
                .IncludeBase<Kostenstellenschlüssel, VerteilungsschlüsselListDto>()
                .Ignore(m => m.Umlagen);
            this.CreateMap<Kostenträgerschlüssel, VerteilungsschlüsselPreviewDto>()
                .IncludeBase<Kostenträgerschlüssel, VerteilungsschlüsselListDto>()
                .Ignore(m => m.Umlagen);

            // Type is a constant chosen by the source class, not read from the entity: mapping any
            // Kostenträgerschlüssel always yields VerteilungsschlüsselType.Kostenträgerschlüssel.
            this.CreateMap<Kostenstellenschlüssel, VerteilungsschlüsselListDto>()
                .ForMember(m => m.Type, o => { o.MapFrom(_ => VerteilungsschlüsselType.Kostenstellenschlüssel); });
            this.CreateMap<Kostenträgerschlüssel, VerteilungsschlüsselListDto>()
                .ForMember(m => m.Type, o => { o.MapFrom(_ => VerteilungsschlüsselType.Kostenträgerschlüssel); });

            // The sum is set by GetNichtUmverteilteKostenstellen after mapping.
            this.CreateMap<Kostenstelle, KostenstellenSummeDto>()
                .IncludeBase<Kostenstelle, KostenstelleListDto>()
                .Ignore(m => m.Summe);

            // Basis is rebuilt from two flat entity members; the cast from BasisType to
            // BasisDto.BasisType goes by underlying value, so a stored number with no matching
            // enum member passes through unchecked. Type has to be set again here because this map
            // does not include the list map.
            this.CreateMap<Kostenstellenschlüssel, VerteilungsschlüsselDto>()
                .ForMember(
                    m => m.Basis,
                    o => o.MapFrom(
                        v => new BasisDto((BasisDto.BasisType)v.BasisType, v.BasisYear)))
                .ForMember(
                    m => m.Type,
                    o => o.MapFrom(_ => VerteilungsschlüsselType.Kostenstellenschlüssel))
                .Ignore(m => m.Umlagen);
            this.CreateMap<Kostenträgerschlüssel, VerteilungsschlüsselDto>()
                .ForMember(
                    m => m.Basis,
                    o => o.MapFrom(
                        v => new BasisDto((BasisDto.BasisType)v.BasisType, v.BasisYear)))
                .ForMember(
                    m => m.Type,
                    o => o.MapFrom(_ => VerteilungsschlüsselType.Kostenträgerschlüssel))
                .Ignore(m => m.Umlagen);
            // Going back to the entity, Schlüsselwerte is ignored, so mapping a DTO onto an
            // existing key never replaces its value collection; key values have their own
            // DTO-to-entity maps below.
            this.CreateMap<VerteilungsschlüsselDto, Kostenstellenschlüssel>().ForMember(m => m.Schlüsselwerte, o => o.Ignore());
            this.CreateMap<VerteilungsschlüsselDto, Kostenträgerschlüssel>().ForMember(m => m.Schlüsselwerte, o => o.Ignore());

            // Each value's Ziel is attached as a reference rather than copied; the false flag and
            // DeletedScope.All are passed only on these two maps, while every Umlage map below
            // uses the two-argument form.
            this.CreateMap<KostenstellenschlüsselwertDto, Kostenstellenwert>()
                .HasMinimalReference(m => m.Ziel, v => v.Ziel, false, DeletedScope.All);
            this.CreateMap<KostenträgerschlüsselwertDto, Kostenträgerwert>()
                .HasMinimalReference(m => m.Ziel, v => v.Ziel, false, DeletedScope.All);

            // Every Umlage kind follows the same three-map pattern as this one: a preview map with
            // WithDefaultArt and WithBasis, a full DTO map that includes the preview and ignores
            // Targets, and a reverse map listing that kind's references.
            this.CreateMap<KStKStUmlage, UmlagePreviewDto>()
                .WithDefaultArt()
                .WithBasis();
            this.CreateMap<KStKStUmlage, KStKStUmlageDto>()
                .IncludeBase<KStKStUmlage, UmlagePreviewDto>()
                .ForMember(m => m.Targets, o => o.Ignore());
            // Only this reverse map passes true to HasReference for Verteilungsschlüssel; the
            // KStKTr and KTrKTr maps call it without that argument.
            this.CreateMap<KStKStUmlageDto, KStKStUmlage>()
                .HasMinimalReference(m => m.Quelle, v => v.Quelle)
                .HasMinimalReference(m => m.Umlagenkostenart, v => v.Umlagenkostenart)
                .HasReference(m => m.Verteilungsschlüssel, v => v.Verteilungsschlüssel, true);

            this.CreateMap<KStKTrUmlage, UmlagePreviewDto>()
                .WithDefaultArt()
                .WithBasis();
            this.CreateMap<KStKTrUmlage, KStKTrUmlageDto>()
                .IncludeBase<KStKTrUmlage, UmlagePreviewDto>()
                .ForMember(m => m.Targets, o => o.Ignore());
            // Besides the source and Umlagenkostenart, this kind references a collection of
            // Kostenarten, resolved through HasManyMinimalReferences.
            this.CreateMap<KStKTrUmlageDto, KStKTrUmlage>()
                .HasMinimalReference(m => m.Quelle, v => v.Quelle)
                .HasManyMinimalReferences(m => m.Kostenarten, v => v.Kostenarten)
                .HasMinimalReference(m => m.Umlagenkostenart, v => v.Umlagenkostenart)
                .HasReference(m => m.Verteilungsschlüssel, v => v.Verteilungsschlüssel);

            this.CreateMap<KTrKTrUmlage, UmlagePreviewDto>()
                .WithDefaultArt()
                .WithBasis();
            this.CreateMap<KTrKTrUmlage, KTrKTrUmlageDto>()
                .IncludeBase<KTrKTrUmlage, UmlagePreviewDto>()
                .ForMember(m => m.Targets, o => o.Ignore());
            // This kind has no Umlagenkostenart; its targets are a Kostenträger collection
            // together with the distribution key.
            this.CreateMap<KTrKTrUmlageDto, KTrKTrUmlage>()
                .HasMinimalReference(m => m.Quelle, v => v.Quelle)
                .HasManyMinimalReferences(m => m.Kostenträger, v => v.Kostenträger)
                .HasReference(m => m.Verteilungsschlüssel, v => v.Verteilungsschlüssel);

            this.CreateMap<VariableKStKStUmlage, UmlagePreviewDto>()
                .WithDefaultArt()
                .WithBasis();
            this.CreateMap<VariableKStKStUmlage, VariableKStKStUmlageDto>()
                .IncludeBase<VariableKStKStUmlage, UmlagePreviewDto>()
                .ForMember(m => m.Targets, o => o.Ignore());
            // This variable kind references no Verteilungsschlüssel at all, only the source, its
            // Kostenarten and the Umlagenkostenart.
            this.CreateMap<VariableKStKStUmlageDto, VariableKStKStUmlage>()
                .HasMinimalReference(m => m.Quelle, v => v.Quelle)
                .HasManyMinimalReferences(m => m.Kostenarten, v => v.Kostenarten)
                .HasMinimalReference(m => m.Umlagenkostenart, v => v.Umlagenkostenart);

            this.CreateMap<ProjektKStUmlage, UmlagePreviewDto>()
                .WithDefaultArt()
                .WithBasis();
            this.CreateMap<ProjektKStUmlage, ProjektKStUmlageDto>()
                .IncludeBase<ProjektKStUmlage, UmlagePreviewDto>()
                .ForMember(m => m.Targets, o => o.Ignore());
            // Here the target is a single Ziel reference rather than a key or a collection, next
            // to source and Umlagenkostenart.
            this.CreateMap<ProjektKStUmlageDto, ProjektKStUmlage>()
                .HasMinimalReference(m => m.Quelle, v => v.Quelle)
                .HasMinimalReference(m => m.Umlagenkostenart, v => v.Umlagenkostenart)
                .HasMinimalReference(m => m.Ziel, v => v.Ziel);

            this.CreateMap<ProjektProjektUmlage, UmlagePreviewDto>()
                .WithDefaultArt()
                .WithBasis();
            this.CreateMap<ProjektProjektUmlage, ProjektProjektUmlageDto>()
                .IncludeBase<ProjektProjektUmlage, UmlagePreviewDto>()
                .ForMember(m => m.Targets, o => o.Ignore());
            // Only the source and the Projekte collection are attached; this kind has neither an
            // Umlagenkostenart nor a distribution key.
            this.CreateMap<ProjektProjektUmlageDto, ProjektProjektUmlage>()
                .HasMinimalReference(m => m.Quelle, v => v.Quelle)
                .HasManyMinimalReferences(m => m.Projekte, v => v.Projekte);

            this.CreateMap<Gehaltsumlage, UmlagePreviewDto>()
                .WithDefaultArt()
                .WithBasis();
            this.CreateMap<Gehaltsumlage, GehaltsumlageDto>()
                .IncludeBase<Gehaltsumlage, UmlagePreviewDto>()
                .ForMember(m => m.Targets, o => o.Ignore());
            // Gehaltsumlage carries two separate Kostenarten, administrative and productive, plus
            // three exclusion collections for Kostenstellen, Kostenträger and Projekte, each
            // attached through HasManyMinimalReferences.
            this.CreateMap<GehaltsumlageDto, Gehaltsumlage>()
                .HasMinimalReference(m => m.Quelle, v => v.Quelle)
                .HasMinimalReference(m => m.AdministrativeKostenart, v => v.AdministrativeKostenart)
                .HasMinimalReference(m => m.ProduktiveKostenart, v => v.ProduktiveKostenart)
                .HasManyMinimalReferences(m => m.AusgeschlosseneKostenstellen, v => v.AusgeschlosseneKostenstellen)
                .HasManyMinimalReferences(m => m.AusgeschlosseneKostenträger, v => v.AusgeschlosseneKostenträger)
                .HasManyMinimalReferences(m => m.AusgeschlosseneProjekte, v => v.AusgeschlosseneProjekte);
        }
    }
}
