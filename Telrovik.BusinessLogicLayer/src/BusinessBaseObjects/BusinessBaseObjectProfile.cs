/*
 * Registers object-mapping rules between the business entities and their DTOs, and between tag
 * entities and strings. These are the cost types and account groups, cost centres and business
 * areas, cost objects and business fields, projects and clusters, service types and groups, and
 * tags. The constructor runs the per-area helpers first and then adds the tag maps. Many maps use
 * Include or IncludeBase to share member configuration along type hierarchies, As to redirect a
 * request for an abstract or base destination to a concrete map, and ReverseMap so DTOs can be
 * mapped back onto entities. IsDeleted is derived from DeletedAt throughout, and the reverse tag
 * mapping checks the licence each time it runs.
 */
namespace Telrovik.BusinessLogicLayer.BusinessBaseObjects
{
    using Telrovik.BusinessLogicLayer.License;
    using Telrovik.BusinessLogicLayer.Mapper;
    using Telrovik.BusinessObjects.Business;
    using Telrovik.BusinessObjects.Business.Kostenart;
    using Telrovik.BusinessObjects.Business.Kostenstelle;
    using Telrovik.BusinessObjects.Business.Kostenträger;
    using Telrovik.BusinessObjects.Business.Projekt;
    using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
    using Telrovik.DataModels.Business;
    using Telrovik.Shared;
    using System;

    public class BusinessBaseObjectProfile : DtoProfile
    {
        public BusinessBaseObjectProfile()
        {
            CreateBaseDirections();
            CreateKostenartMaps();
            CreateKostenstelleMaps();
            CreateKostenträgerMaps();
            CreateProjektMaps();

            // Each flag of Scope becomes its own bool on the DTO. ForMember calls before
            // ReverseMap configure the entity-to-DTO direction, and the one after it configures
            // DTO-to-entity, where Scope is rebuilt from both bools through GetTagScopeFromTagDto.
            CreateMap<Tag, TagDto>()
                .ForMember(m => m.InRechnung, o => o.MapFrom(v => v.Scope.HasFlag(TagScope.Rechnung)))
                .ForMember(m => m.InAufteilung, o => o.MapFrom(v => v.Scope.HasFlag(TagScope.Aufteilung)))
                .ReverseMap()
                .ForMember(m => m.Scope, o => o.MapFrom(v => GetTagScopeFromTagDto(v)));

            // A tag mapped to a string becomes just its Name, so tag members can map onto string
            // members or string collections.
            CreateMap<Tag, string>().ConvertUsing(t => t.Name);
        }

        private void CreateBaseDirections()
        {
            // A source whose runtime type is one of the eight included entity types is dispatched
            // to that type's list map, which also inherits the IsDeleted rule set here. That is
            // why maps such as Kostenstelle to KostenstelleListDto declare no IsDeleted of their
            // own.
            CreateMap<BusinessBaseObject, BusinessBaseObjectListDto>()
                .Include<Kostenart, KostenartListDto>()
                .Include<Kontengruppe, KontengruppeListDto>()
                .Include<Kostenstelle, KostenstelleListDto>()
                .Include<Geschäftsbereich, GeschäftsbereichListDto>()
                .Include<Kostenträger, KostenträgerListDto>()
                .Include<Geschäftsfeld, GeschäftsfeldListDto>()
                .Include<Projekt, ProjektListDto>()
                .Include<Cluster, ClusterListDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            // When a Kostenart is requested as the base list DTO, a KostenartListDto is created
            // through its own map; the next three maps do the same for their types.
            CreateMap<Kostenart, BusinessBaseObjectListDto>()
                .As<KostenartListDto>();

            CreateMap<Kostenstelle, BusinessBaseObjectListDto>()
                .As<KostenstelleListDto>();

            CreateMap<Kostenträger, BusinessBaseObjectListDto>()
                .As<KostenträgerListDto>();

            CreateMap<Projekt, BusinessBaseObjectListDto>()
                .As<ProjektListDto>();
        }

        private void CreateKostenartMaps()
        {
            // Listing Dto
            CreateMap<Kostenart, KostenartListDto>()
                .Include<Kostenart, ControllingKostenartListDto>()
                .Include<Kostenart, RechnungKostenartListDto>();

            // Flattens the related Bilanzposition into Bilanzgruppe and Soll.
            CreateMap<Kostenart, ControllingKostenartListDto>()
                .ForMember(m => m.Bilanzgruppe, o => o.MapFrom(v => v.Bilanzposition.Gruppe))
                .ForMember(m => m.Soll, o => o.MapFrom(k => k.Bilanzposition.Soll));


            // Besides the IsDeleted and Soll rules, this map passes its configuration on to the
            // RechnungKostenartListDto map, which is also included by the KostenartListDto map.
            CreateMap<Kostenart, KostenartWithInfoDto>()
                .Include<Kostenart, RechnungKostenartListDto>()
                .ForMember(m => m.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ForMember(m => m.Soll, o => o.MapFrom(k => k.Bilanzposition.Soll));

            // Has no rules of its own; it receives members through the two maps that include it.
            CreateMap<Kostenart, RechnungKostenartListDto>();

            CreateMap<Kostenart, KostenartPreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ForMember(m => m.Soll, o => o.MapFrom(k => k.Bilanzposition.Soll));

            // In the DTO-to-entity direction, Parent, Finanzpositionszuordnungen, AllChildren and
            // AllParents are ignored, so incoming DTOs do not write hierarchy or assignment
            // navigation members. The three related references go through HasMinimalReference
            // instead of ordinary member mapping.
            CreateMap<Kostenart, KostenartDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .ForMember(m => m.Parent, o => o.Ignore())
                .HasMinimalReference(m => m.Bilanzposition, v => v.Bilanzposition)
                .HasMinimalReference(m => m.AlternativeBilanzposition, v => v.AlternativeBilanzposition)
                .HasMinimalReference(m => m.Steuerschlüssel, v => v.Steuerschlüssel)
                .ForMember(m => m.Finanzpositionszuordnungen, o => o.Ignore())
                .ForMember(m => m.AllChildren, o => o.Ignore())
                .ForMember(m => m.AllParents, o => o.Ignore());

            // Converts between two same-named enums in different namespaces by numeric cast, so
            // values correspond by underlying number, not by name. A number with no named
            // counterpart passes through unchanged, because C# enum casts do not validate.
            CreateMap<Telrovik.DataModels.Business.Kostenträgerrelevanz, Telrovik.BusinessObjects.Business.Kostenart.Kostenträgerrelevanz>()
                .ConvertUsing(s => (Telrovik.BusinessObjects.Business.Kostenart.Kostenträgerrelevanz)s);

            CreateMap<Kontengruppe, KontengruppeListDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            CreateMap<Kontengruppe, KontengruppePreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            // As with Kostenart, Parent is left untouched when mapping back to the entity.
            CreateMap<Kontengruppe, KontengruppeDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .ForMember(m => m.Parent, o => o.Ignore());

            // Mapping a DTO onto the abstract KostenartBase creates the concrete entity: a
            // Kostenart here and a Kontengruppe on the next line, each through its reverse map
            // above.
            CreateMap<KostenartDto, KostenartBase>().As<Kostenart>();
            CreateMap<KontengruppeDto, KostenartBase>().As<Kontengruppe>();

            // ListBaseDto
            CreateMap<Kostenart, KostenartListBaseDto>().As<KostenartListDto>();
            // Entity-to-base-DTO requests are redirected so the result is always the concrete DTO
            // of the source's map, for example a Kontengruppe asked for as KostenartBaseDto yields
            // a KontengruppeDto.
            CreateMap<Kostenart, KostenartPreviewBaseDto>().As<KostenartPreviewDto>();
            CreateMap<Kostenart, KostenartBaseDto>().As<KostenartDto>();
            CreateMap<Kontengruppe, KostenartListBaseDto>().As<KontengruppeListDto>();
            CreateMap<Kontengruppe, KostenartPreviewBaseDto>().As<KontengruppePreviewDto>();
            CreateMap<Kontengruppe, KostenartBaseDto>().As<KontengruppeDto>();
        }

        /// <summary>
        /// Builds the cost-centre maps, with the shared base reverse map first so the DTO maps
        /// further down can include it.
        /// </summary>
        private void CreateKostenstelleMaps()
        {
            // Listing Dto
            CreateMap<KostenstelleBaseDto, KostenstelleBase>()
                .ForMember(m => m.Parent, o => o.Ignore())
                .ForMember(m => m.AllChildren, o => o.Ignore())
                .ForMember(m => m.AllParents, o => o.Ignore())
                .ForMember(m => m.Ebene, o => o.Ignore())
                .ForMember(m => m.Projekte, o => o.Ignore());

            CreateMap<Kostenstelle, KostenstelleListDto>();

            CreateMap<Kostenstelle, KostenstellePreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            // Mitarbeiter sits before ReverseMap, so it is skipped only when reading from the
            // entity. Kostenträger sits after it, so it is skipped only when writing back to the
            // entity.
            CreateMap<Kostenstelle, KostenstelleDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ForMember(m => m.Mitarbeiter, o => o.Ignore())
                .ReverseMap()
                .HasMinimalReference(m => m.Verantwortlicher, v => v.Verantwortlicher)
                .HasMinimalReference(m => m.Stellvertreter, v => v.Stellvertreter)
                .IncludeBase<KostenstelleBaseDto, KostenstelleBase>()
                .ForMember(m => m.Kostenträger, o => o.Ignore());

            CreateMap<Geschäftsbereich, GeschäftsbereichListDto>();

            CreateMap<Geschäftsbereich, GeschäftsbereichPreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            CreateMap<Geschäftsbereich, GeschäftsbereichDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .IncludeBase<KostenstelleBaseDto, KostenstelleBase>();

            // A cost-centre DTO mapped onto the abstract base produces the concrete Kostenstelle
            // or Geschäftsbereich.
            CreateMap<KostenstelleDto, KostenstelleBase>().As<Kostenstelle>();
            CreateMap<GeschäftsbereichDto, KostenstelleBase>().As<Geschäftsbereich>();

            CreateMap<Kostenstelle, KostenstelleListBaseDto>().As<KostenstelleListDto>();
            CreateMap<Kostenstelle, KostenstellePreviewBaseDto>().As<KostenstellePreviewDto>();
            CreateMap<Kostenstelle, KostenstelleBaseDto>().As<KostenstelleDto>();
            CreateMap<Geschäftsbereich, KostenstelleListBaseDto>().As<GeschäftsbereichListDto>();
            CreateMap<Geschäftsbereich, KostenstellePreviewBaseDto>().As<GeschäftsbereichPreviewDto>();
            CreateMap<Geschäftsbereich, KostenstelleBaseDto>().As<GeschäftsbereichDto>();
        }

        private void CreateKostenträgerMaps()
        {
            // Listing Dto
            CreateMap<KostenträgerBaseDto, KostenträgerBase>()
                .ForMember(m => m.Parent, o => o.Ignore())
                .ForMember(m => m.AllChildren, o => o.Ignore())
                .ForMember(m => m.AllParents, o => o.Ignore())
                .ForMember(m => m.Ebene, o => o.Ignore());

            CreateMap<Kostenträger, KostenträgerListDto>();

            // These list maps form an IncludeBase chain. KostenträgerWithAbteilungListDto inherits
            // from LeistungKostenträgerListDto, which inherits from KostenträgerListDto, so a rule
            // added to the base list map applies to all of them.
            CreateMap<Kostenträger, LeistungKostenträgerListDto>()
                .IncludeBase<Kostenträger, KostenträgerListDto>();

            CreateMap<Kostenträger, ControllingKostenträgerListDto>()
                .IncludeBase<Kostenträger, KostenträgerListDto>();

            CreateMap<Kostenträger, KostenträgerWithAbteilungListDto>()
                .IncludeBase<Kostenträger, LeistungKostenträgerListDto>();

            // Unlike the other preview maps, this one also has a reverse direction, with the three
            // references going through HasMinimalReference.
            CreateMap<Kostenträger, KostenträgerPreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .HasMinimalReference(m => m.Kostenstelle, v => v.Kostenstelle)
                .HasMinimalReference(m => m.Verantwortlicher, v => v.Verantwortlicher)
                .HasMinimalReference(m => m.Stellvertreter, v => v.Stellvertreter);

            // Besides the inherited base rules, the reverse direction routes the Kostenstelle and
            // Leistungstyp references through HasMinimalReference and the Leistungsgruppen
            // collection through HasManyReferences.
            CreateMap<Kostenträger, KostenträgerDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .HasMinimalReference(m => m.Verantwortlicher, v => v.Verantwortlicher)
                .HasMinimalReference(m => m.Stellvertreter, v => v.Stellvertreter)
                .IncludeBase<KostenträgerBaseDto, KostenträgerBase>()
                .HasMinimalReference(m => m.Kostenstelle, v => v.Kostenstelle)
                .HasMinimalReference(m => m.Leistungstyp, v => v.Leistungstyp)
                .HasManyReferences(m => m.Leistungsgruppen, v => v.Leistungsgruppen);

            CreateMap<Geschäftsfeld, GeschäftsfeldListDto>();

            CreateMap<Geschäftsfeld, GeschäftsfeldPreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            CreateMap<Geschäftsfeld, GeschäftsfeldDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .IncludeBase<KostenträgerBaseDto, KostenträgerBase>();

            // A cost-object DTO mapped onto the abstract base produces the concrete Kostenträger
            // or Geschäftsfeld.
            CreateMap<KostenträgerDto, KostenträgerBase>().As<Kostenträger>();
            CreateMap<GeschäftsfeldDto, KostenträgerBase>().As<Geschäftsfeld>();

            CreateMap<Kostenträger, KostenträgerListBaseDto>().As<KostenträgerListDto>();
            CreateMap<Kostenträger, KostenträgerPreviewBaseDto>().As<KostenträgerPreviewDto>();
            CreateMap<Kostenträger, KostenträgerBaseDto>().As<KostenträgerDto>();
            CreateMap<Geschäftsfeld, KostenträgerListBaseDto>().As<GeschäftsfeldListDto>();
            CreateMap<Geschäftsfeld, KostenträgerPreviewBaseDto>().As<GeschäftsfeldPreviewDto>();
            CreateMap<Geschäftsfeld, KostenträgerBaseDto>().As<GeschäftsfeldDto>();

            // IsSteuerbar is flattened from the related Leistungstyp, and all other members come
            // from the included base list map.
            CreateMap<Kostenträger, KostenträgerWithSteuerbarkeitListDto>()
                .IncludeBase<Kostenträger, KostenträgerListDto>()
                .ForMember(m => m.IsSteuerbar, o => o.MapFrom(k => k.Leistungstyp.IsSteuerbar));
        }

        private void CreateProjektMaps()
        {
            // Shared reverse base for ProjektDto and ClusterDto. Kostenstelle and Geschäftsfeld go
            // through HasMinimalReference, while hierarchy members and Ebene are ignored.
            CreateMap<ProjektBaseDto, ProjektBase>()
                .ForMember(m => m.Parent, o => o.Ignore())
                .HasMinimalReference(m => m.Kostenstelle, v => v.Kostenstelle)
                .HasMinimalReference(m => m.Geschäftsfeld, v => v.Geschäftsfeld)
                .ForMember(m => m.AllChildren, o => o.Ignore())
                .ForMember(m => m.AllParents, o => o.Ignore())
                .ForMember(m => m.Ebene, o => o.Ignore());

            // Listing Dto
            CreateMap<Projekt, ProjektListDto>();

            CreateMap<Projekt, ControllingProjektListDto>()
                .IncludeBase<Projekt, ProjektListDto>();

            CreateMap<Projekt, ProjektWithAbteilungListDto>()
                .IncludeBase<Projekt, ProjektListDto>();

            CreateMap<Projekt, ProjektPreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            // Adds the responsible and deputy references on top of the included ProjektBaseDto
            // rules.
            CreateMap<Projekt, ProjektDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .HasMinimalReference(m => m.Verantwortlicher, v => v.Verantwortlicher)
                .HasMinimalReference(m => m.Stellvertreter, v => v.Stellvertreter)
                .IncludeBase<ProjektBaseDto, ProjektBase>();

            CreateMap<Cluster, ClusterListDto>();

            CreateMap<Cluster, ClusterPreviewDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            CreateMap<Cluster, ClusterDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue))
                .ReverseMap()
                .IncludeBase<ProjektBaseDto, ProjektBase>();

            // Mapping a ProjektDto onto the abstract ProjektBase creates a Projekt. Kostenstelle
            // and Geschäftsfeld are ignored on this map itself; the same pattern follows for
            // ClusterDto and Cluster.
            CreateMap<ProjektDto, ProjektBase>()
                .ForMember(m => m.Kostenstelle, o => o.Ignore())
                .ForMember(m => m.Geschäftsfeld, o => o.Ignore())
                .As<Projekt>();

            CreateMap<ClusterDto, ProjektBase>()
                .ForMember(m => m.Kostenstelle, o => o.Ignore())
                .ForMember(m => m.Geschäftsfeld, o => o.Ignore())
                .As<Cluster>();

            // IsDeleted here uses DeletedAt != null, the same meaning as HasValue elsewhere.
            // IsInCurrentPeriod is true for any Langzeitprojekt, and otherwise only if the current
            // local time lies between Projektbeginn and Projektende, both bounds inclusive,
            // because && binds tighter than ||. A non-long-term project whose end passed yesterday
            // yields false. The clock is read at each mapping, so the value can differ between two
            // mappings of the same project.
            CreateMap<Projekt, ProjektWithPeriodListDto>()
                .ForMember(m => m.IsDeleted, o => o.MapFrom(p => p.DeletedAt != null))
                .ForMember(m => m.IsInCurrentPeriod, o => o.MapFrom(v => v.Langzeitprojekt || DateTime.Now >= v.Projektbeginn && DateTime.Now <= v.Projektende));

            // Entity-to-base-DTO requests for projects and clusters are redirected to their
            // concrete DTO maps.
            CreateMap<Projekt, ProjektListBaseDto>().As<ProjektListDto>();
            CreateMap<Projekt, ProjektPreviewBaseDto>().As<ProjektPreviewDto>();
            CreateMap<Projekt, ProjektBaseDto>().As<ProjektDto>();
            CreateMap<Cluster, ProjektBaseDto>().As<ClusterDto>();
            CreateMap<Cluster, ProjektPreviewBaseDto>().As<ClusterPreviewDto>();
            CreateMap<Cluster, ProjektListBaseDto>().As<ClusterListDto>();

            // Both directions map by matching member names only.
            CreateMap<Leistungstyp, LeistungstypDto>().ReverseMap();

            CreateMap<Leistungsgruppe, LeistungsgruppeListDto>();
            // Writing back to the entity routes the Kostenträger collection through
            // HasManyReferences.
            CreateMap<Leistungsgruppe, LeistungsgruppeDto>()
                .ReverseMap()
                .HasManyReferences(m => m.Kostenträger, v => v.Kostenträger);
        }

        /// <summary>
        /// Rebuilds the flag set from the DTO's two bools, and is called on every DTO-to-tag
        /// mapping.
        /// </summary>
        private static TagScope GetTagScopeFromTagDto(TagDto tagDto)
        {
            var result = TagScope.None;
            // Without a licence for the Rechnung module, the result is None even when InAufteilung
            // is set, so no scope is stored at all.
            if (!LicenseManager.IsLicensed(LicenseModule.Rechnung))
            {
                return result;
            }

            // With the licence, each set bool ORs in its flag, so both set gives Rechnung |
            // Aufteilung and neither set stays None.
            if (tagDto.InRechnung)
            {
                result |= TagScope.Rechnung;
            }

            if (tagDto.InAufteilung)
            {
                result |= TagScope.Aufteilung;
            }

            return result;
        }
    }
}
