/*
 * Configures the AutoMapper maps for balance-sheet positions, financial positions, their levels,
 * plan comments and cost-type assignments. Each entity family has a shared base map that its list,
 * preview and detail maps include. The reverse DTO-to-entity maps pull in a base map that ignores
 * tree links and computed members. Maps registered against a base DTO type use As, so the concrete
 * subtype for the entity kind is the one built. Enum pairs are converted by numeric casts.
 */
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Controlling;
using Telrovik.BusinessLogicLayer.Mapper;
using System;
using AutoMapper.EquivalencyExpression;
using DelegateDecompiler;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.DataModels.Business;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Controlling.Bilanz
{
    public class BilanzProfile : DtoProfile
    {
        public BilanzProfile()
        {
            CreateBilanzpositionMaps();
            CreateFinanzpositionMaps();
        }

        private void CreateBilanzpositionMaps()
        {
            // The tree links Parent, AllParents and AllChildren and the comment list are never set
            // from a DTO. Gruppe is not copied either: it is derived from Nummer by
            // BilanzManager.GetGruppeByNumber, so a changed Nummer can change the group.
            this.CreateMap<BilanzpositionBaseDto, BilanzpositionBase>()
                .ForMember(m => m.Parent, o => o.Ignore())
                .ForMember(m => m.AllParents, o => o.Ignore())
                .ForMember(m => m.AllChildren, o => o.Ignore())
                .ForMember(m => m.Kommentare, o => o.Ignore())
                .ForMember(m => m.Gruppe, o => o.MapFrom((s, _) => BilanzManager.GetGruppeByNumber(s.Nummer)));

            // Include makes these six derived maps inherit this configuration, so IsDeleted is
            // declared only here; it is true whenever DeletedAt has a value.
            this.CreateMap<BilanzpositionBase, BilanzpositionListBaseDto>()
                .Include<Bilanzposition, BilanzpositionListDto>()
                .Include<Bilanzposition, BilanzpositionPreviewDto>()
                .Include<Bilanzposition, BilanzpositionDto>()
                .Include<Bilanzpositionsebene, BilanzpositionsebeneListDto>()
                .Include<Bilanzpositionsebene, BilanzpositionsebenePreviewDto>()
                .Include<Bilanzpositionsebene, BilanzpositionsebeneDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            // The entity stores the side as a bool: Soll true gives Kontenseite.Soll, false gives
            // Kontenseite.Haben.
            this.CreateMap<Bilanzposition, BilanzpositionListDto>()
                .ForMember(m => m.Seite, o => o.MapFrom(e => e.Soll ? Kontenseite.Soll : Kontenseite.Haben));

            this.CreateMap<Bilanzposition, BilanzpositionPreviewDto>()
                .ForMember(m => m.Seite, o => o.MapFrom(e => e.Soll ? Kontenseite.Soll : Kontenseite.Haben));

            // The reverse map inherits the base DTO-to-entity rules through IncludeBase. Soll
            // becomes true only for Kontenseite.Soll, so Haben maps to false, as does any other
            // enum value. AktiveKostenartzuordnungen is never written from the DTO.
            this.CreateMap<Bilanzposition, BilanzpositionDto>()
                .ForMember(m => m.Seite, o => o.MapFrom(e => e.Soll ? Kontenseite.Soll : Kontenseite.Haben))
                .ReverseMap()
                .IncludeBase<BilanzpositionBaseDto, BilanzpositionBase>()
                .ForMember(m => m.AktiveKostenartzuordnungen, o => o.Ignore())
                .ForMember(m => m.Soll, o => o.MapFrom(dto => dto.Seite == Kontenseite.Soll));

            // Levels need no member rules of their own; members whose names match are copied as
            // they are.
            this.CreateMap<Bilanzpositionsebene, BilanzpositionsebeneListDto>();
            this.CreateMap<Bilanzpositionsebene, BilanzpositionsebenePreviewDto>();
            // Levels reverse-map with the same base rules as positions, but they have no Seite or
            // Soll conversion.
            this.CreateMap<Bilanzpositionsebene, BilanzpositionsebeneDto>()
                .ReverseMap()
                .IncludeBase<BilanzpositionBaseDto, BilanzpositionBase>();

            // Maps to a base DTO type but builds the concrete DTO for the entity kind, so callers
            // that ask for the base type still receive the list, preview or detail subtype.
            this.CreateMap<Bilanzposition, BilanzpositionListBaseDto>().As<BilanzpositionListDto>();
            this.CreateMap<Bilanzposition, BilanzpositionPreviewBaseDto>().As<BilanzpositionPreviewDto>();
            this.CreateMap<Bilanzposition, BilanzpositionBaseDto>().As<BilanzpositionDto>();

            this.CreateMap<Bilanzpositionsebene, BilanzpositionListBaseDto>().As<BilanzpositionsebeneListDto>();
            this.CreateMap<Bilanzpositionsebene, BilanzpositionPreviewBaseDto>().As<BilanzpositionsebenePreviewDto>();
            this.CreateMap<Bilanzpositionsebene, BilanzpositionBaseDto>().As<BilanzpositionsebeneDto>();

            // Converts by casting, so the two Bilanzgruppe enums must keep identical numeric
            // values; a value that exists only in the source enum becomes an unnamed DTO value
            // rather than an error.
            this.CreateMap<BilanzpositionBase.Bilanzgruppe, BilanzpositionListBaseDto.Bilanzgruppe>().ConvertUsing(s => (BilanzpositionListBaseDto.Bilanzgruppe)s);

            // Basis is assembled from BasisType, cast to BasisDto.BasisType, and from BasisYear;
            // audit fields are ignored. In reverse, Id is ignored, so mapping a DTO onto an
            // existing comment never changes its key. The flat BasisType, BasisYear and both
            // foreign-key ids are read from the nested DTOs.
            this.CreateMap<Plankommentar, PlankommentarDto>()
                .ForMember(m => m.Basis, o => o.MapFrom(v => new BasisDto { Type = (BasisDto.BasisType)v.BasisType, Year = v.BasisYear }))
                .ForMember(m => m.Bilanzposition, o => o.MapFrom(m => m.Bilanzposition))
                .Ignore(m => m.CreatedAt)
                .Ignore(m => m.CreatedBy)
                .Ignore(m => m.ModifiedAt)
                .Ignore(m => m.ModifiedBy)
                .ReverseMap()
                .ForMember(m => m.Id, o => o.Ignore())
                .ForMember(m => m.BasisType, o => o.MapFrom(v => v.Basis.Type))
                .ForMember(m => m.BasisYear, o => o.MapFrom(v => v.Basis.Year))
                .ForMember(m => m.BilanzpositionId, o => o.MapFrom(v => v.Bilanzposition.Id))
                .ForMember(m => m.KostenartId, o => o.MapFrom(v => v.Kostenart.Id))
                .HasReference(m => m.Bilanzposition, v => v.Bilanzposition, false, DeletedScope.Include)
                .HasReference(m => m.Kostenart, v => v.Kostenart, false, DeletedScope.Include);
        }

        /// <summary>
        /// Follows the same base, Include and As pattern as the balance-sheet maps, without
        /// comments, groups or a Soll side.
        /// </summary>
        private void CreateFinanzpositionMaps()
        {
            // SystemType is ignored, so a DTO can never change a position's system type; the
            // IsDeletable rules below read it from the entity.
            this.CreateMap<FinanzpositionBaseDto, FinanzpositionBase>()
                .ForMember(m => m.Parent, o => o.Ignore())
                .ForMember(m => m.AllParents, o => o.Ignore())
                .ForMember(m => m.AllChildren, o => o.Ignore())
                .ForMember(m => m.SystemType, o => o.Ignore());

            // As for balance-sheet positions, IsDeleted is inherited by all six included maps and
            // reflects DeletedAt.
            this.CreateMap<FinanzpositionBase, FinanzpositionListBaseDto>()
                .Include<Finanzposition, FinanzpositionListDto>()
                .Include<Finanzposition, FinanzpositionPreviewDto>()
                .Include<Finanzposition, FinanzpositionDto>()
                .Include<Finanzpositionsebene, FinanzpositionsebeneListDto>()
                .Include<Finanzpositionsebene, FinanzpositionsebenePreviewDto>()
                .Include<Finanzpositionsebene, FinanzpositionsebeneDto>()
                .ForMember(o => o.IsDeleted, o => o.MapFrom(e => e.DeletedAt.HasValue));

            this.CreateMap<Finanzposition, FinanzpositionListDto>();

            this.CreateMap<Finanzposition, FinanzpositionPreviewDto>();

            // The assignment collection Kostenartzuordnungen is not replaced from the DTO when
            // mapping back.
            this.CreateMap<Finanzposition, FinanzpositionDto>()
                .ReverseMap()
                .ForMember(m => m.Kostenartzuordnungen, o => o.Ignore())
                .IncludeBase<FinanzpositionBaseDto, FinanzpositionBase>();

            this.CreateMap<Finanzpositionsebene, FinanzpositionsebeneListDto>();
            this.CreateMap<Finanzpositionsebene, FinanzpositionsebenePreviewDto>();
            this.CreateMap<Finanzpositionsebene, FinanzpositionsebeneDto>()
                .ReverseMap()
                .IncludeBase<FinanzpositionBaseDto, FinanzpositionBase>();

            this.CreateMap<Finanzposition, FinanzpositionListBaseDto>().As<FinanzpositionListDto>();
            // Only manually created financial positions may be deleted; every other SystemType
            // maps IsDeletable to false. AfterMap runs after member mapping, so it overrides any
            // IsDeletable value copied from the source.
            this.CreateMap<Finanzposition, FinanzpositionPreviewBaseDto>()
                .AfterMap((src, dest) => dest.IsDeletable = src.SystemType == FinanzpositionBase.Type.Normal)
                .Include<Finanzposition, FinanzpositionPreviewDto>()
                .Include<Finanzposition, FinanzpositionDto>()
                .As<FinanzpositionPreviewDto>();
            this.CreateMap<Finanzposition, FinanzpositionBaseDto>().As<FinanzpositionDto>();

            this.CreateMap<Finanzpositionsebene, FinanzpositionListBaseDto>().As<FinanzpositionsebeneListDto>();
            // Same deletability rule for levels: IsDeletable is true only for SystemType Manuell.
            this.CreateMap<Finanzpositionsebene, FinanzpositionPreviewBaseDto>()
                .AfterMap((src, dest) => dest.IsDeletable = src.SystemType == FinanzpositionBase.Type.Normal)
                .Include<Finanzpositionsebene, FinanzpositionsebenePreviewDto>()
                .Include<Finanzpositionsebene, FinanzpositionsebeneDto>()
                .As<FinanzpositionsebenePreviewDto>();
            this.CreateMap<Finanzpositionsebene, FinanzpositionBaseDto>().As<FinanzpositionsebeneDto>();

            // Assignments seen from the cost-type side map in both directions; the reverse map
            // declares the Kostenart reference through HasReference with DeletedScope.Include.
            this.CreateMap<Finanzpositionszuordnung, FinanzpositionszuordnungKostenartDto>()
                .ReverseMap()
                .HasReference(
                    m => m.Kostenart,
                    v => v.Kostenart,
                    deletedScope: DeletedScope.Include
                );
            // Assignments seen from the position side map only from entity to DTO.
            this.CreateMap<Finanzpositionszuordnung, FinanzpositionszuordnungFinanzpositionDto>();

            // Shifts every value up by one when converting to the DTO enum, so source value 0
            // becomes DTO value 1; the two enums stay aligned only while the DTO enum keeps
            // exactly this offset.
            this.CreateMap<Finanzpositionszuordnung.ZuordnungInhalt, FinanzpositionszuordnungDto.ZuordnungInhalt>().ConvertUsing(e => (FinanzpositionszuordnungDto.ZuordnungInhalt)((int)e + 1));
        }
    }
}
