/*
 * Configures AutoMapper maps between the staff data models (persons, groups, function allocations,
 * login data and part-time blocks) and their DTOs. Several maps are two-way through ReverseMap,
 * and the reverse maps tell AutoMapper which entity members to leave untouched. Weekly hours are
 * derived from a part-time fraction and the WorkHoursPerDay setting. On the way back to the
 * entity, a person's groups and function allocations are written only when the current user holds
 * the permission-management function.
 */
using AutoMapper;
using AutoMapper.EquivalencyExpression;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Staff;
using Telrovik.Utils.Settings;
using Telrovik.Repository;
using static Telrovik.Shared.Functions;
using Telrovik.DataModels.Business;
using System;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Staff
{
    public class StaffProfile : DtoProfile
    {
        public StaffProfile()
        {
            CreateMap<Person, PersonListDto>();
            CreateMap<Person, PersonWithEMailListDto>();
            // The Include lets the PersonWithAbteilungListDto map below inherit this AbteilungId
            // rule, which reads from the current part-time block.
            CreateMap<global::Telrovik.DataModels.Staff.Person, PersonWithAbteilungIdListDto>()
                .Include<global::Telrovik.DataModels.Staff.Person, PersonWithAbteilungListDto>()
                .ForMember(m => m.AbteilungId, o => o.MapFrom(p => p.CurrentTeilzeitblock.AbteilungId));
            CreateMap<global::Telrovik.DataModels.Staff.Person, PersonWithAbteilungListDto>()
                .ForMember(m => m.Abteilung, o => o.MapFrom(p => p.CurrentTeilzeitblock.Abteilung));
            // On the reverse map, the PreConditions ignore the incoming DTO and check the current
            // person. If that person lacks BerechtigungenVerwalten, Groups and FunctionAllocations
            // on the entity keep their existing values.
            CreateMap<Person, PersonDto>()
                .ForMember(m => m.ImplicitAllowedFunctions, o => o.Ignore())
                .ForMember(m => m.Bild, o => o.Ignore())
                .ForMember(m => m.Austritt, o => o.Ignore())
                .ForMember(m => m.Eintrittsdatum, o => o.Ignore())
                .ForMember(m => m.Austrittsdatum, o => o.Ignore())
                .ForMember(m => m.Abteilung, o => o.Ignore())
                .ForMember(m => m.Kategorie, o => o.Ignore())
                .ForMember(m => m.HoursPerWeek, o => o.Ignore())
                .ForMember(m => m.ArbeitszeitKommentar, o => o.Ignore())
                .ForMember(m => m.HasLoginInformation, o => o.Ignore())
                .ReverseMap()
                .HasManyReferences(m => m.Groups, v => v.Groups)
                    .ForMember(m => m.FunctionAllocations, o => o.PreCondition((PersonDto _) => PersonProvider.CurrentPerson.SatisfiesFunction(PersonalverwaltungFunctions.BerechtigungenVerwalten)))
                    .ForMember(m => m.Groups, o => o.PreCondition((PersonDto _) => PersonProvider.CurrentPerson.SatisfiesFunction(PersonalverwaltungFunctions.BerechtigungenVerwalten)))
                    .ForMember(m => m.ImplicitFunctionAllocations, o => o.Ignore())
                    .ForMember(m => m.LoginInformations, o => o.Ignore())
                    .ForMember(m => m.Zeiträume, o => o.Ignore());
            // Weekly hours assume a five-day week: with Teilzeit 0.5 and a WorkHoursPerDay of 8,
            // this gives 0.5 * 5 * 8 = 20. Eintrittsdatum is the Beginn of an Ist block that has
            // no earlier Ist block, so it is the earliest Ist start, or null if there is none.
            // Austrittsdatum is the first Ist Austritt in collection order, or null.
            CreateMap<global::Telrovik.DataModels.Staff.Person, PersonPreviewDto>()
                .ForMember(m => m.HoursPerWeek, o =>
                o.MapFrom(p => p.CurrentTeilzeitblock.Teilzeit * (decimal)5.0 * SettingsProvider<Settings>.Default.WorkHoursPerDay))
                .ForMember(m => m.ArbeitszeitKommentar, o => o.MapFrom(p => p.CurrentTeilzeitblock.Kommentar))
                .ForMember(m => m.Eintrittsdatum, o => o.MapFrom(p => p.Teilzeitblöcke.Where(t => t.BasisType == BasisType.Ist && !p.Teilzeitblöcke.Any(t2 => t2.BasisType == t.BasisType && t2.Beginn < t.Beginn)).Select(t => (DateTime?)t.Beginn).DefaultIfEmpty(null).FirstOrDefault()))
                .ForMember(m => m.Austrittsdatum, o => o.MapFrom(p => p.Zeiträume.OfType<Austritt>().Where(a => a.BasisType == BasisType.Ist).Select(a => (DateTime?)a.Beginn).DefaultIfEmpty(null).FirstOrDefault()))
                .ForMember(m => m.Abteilung, o => o.MapFrom(p => p.CurrentTeilzeitblock.Abteilung))
                .ForMember(m => m.Kategorie, o => o.MapFrom(p => p.CurrentTeilzeitblock.Kategorie))
                .ForMember(m => m.HasLoginInformation, o => o.MapFrom(p => p.LoginInformations.Any()));
            CreateMap<Personalkategorie, PersonalkategorieDto>()
                .ReverseMap();
            CreateMap<Group, GroupListDto>();
            CreateMap<Group, GroupPreviewDto>();
            // The reverse map never writes Parents. Children and Persons are read through the
            // GroupPreviewDto view of the source.
            CreateMap<Group, GroupDto>()
                .ForMember(m => m.ImplicitAllowedFunctions, o => o.Ignore())
                .ReverseMap()
                .ForMember(m => m.Parents, o => o.Ignore())
                .HasManyReferences(m => m.Children, v => ((GroupPreviewDto)v).Children)
                .HasManyReferences(m => m.Persons, v => ((GroupPreviewDto)v).Persons)
                .ForMember(m => m.ImplicitFunctionAllocations, o => o.Ignore());
            // EqualityComparison lets AutoMapper.Collection match DTO items to existing
            // allocations by Number and Permission, so matching entities are updated in place
            // rather than replaced. Id is ignored so that mapping never overwrites entity keys.
            CreateMap<PersonFunctionAllocation, FunctionAllocationDto>()
                .ForMember(m => m.ImplicitThrough, o => o.Ignore())
                .ReverseMap()
                .EqualityComparison((dto, entity) => (int)dto.Number == entity.Number && dto.Permission == (FunctionPermission)entity.Permission)
                .ForMember(m => m.Id, o => o.Ignore());
            // Group allocations have no stored permission, so the DTO always reports Allow.
            CreateMap<GroupFunctionAllocation, FunctionAllocationDto>()
                .ForMember(m => m.ImplicitThrough, o => o.Ignore())
                .ForMember(m => m.Permission, o => o.MapFrom(_ => FunctionPermission.Allow))
                .ReverseMap()
                .ForMember(m => m.Id, o => o.Ignore());
            // Base login records are reported as domain users. Neither password field is filled
            // from the entity, and the reverse map leaves the owning Person and PersonId
            // unchanged.
            CreateMap<LoginInformation, LoginInformationDto>()
                .ForMember(m => m.IsDomainUser, o => o.MapFrom(_ => true))
                .ForMember(m => m.Password, o => o.Ignore())
                .ForMember(m => m.SecurePassword, o => o.Ignore())
                .ReverseMap()
                .ForMember(m => m.Person, o => o.Ignore())
                .ForMember(m => m.PersonId, o => o.Ignore());
            // Inherits the base configuration in both directions but flags the login as not a
            // domain user. The reverse map ignores Password by member name, so the mapper never
            // writes a password onto the entity.
            CreateMap<LoginAndPasswordInformation, LoginInformationDto>()
                .IncludeBase<global::Telrovik.DataModels.Staff.LoginInformation, LoginInformationDto>()
                .ForMember(m => m.IsDomainUser, o => o.MapFrom(_ => false))
                .ReverseMap()
                .IncludeBase<LoginInformationDto, global::Telrovik.DataModels.Staff.LoginInformation>()
                .ForMember("Password", o => o.Ignore());
            // The reverse map turns hours back into a fraction: 20 / (5 * 8) = 0.5 under the same
            // setting. Ende is not mapped to the DTO.
            CreateMap<Teilzeitblock, TeilzeitblockDto>()
                .Include<Teilzeitblock, TeilzeitblockWithKategorieDto>()
                .ForMember(m => m.Ende, o => o.Ignore())
                .ForMember(m => m.HoursPerWeek, o => o.MapFrom(v => v.Teilzeit * (decimal)5.0 * SettingsProvider<Settings>.Default.WorkHoursPerDay))
                .ReverseMap()
                .ForMember(m => m.Teilzeit, o => o.MapFrom(v => v.HoursPerWeek / ((decimal)5.0 * SettingsProvider<Settings>.Default.WorkHoursPerDay)));
            // Abteilung is resolved with DeletedScope.All, while Kategorie is resolved with
            // DeletedScope.NotDeleted. Person is never set from the DTO.
            CreateMap<Teilzeitblock, TeilzeitblockWithKategorieDto>()
                .ReverseMap()
                .HasMinimalReference(m => m.Abteilung, v => v.Abteilung, false, DeletedScope.All)
                .HasMinimalReference(m => m.Kategorie, v => v.Kategorie, false, DeletedScope.NotDeleted)
                .ForMember(m => m.Person, o => o.Ignore());
        }
    }
}
