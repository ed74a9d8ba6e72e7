/*
 * Defines the AutoMapper mappings between the Rechnung data models and their business DTOs, mostly
 * in both directions. It also covers Aufteilungen, Prüfung results, Skontogrenzen, Kreditoren and
 * the Eskalation class hierarchy. When reading, related entities are flattened into nested info
 * objects and list filters are applied. When writing, referenced entities are resolved by id, and
 * fields the server manages are ignored so the mapping leaves them as they are. After a
 * RechnungDto is mapped onto an entity, two AfterMap checks run in order and throw on deleted
 * Aufteilungen or a Verantwortlicher without a current Abteilung. Tag names are turned into Tag
 * entities by GetTags through one tag repository held by the profile.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.Extensions.ExpressionMapping;
using DelegateDecompiler;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Rechnung.Eskalation;
using Telrovik.DataModels.Staff;
using Telrovik.Finance.Common;
using Telrovik.Repository;
using KreditorDto = Telrovik.BusinessObjects.Rechnung.KreditorDto;
using SkontogrenzeDto = Telrovik.BusinessObjects.Rechnung.SkontogrenzeDto;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    internal class RechnungProfile : DtoProfile
    {
        /// <summary>
        /// Created once per profile instance and shared by every GetTags call of that instance; it
        /// is queried each time a tag sequence is enumerated.
        /// </summary>
        private readonly PermissiveRepository<Tag> tagRepository;

        public RechnungProfile()
        {
            tagRepository = new PermissiveRepository<Tag>();

            // RückstellungInfo is built only when RückstellungDatum is set and the Frist is absent
            // or still in the future, compared with DateTime.Now when the mapping runs. For
            // example, a Frist of yesterday yields null even though the Datum is set. The
            // null-forgiving accesses rely on RückstellungPerson being present whenever
            // RückstellungDatum is. Prüfung is mapped only for Rechnungen that are not rejected,
            // and deleted Aufteilungen are filtered out. Ignored members keep their default values
            // in this map.
            CreateMap<DataModels.Rechnung.Rechnung, RechnungPreviewDto>()
                .ForMember(m => m.Tags, o => o.MapFrom(v => v.Tags.Select(t => t.Name)))
                .ForMember(m => m.RückstellungInfo, o => o.MapFrom(v => v.RückstellungDatum.HasValue && (!v.RückstellungFrist.HasValue || v.RückstellungFrist.Value > DateTime.Now)
                    ? new RückstellungInfo // Create and fill RückstellungInfo when there is an actual Rueckstellung
                    {
                        Kommentar = v.RückstellungKommentar,
                        Datum = v.RückstellungDatum!.Value,
                        Frist = v.RückstellungFrist,
                        Person = new PersonListDto
                        {
                            Anonymised = v.RückstellungPerson!.Anonymised,
                            Geschlecht = (BusinessObjects.Staff.Sex)v.RückstellungPerson!.Geschlecht,
                            Id = v.RückstellungPerson!.Id,
                            Nachname = v.RückstellungPerson.Nachname,
                            PN = v.RückstellungPerson.PN,
                            Titel = v.RückstellungPerson.Titel,
                            Vorname = v.RückstellungPerson.Vorname
                        }
                    }
                    : null))  
                .ForMember(m => m.RejectedInfo, o => o.MapFrom(v => v.RejectedAt.HasValue // If the Rechnung was rejected by someone
                    ? new RejectedInfo 
                    {
                        Datum = v.RejectedAt!.Value,
                        Kommentar = v.RejectedComment,
                        Person = new PersonListDto
                        {
                            Anonymised = v.RejectedBy!.Anonymised,
                            Geschlecht = (BusinessObjects.Staff.Sex)v.RejectedBy.Geschlecht,
                            Id = v.RejectedBy.Id,
                            Nachname = v.RejectedBy.Nachname,
                            PN = v.RejectedBy.PN,
                            Titel = v.RejectedBy.Titel,
                            Vorname = v.RejectedBy.Vorname
                        }
                    }
                    : null))
                .ForMember(m => m.Prüfung, o => o.Condition(v => !v.RejectedAt.HasValue && v.RejectedBy is null ))
                .ForMember(m => m.MinimumNumberOfRemainingPrüfungen, o => o.Ignore())
                .ForMember(m => m.ProcessedPrüfungen, o => o.Ignore())
                .ForMember(m => m.IsAnyPrüfungOfRechnungFalse, o => o.Ignore())
                .ForMember(m => m.Prüfungsergebnisse, o => o.Ignore())
                .ForMember(m => m.Aufteilungen, o => o.MapFrom(v => v.Aufteilungen.Where(a => !a.IsDeleted)))
                .ForMember(m => m.CanAudit, o => o.Ignore())
                .ForMember(m => m.CanRestartOrRejectRechnung, o => o.Ignore())
                .ForMember(m => m.ArchiveData, o => o.Ignore())
                .ForMember(m => m.HasFullAccessToAbteilung, o => o.Ignore())
                .ForMember(m => m.Eskalation, o => o.Ignore());

            // Inherits all preview rules through IncludeBase. Zahlungsart comes from the boolean
            // flag: true gives ExternalProvider and false gives Reimbursement. The reverse map
            // below turns it back into the flag.
            CreateMap<DataModels.Rechnung.Rechnung, RechnungDto>()
                .IncludeBase<DataModels.Rechnung.Rechnung, RechnungPreviewDto>()
                .ForMember(m => m.HistoryItems, o => o.Ignore())
                .ForMember(m => m.Zahlungsart, o => o.MapFrom(v => v.ExternerZahlungsdienstleister ? PaymentMethod.ExternalProvider : PaymentMethod.Reimbursement));

            CreateMap<RechnungDto, DataModels.Rechnung.Rechnung>()
                .HasMinimalReference(m => m.Verantwortlicher, v => v.Verantwortlicher)
                .ForMember(m => m.Tags, o => o.MapFrom<IEnumerable<Tag>>(GetTags))
                .ForMember(m => m.Aufteilungen, o => o.MapFrom<RechnungsAufteilungResolver>())
                .ForMember(m => m.ExternerZahlungsdienstleister, o => o.MapFrom(v => v.Zahlungsart == PaymentMethod.ExternalProvider))
                .Ignore(m => m.AnFiBuÜbermittelt)

                .Ignore(m => m.RückstellungKommentar)
                .Ignore(m => m.RückstellungDatum)
                .Ignore(m => m.RückstellungPerson)
                .Ignore(m => m.RückstellungPersonId)
                .Ignore(m => m.RückstellungFrist)

                .Ignore(m => m.RejectedAt)
                .Ignore(m => m.RejectedBy)
                .Ignore(m => m.RejectedById)
                .Ignore(m => m.RejectedComment)

                .Ignore(m => m.Prüfung)
                .Ignore(m => m.PrüfungId)
                .Ignore(m => m.Ergebnisse)
                .Ignore(m => m.CurrentAufteilungen)
                .Ignore(m => m.PastPrüfungen)
                .Ignore(m => m.ArchiveData)
                .Ignore(m => m.ArchiveDataSerialized)
                .Ignore(m => m.Abteilung)
                .Ignore(m => m.WorkflowStart)
                .ForMember(m => m.AbteilungId, o => o.MapFrom((v, _) => v.Verantwortlicher is null 
                                                                  ? (int?)null
                                                                  : new PermissiveRepository<Person>().All(DeletedScope.All)
                                                                    .WithId(v.Verantwortlicher.Id)
                                                                    .Where(p => p.CurrentTeilzeitblock != null)
                                                                    .Select(p => p.CurrentTeilzeitblock.AbteilungId)
                                                                    .Decompile().FirstOrDefault()))
                .AfterMap(CheckForDeletedAufteilungen)
                .AfterMap(CheckForVerantwortlicherWithoutCurrentAbteilung);

            // Tags become plain names, and the ignored members are left at their defaults for this
            // map.
            CreateMap<DataModels.Rechnung.Aufteilung, AufteilungDto>()
                .ForMember(m => m.Tags, o => o.MapFrom(v => v.Tags.Select(t => t.Name)))
                .ForMember(m => m.Prüfungsergebnisse, o => o.Ignore())
                .ForMember(m => m.CanAudit, o => o.Ignore())
                .ForMember(m => m.HistoryItems, o => o.Ignore())
                .ForMember(m => m.IsReadOnly, o => o.Ignore());

            // Kostenart and Kostenträger are loaded in full, deleted ones included, together with
            // Steuerschlüssel or Leistungstyp. A null reference in the DTO yields null, while an
            // id that is not found throws ArgumentOutOfRangeException. The Rechnung link,
            // IsDeleted, Istbuchung and the Weitergabe fields are ignored, so they stay as they
            // are on the entity.
            CreateMap<AufteilungDto, DataModels.Rechnung.Aufteilung>()
                .DefaultEqualityComparison()
                .ForMember(m => m.Kostenart, o => o.MapFrom((v, _) => v.Kostenart == null 
                    ? null 
                    : new PermissiveRepository<Kostenart>().All(DeletedScope.All).WithId(v.Kostenart.Id)
                        .Include(k => k.Steuerschlüssel).FirstOrDefault() 
                      ?? throw new ArgumentOutOfRangeException(nameof(Kostenart), "Die angegebene Kostenart existiert nicht.")))
                .HasMinimalReference(m => m.Kostenstelle, v => v.Kostenstelle, false, DeletedScope.All)
                .ForMember(m => m.Kostenträger, o => o.MapFrom((v, _) => v.Kostenträger == null 
                    ? null 
                    : new PermissiveRepository<Kostenträger>().All(DeletedScope.All).WithId(v.Kostenträger.Id)
                        .Include(k => k.Leistungstyp).FirstOrDefault() 
                      ?? throw new ArgumentOutOfRangeException(nameof(Kostenträger), "Der angegebene Kostenträger existiert nicht.")))
                .HasMinimalReference(m => m.Projekt, v => v.Projekt, false, DeletedScope.All)
                .HasMinimalReference(m => m.Verantwortlicher, v => v.Verantwortlicher)
                .HasMinimalReference(m => m.Steuerschlüssel, v => v.Steuerschlüssel)
                .ForMember(m => m.Tags, o => o.MapFrom<IEnumerable<Tag>>(GetTags))
                .Ignore(m => m.Istbuchung)
                .Ignore(m => m.IstbuchungId)
                .Ignore(m => m.Rechnung)
                .Ignore(m => m.RechnungId)
                .Ignore(m => m.Ergebnisse)
                .Ignore(m => m.IsDeleted)
                .Ignore(m => m.WeitergabeDatum)
                .Ignore(m => m.WeitergabeKommentar);

            // CheckedBy becomes Person, and Prüfung is a fixed label that marks the result as
            // coming from an Aufteilungsprüfung.
            CreateMap<Aufteilungsprüfungsergebnis, PrüfungsergebnisDto>()
                .ForMember(m => m.Person, o => o.MapFrom(v => v.CheckedBy))
                .ForMember(m => m.Prüfung, o => o.MapFrom("Aufteilungsprüfung"))
                .ForMember(m => m.CanRevert, o => o.Ignore());

            // Same shape as the Aufteilung result map, but labelled as a Rechnungsprüfung.
            CreateMap<Rechnungsprüfungsergebnis, PrüfungsergebnisDto>()
                .ForMember(m => m.Person, o => o.MapFrom(v => v.CheckedBy))
                .ForMember(m => m.Prüfung, o => o.MapFrom("Rechnungsprüfung"))
                .ForMember(m => m.CanRevert, o => o.Ignore());
            
            // DefaultEqualityComparison is chained after ReverseMap, so it applies to the
            // DTO-to-entity direction.
            CreateMap<Skontogrenze, SkontogrenzeDto>().ReverseMap()
                .DefaultEqualityComparison();
                
            // Color is ignored on the DTO and its value goes to ColorValue. Type is chosen by the
            // runtime type of the source: Aufteilungsprüfung, then Rechnungsprüfung, and Unknown
            // for any other subclass.
            CreateMap<Prüfung, PrüfungInfo>()
                .ForMember(m => m.Color, o => o.Ignore())
                .ForMember(m => m.ColorValue, o => o.MapFrom(v => v.Color))
                .ForMember(m => m.Type, o => o.MapFrom(v => v is Aufteilungsprüfung 
                                                            ? PrüfungType.Aufteilung 
                                                            : v is Rechnungsprüfung 
                                                                ? PrüfungType.Rechnung 
                                                                : PrüfungType.Unknown));

            // Overrides the inherited type check with a constant for this concrete subclass.
            CreateMap<Aufteilungsprüfung, PrüfungInfo>()
                .IncludeBase<Prüfung, PrüfungInfo>()
                .ForMember(m => m.Type, o => o.MapFrom(_ => PrüfungType.Aufteilung));

            // Overrides the inherited type check with a constant for this concrete subclass.
            CreateMap<Rechnungsprüfung, PrüfungInfo>()
                .IncludeBase<Prüfung, PrüfungInfo>()
                .ForMember(m => m.Type, o => o.MapFrom(_ => PrüfungType.Rechnung));

            // The enum is converted by casting its underlying numeric value, so both enums must
            // keep matching numbers rather than matching names.
            CreateMap<DataModels.Rechnung.PrüfungsergebnisResult, BusinessObjects.Rechnung.PrüfungsergebnisResult>()
                .ConvertUsing(s => (BusinessObjects.Rechnung.PrüfungsergebnisResult)s); // https://github.com/AutoMapper/AutoMapper/issues/3277

            CreateMap<Kreditor, KreditorDto>();

            // The Include calls make a mapping from a base Eskalation reference produce the DTO
            // subclass that matches the entity's runtime type.
            CreateMap<Eskalation, EskalationDto>()
                .Include<Gesamteskalation, GesamteskalationDto>()
                .Include<Prüfungseskalation, PrüfungseskalationDto>()
                .Include<Skontoeskalation, SkontoeskalationDto>()
                .Include<Zahlungseskalation, ZahlungseskalationDto>()
                .ForMember(m => m.Color, o => o.Ignore())
                .ForMember(m => m.ColorValue, o => o.MapFrom(v => v.Color));

            // The members after ReverseMap configure the DTO-to-entity direction. Persons and
            // Groups are resolved as references, and Color is filled back from ColorValue.
            CreateMap<Eskalation, EskalationWithNotificationsDto>()
                .Include<Gesamteskalation, GesamteskalationWithNotificationsDto>()
                .Include<Prüfungseskalation, PrüfungseskalationWithNotificationsDto>()
                .Include<Skontoeskalation, SkontoeskalationWithNotificationsDto>()
                .Include<Zahlungseskalation, ZahlungseskalationWithNotificationsDto>()
                .ForMember(m => m.Color, o => o.Ignore())
                .ForMember(m => m.ColorValue, o => o.MapFrom(v => v.Color))
                .ReverseMap()
                .HasManyMinimalReferences(m => m.Persons, o => o.Persons)
                .HasManyMinimalReferences(m => m.Groups, o => o.Groups)
                .ForMember(m => m.Color, o => o.MapFrom(v => v.ColorValue));

            CreateMap<Gesamteskalation, GesamteskalationDto>();

            CreateMap<Prüfungseskalation, PrüfungseskalationDto>();

            CreateMap<Skontoeskalation, SkontoeskalationDto>();

            CreateMap<Zahlungseskalation, ZahlungseskalationDto>();
            
            // As redirects a request for the base EskalationDto to the subclass DTO map, so a
            // Gesamteskalation always yields a GesamteskalationDto instance.
            CreateMap<Gesamteskalation, EskalationDto>()
                .As<GesamteskalationDto>();

            CreateMap<Prüfungseskalation, EskalationDto>()
                .As<PrüfungseskalationDto>();

            CreateMap<Skontoeskalation, EskalationDto>()
                .As<SkontoeskalationDto>();

            CreateMap<Zahlungseskalation, EskalationDto>()
                .As<ZahlungseskalationDto>();

            // Two-way maps for each concrete subclass, used when a WithNotifications DTO is mapped
            // back onto an entity.
            CreateMap<Gesamteskalation, GesamteskalationWithNotificationsDto>()
                .ReverseMap();

            CreateMap<Prüfungseskalation, PrüfungseskalationWithNotificationsDto>()
                .ReverseMap();

            CreateMap<Skontoeskalation, SkontoeskalationWithNotificationsDto>()
                .ReverseMap();

            CreateMap<Zahlungseskalation, ZahlungseskalationWithNotificationsDto>()
                .ReverseMap();

            // Same redirection as for EskalationDto, but for the WithNotifications base type.
            CreateMap<Gesamteskalation, EskalationWithNotificationsDto>()
                .As<GesamteskalationWithNotificationsDto>();

            CreateMap<Prüfungseskalation, EskalationWithNotificationsDto>()
                .As<PrüfungseskalationWithNotificationsDto>();

            CreateMap<Zahlungseskalation, EskalationWithNotificationsDto>()
                .As<ZahlungseskalationWithNotificationsDto>();

            CreateMap<Skontoeskalation, EskalationWithNotificationsDto>()
                .As<SkontoeskalationWithNotificationsDto>();
        }

        /// <summary>
        /// Throws when an id the DTO still lists belongs to an Aufteilung marked deleted on the
        /// entity. For example, if the entity has deleted Aufteilung 7 and the DTO lists ids 3 and
        /// 7, the exception is thrown. If dto.Aufteilungen is null, the comparison with true is
        /// false and nothing is thrown.
        /// </summary>
        private static void CheckForDeletedAufteilungen(RechnungDto dto, DataModels.Rechnung.Rechnung entity)
        {
            // If the dto contains Aufteilungen that are deleted, the AufteilungDeletedException is thrown
            if (entity.Aufteilungen.Where(e => e.IsDeleted).Select(e => e.Id)
                              .Any(e => dto.Aufteilungen?.Select(a => a.Id).Any(a => a == e) == true))
                throw new AufteilungDeletedException("Die Rechnung enthält mindestens eine gelöschte Aufteilung.");
        }

        private static void CheckForVerantwortlicherWithoutCurrentAbteilung(RechnungDto dto,
            DataModels.Rechnung.Rechnung entity)
        {
            // An AbteilungId of 0 together with a set VerantwortlicherId means the lookup found no
            // current Teilzeitblock for that person.
            if (entity.VerantwortlicherId != null && entity.AbteilungId == 0)
                throw new ArgumentException("Die Person, die als Verantwortlicher eingetragen ist, ist noch nicht eingetreten oder bereits ausgetreten.");
        }
        
        /// <summary>
        /// Overload with the resolver signature used by the Rechnung map; it fixes the scope to
        /// Rechnung.
        /// </summary>
        private IEnumerable<Tag> GetTags(RechnungDto dto, DataModels.Rechnung.Rechnung entity) 
            => GetTags(dto, entity, TagScope.Rechnung);

        /// <summary>
        /// Overload with the resolver signature used by the Aufteilung map; it fixes the scope to
        /// Aufteilung.
        /// </summary>
        private IEnumerable<Tag> GetTags(AufteilungDto dto, DataModels.Rechnung.Aufteilung entity) 
            => GetTags(dto, entity, TagScope.Aufteilung);

        /// <summary>
        /// Implemented as an iterator, so the repository query and any exception happen only when
        /// AutoMapper enumerates the result, not when this method is called.
        /// </summary>
        private IEnumerable<Tag> GetTags(BusinessObjects.Business.IHasTags dto, IHasTags entity, TagScope scope)
        {
            // A null tag list yields an empty sequence rather than an error.
            if (dto.Tags is null) yield break;

            if (!dto.Tags.Any())
                yield break;

            // Keeps only tags whose Scope flags contain every bit of the requested scope, so a tag
            // scoped to both Rechnung and Aufteilung passes for either. ToDictionary throws if two
            // tags in the result share a name.
            var allTags = tagRepository.All()
                .Where(t => (t.Scope & scope) == scope)
                .ToDictionary(t => t.Name);
            // Tags already attached to the entity are indexed too, so an existing instance is
            // reused before one from the repository is taken.
            var entityTags = (entity.Tags ?? new HashSet<Tag>()).ToDictionary(t => t.Name);

            foreach (var name in dto.Tags)
            {
                // The entity's own tag wins, and the repository is checked only on a miss. A name
                // found in neither throws, naming the target kind in the message.
                if (entityTags.TryGetValue(name, out var tag) || allTags.TryGetValue(name, out tag))
                    yield return tag;
                else
                    throw new Exception($"Der Tag {name} konnte nicht gefunden oder kann nicht für eine {(dto is AufteilungDto ? "Aufteilung" : "Rechnung")} verwendet werden.");
            }
        }
    }
}
