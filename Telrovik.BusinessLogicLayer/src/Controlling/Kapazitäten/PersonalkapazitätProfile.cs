/*
 * Configures AutoMapper conversions for personnel capacity data. Cost-centre capacities and their
 * distributions map both ways to their DTOs, with linked cost centres, cost carriers and projects
 * handled through list-DTO references. Both kinds of capacity record also map one way into the
 * shared KapazitätDto, reaching person and department through the part-time block. Persons and
 * part-time blocks map into period DTOs whose time and value fields stay unset here, so callers
 * must fill them after mapping.
 */
using AutoMapper;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils.Settings;
using Kostenstellenkapazität = Telrovik.DataModels.Controlling.Kapazitäten.Kostenstellenkapazität;
using Kapazitätsverteilung = Telrovik.DataModels.Controlling.Kapazitäten.Kapazitätsverteilung;
using Person = Telrovik.DataModels.Staff.Person;
using Teilzeitblock = Telrovik.DataModels.Staff.Teilzeitblock;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    internal class PersonalkapazitätProfile : DtoProfile
    {
        /// <summary>
        /// All maps are registered in the constructor, so they exist once the profile is loaded
        /// into a mapper configuration.
        /// </summary>
        protected PersonalkapazitätProfile()
        {
            // The ForMember after ReverseMap configures the DTO-to-model direction. The model's
            // Anteil is rebuilt as a Fraction from the DTO's numerator and denominator, so a DTO
            // share of 1/4 becomes Fraction(1, 4).
            CreateMap<Kostenstellenkapazität, KostenstellenkapazitätDto>().ReverseMap()
                .ForMember(m => m.Anteil, o => o.MapFrom(k => new Fraction(k.Anteil.Numerator, k.Anteil.Denominator)))
                .HasMinimalReference<KostenstellenkapazitätDto, Kostenstellenkapazität, KostenstelleListDto, Telrovik.DataModels.Business.Kostenstelle>(m => m.Kostenstelle, v => v.Kostenstelle);
            
            // Kostenträger and Projekt are mapped to the model through their list DTOs rather than
            // as full entities.
            CreateMap<Kapazitätsverteilung, KapazitätsverteilungDto>().ReverseMap()
                .HasMinimalReference<KapazitätsverteilungDto, Kapazitätsverteilung, KostenträgerListDto, Telrovik.DataModels.Business.Kostenträger>(m => m.Kostenträger, v => v.Kostenträger)
                .HasMinimalReference<KapazitätsverteilungDto, Kapazitätsverteilung, ProjektListDto, Telrovik.DataModels.Business.Projekt>(m => m.Projekt, v => v.Projekt);

            // A cost-centre capacity carries no cost carrier or project, so both are forced to
            // null. IsOwnAbteilung compares the cost centre with the block's department:
            // KostenstelleId 7 and AbteilungId 7 give true. Person and IsOwnAbteilung read
            // Teilzeitblock, so that navigation must be loaded for them to carry values.
            CreateMap<Kostenstellenkapazität, KapazitätDto>()
                .ForMember(m => m.Kostenträger, o => o.MapFrom<KostenträgerWithAbteilungListDto>(_ => null))
                .ForMember(m => m.Projekt, o => o.MapFrom<ProjektWithAbteilungListDto>(_ => null))
                .ForMember(m => m.Kommentar, o => o.Ignore())
                .ForMember(m => m.Person, o => o.MapFrom(v => v.Teilzeitblock.Person))
                .ForMember(m => m.IsOwnAbteilung, o => o.MapFrom(v => v.KostenstelleId == v.Teilzeitblock.AbteilungId))
                .ForMember(m => m.Value, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.Beginn, o => o.Ignore())
                .ForMember(m => m.Ende, o => o.Ignore())
                .ForMember(m => m.HoursPerWeek, o => o.Ignore()); // To be calculated in KapazitaetService.GetAllocatedCapacityAsync

            // A distribution reaches cost centre, person, quarter and department only through its
            // Kostenstellenverteilung, which must therefore be loaded. Kostenträger and Projekt
            // map by name from the distribution itself.
            CreateMap<Kapazitätsverteilung, KapazitätDto>()
                .ForMember(m => m.Kostenstelle, o => o.MapFrom(v => v.Kostenstellenverteilung.Kostenstelle))
                .ForMember(m => m.Person, o => o.MapFrom(v => v.Kostenstellenverteilung.Teilzeitblock.Person))
                .ForMember(m => m.IsOwnAbteilung, o => o.MapFrom(v => v.Kostenstellenverteilung.KostenstelleId == v.Kostenstellenverteilung.Teilzeitblock.AbteilungId))
                .ForMember(m => m.Quartal, o => o.MapFrom(v => v.Kostenstellenverteilung.Quartal))
                .ForMember(m => m.Value, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.Beginn, o => o.Ignore())
                .ForMember(m => m.Ende, o => o.Ignore())
                .ForMember(m => m.HoursPerWeek, o => o.Ignore()); // To be calculated in KapazitaetService.GetAllocatedCapacityAsync

            // Zeiträume stays empty after mapping.
            CreateMap<Person, PersonWithZeiträumeListDto>()
                .ForMember(m => m.Zeiträume, o => o.Ignore()); // To be calculated in KapazitaetService.GetAllocatedCapacityAsync

            // HoursPerWeek is Teilzeit × configured hours per day × 5 working days, e.g. 0.5 × 8 ×
            // 5 = 20. The setting is read each time a block is mapped.
            CreateMap<Teilzeitblock, ZeitraumDto>()
                .ForMember(m => m.HoursPerWeek, o => o.MapFrom(v => v.Teilzeit * SettingsProvider<DataModels.Controlling.Settings>.Default.WorkHoursPerDay * 5))
                .ForMember(m => m.Value, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.Beginn, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.Ende, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.ErfassteQuartale, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.ForeignValue, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.ForeignHoursPerWeek, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.ForeignValueInScope, o => o.Ignore()) // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
                .ForMember(m => m.ForeignHoursPerWeekInScope, o => o.Ignore()); // To be calculated in KapazitaetService.GetAllocatedCapacityAsync
        }
    }
}
