/*
 * Defines the AutoMapper maps for articles: entity to ArtikelDto, entity to ArtikelListDto, and
 * ArtikelDto back to the entity, where the Kostenart, Kostenstelle and Kostenträger references are
 * wired through HasReference.
 */
using AutoMapper;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Artikel;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    public class ArtikelProfile : DtoProfile
    {
        public ArtikelProfile()
        {
            CreateMap<Artikel, ArtikelDto>();
            // The third HasReference argument is passed as true for Kostenart and Kostenstelle
            // only. Kostenträger uses the default.
            CreateMap<ArtikelDto, Artikel>()
                .HasReference(m => m.Kostenart, v => v.Kostenart, true)
                .HasReference(m => m.Kostenstelle, v => v.Kostenstelle, true)
                .HasReference(m => m.Kostenträger, v => v.Kostenträger);
            CreateMap<Artikel, ArtikelListDto>();
        }
    }
}
