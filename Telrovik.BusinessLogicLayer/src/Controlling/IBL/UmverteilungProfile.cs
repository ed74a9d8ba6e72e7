/*
 * Registers AutoMapper maps between the Verteilungsart, Istbuchung and Belastungsbuchung models
 * and their distribution DTOs. Maps from models to DTOs rely on convention matching. Maps back
 * onto models exclude many members and link related entities through the HasReference and
 * HasMinimalReference helpers. All maps are declared in the constructor.
 */
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.QueryableExtensions;

using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Controlling.IBL;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Staff;
using Telrovik.DataModels.Controlling.IBL;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Controlling.IBL
{
	internal class UmverteilungProfile : DtoProfile
	{
		public UmverteilungProfile()
		{
            // Verteilungsart
            CreateMap<Verteilungsart, VerteilungsartListDto>();
            CreateMap<Verteilungsart, VerteilungsartDto>();
            // Kostenart and Kostenstelle are linked through HasReference from the DTO's values
            // instead of being copied member by member.
            CreateMap<VerteilungsartDto, Verteilungsart>()
                .HasReference(t => t.Kostenart, s => s.Kostenart)
                .HasReference(t => t.Kostenstelle, s => s.Kostenstelle);

            CreateMap<Istbuchung, UmverteilungPreviewDto>();

            // Belastungen is excluded, so a fresh UmverteilungDto from this map leaves it at its
            // default.
            CreateMap<Istbuchung, UmverteilungDto>()
                .ForMember(m => m.Belastungen, o => o.Ignore());

            // Belegnummer, InvoiceDate, the Journalnummer, Kostenart, Kostenstelle, Storniert and
            // Rechnung members, Beschreibung, NBFinanz, Quelle and Tags are not taken from the
            // DTO. Verteilungsart goes through HasReference, while Kostenträger and Projekt pass
            // not_null: false to HasMinimalReference.
            CreateMap<UmverteilungDto, Istbuchung>()
                .Ignore(m => m.Belegnummer)
                .Ignore(m => m.InvoiceDate)
                .Ignore(m => m.Journalnummer)
                .Ignore(m => m.JournalnummerGuid)
                .Ignore(m => m.Kostenart)
                .Ignore(m => m.KostenartId)
                .Ignore(m => m.Kostenstelle)
                .Ignore(m => m.KostenstelleId)
                .Ignore(m => m.Beschreibung)
                .Ignore(m => m.Storniert)
                .Ignore(m => m.StorniertId)
                .Ignore(m => m.NBFinanz)
                .Ignore(m => m.Quelle)
                .Ignore(m => m.Rechnung)
                .Ignore(m => m.RechnungId)
                .Ignore(m => m.Tags)
                .HasReference(t => t.Verteilungsart, s => s.Verteilungsart)
                .HasMinimalReference(t => t.Kostenträger, s => s.Kostenträger, not_null: false)
                .HasMinimalReference(t => t.Projekt, s => s.Projekt, not_null: false);

            // Dates, created and modified audit members, Periode, Verteilungsart and the other
            // listed members are excluded. The Istbuchung therefore gets only convention-matched
            // members plus the Kostenstelle link, which, unlike Kostenträger and Projekt, omits
            // not_null: false.
            CreateMap<Belastungsbuchung, Istbuchung>()
                .Ignore(m => m.Belegdatum)
                .Ignore(m => m.Belegnummer)
                .Ignore(m => m.Beschreibung)
                .Ignore(m => m.Buchungsdatum)
                .Ignore(m => m.CreatedAt)
                .Ignore(m => m.CreatedBy)
                .Ignore(m => m.CreatedById)
                .Ignore(m => m.InvoiceDate)
                .Ignore(m => m.Journalnummer)
                .Ignore(m => m.JournalnummerGuid)
                .Ignore(m => m.Kostenart)
                .Ignore(m => m.KostenartId)
                .Ignore(m => m.ModifiedAt)
                .Ignore(m => m.ModifiedBy)
                .Ignore(m => m.ModifiedById)
                .Ignore(m => m.NBFinanz)
                .Ignore(m => m.Periode)
                .Ignore(m => m.Quelle)
                .Ignore(m => m.Storniert)
                .Ignore(m => m.StorniertId)
                .Ignore(m => m.Verteilungsart)
                .Ignore(m => m.VerteilungsartId)
                .Ignore(m => m.Rechnung)
                .Ignore(m => m.RechnungId)
                .Ignore(m => m.Tags)
                .HasMinimalReference(t => t.Kostenstelle, s => s.Kostenstelle)
                .HasMinimalReference(t => t.Kostenträger, s => s.Kostenträger, not_null: false)
                .HasMinimalReference(t => t.Projekt, s => s.Projekt, not_null: false);

		    // The reverse direction declares no exclusions and relies on convention matching
		    // alone.
		    CreateMap<Istbuchung, Belastungsbuchung>();
        }
    }
}
