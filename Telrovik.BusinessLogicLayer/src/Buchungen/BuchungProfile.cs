/*
 * Configures AutoMapper conversions between the booking entities (plan, forecast and actual
 * bookings, their article and year-end variants, plan states and increases) and their DTOs.
 * Entity-to-DTO maps reuse the Buchung base map through IncludeBase, so tag sorting and the
 * default Flags flow into every booking DTO, and each derived map then overrides Flags.
 * DTO-to-entity maps resolve referenced master data through HasReference and HasMinimalReference,
 * turn tag names into Tag entities with GetTags, and cut periods to the first of the month with
 * DayToFirst. Many reverse members are guarded by Condition lambdas that read the licence, the
 * current person's functions or a settings flag each time a mapping runs. The transfer maps build
 * read-only projections of plan and forecast bookings that carry extra article checks.
 */
namespace Telrovik.BusinessLogicLayer.Buchungen
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using Telrovik.BusinessLogicLayer.Controlling.IBL;
    using Telrovik.BusinessLogicLayer.Mapper;
    using Telrovik.Utils.Settings;
    using DataModels;
    using DataModels.Business;
    using DataModels.Controlling;
    using DataModels.Controlling.Finanzcontrolling;
    using Telrovik.BusinessLogicLayer.Buchungen.Providers;
    using Telrovik.BusinessLogicLayer.License;
    using Telrovik.BusinessLogicLayer.Reporting;
    using Telrovik.BusinessObjects.Common;
    using Telrovik.BusinessObjects.Controlling.IBL;
    using Telrovik.DataModels.Controlling.IBL;
    using Repository;
    using Shared;
    using static Telrovik.Shared.Functions;
    using BusinessObjects.Business.Kostenart;
    using BusinessObjects.Business.Kostenstelle;
    using BusinessObjects.Business.Kostenträger;
    using BusinessObjects.Business.Projekt;
    using BusinessObjects.Controlling.Finanzcontrolling;
    using BusinessObjects.Controlling.Finanzcontrolling.Artikel;
    using BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
    using BusinessObjects.Controlling.IBL;
    using Attachments;
    using BusinessObjects.Attachments;
    
    /// <summary>
    /// All maps are registered in the constructor, and the only instance state is the tag
    /// repository that GetTags reads while a reverse map runs.
    /// </summary>
    public class BuchungProfile : DtoProfile
    {
        /// <summary>
        /// Created once per profile instance, so every DTO-to-entity tag lookup made through this
        /// profile goes through the same repository object.
        /// </summary>
        private readonly PermissiveRepository<Tag> tagRepository;

        public BuchungProfile()
        {
            // Assigned before any map is declared, because the reverse maps capture GetTags as an
            // instance method and read this field whenever they run.
            this.tagRepository = new PermissiveRepository<Tag>();

            // Flags are always None here; the derived maps set the real value. Tags are sorted by
            // name so the same set always produces the same list.
            this.CreateMap<Buchung, BuchungDto>()
                .ForMember(m => m.Flags, o => o.MapFrom(v => BuchungFlags.None))
                .ForMember(m => m.Periode, o => o.MapFrom(v => v.Periode))
                .ForMember(m => m.Tags, o => o.MapFrom(v => v.Tags.Select(t => t.Name).OrderBy(n => n)))
                .ReverseMap()
                .ForMember(m => m.Kostenart, v => v.Ignore())
                .ForMember(m => m.Kostenstelle, v => v.Ignore())
                .ForMember(m => m.Kostenträger, v => v.Ignore())
                .ForMember(m => m.Projekt, v => v.Ignore())
                .ForMember(m => m.Tags, o => o.MapFrom(this.GetTags));

            // Only the DTO-to-entity direction is declared here, and the other direction follows
            // below. When the current person lacks the Bilanz function, NBFinanz is skipped and
            // the entity keeps its stored value. OriginalBuchungId is always written as null, so
            // an entity mapped from a DTO loses any origin link. Because the forward Flags read
            // that link, a booking that showed Plandeckung before is no longer flagged that way
            // after such a round trip.
            this.CreateMap<PlanungsbuchungDto, Planungsbuchung>()
                .HasReference<PlanungsbuchungDto, Planungsbuchung, KostenartListDto, Kostenart>(m => m.Kostenart, v => v.Kostenart, true)
                .HasMinimalReference<PlanungsbuchungDto, Planungsbuchung, KostenstelleListDto, Kostenstelle>(m => m.Kostenstelle, v => v.Kostenstelle, true)
                .HasMinimalReference<PlanungsbuchungDto, Planungsbuchung, KostenträgerListDto, Kostenträger>(m => m.Kostenträger, v => v.Kostenträger)
                .HasMinimalReference<PlanungsbuchungDto, Planungsbuchung, ProjektListDto, Projekt>(m => m.Projekt, v => v.Projekt)
                .ForMember(m => m.NBFinanz, v =>
                    v.Condition(_ => PersonProvider.CurrentPerson.SatisfiesFunction(ControllingFunctions.Bilanz)))
                .ForMember(
                    m => m.Planstand,
                    v =>
                        {
                            // Planstand and PlanstandId are both ignored, so a DTO cannot move a
                            // booking to another plan state. An existing entity keeps its own, and
                            // a new one keeps the default.
                            v.Ignore();
                        })
                .ForMember(m => m.PlanstandId, o => o.Ignore())
                .ForMember(m => m.OriginalBuchungId, o => o.MapFrom(v => (int?)null))
                .ForMember(m => m.Periode, o => o.MapFrom(this.DayToFirst))
                .ForMember(m => m.Tags, o => o.MapFrom(this.GetTags));

            // Gets Flags None, Periode and name-sorted tags from the Buchung base map. The
            // Planbuchung and Forecastbuchung maps replace Flags with their own rule.
            this.CreateMap<Planungsbuchung, PlanungsbuchungDto>().IncludeBase<Buchung, BuchungDto>();

            // Flags is set from the runtime type only, so an actual booking never gets
            // Plandeckung. In the reverse direction almost every booking value is written only
            // when AllowImportbuchungFullEdit is on. With the setting off, an edited DTO changes
            // only the members without a condition, such as references, RechnungId and tags.
            this.CreateMap<Istbuchung, IstbuchungDto>()
                .ForMember(
                    m => m.Kreditor,
                    o =>
                        {
                            // With no invoice attached, the creditor shows as empty rather than
                            // null. Without the Rechnung licence the creditor is left unmapped.
                            o.MapFrom(v => v.Rechnung != null ? v.Rechnung.Name : string.Empty);
                            // The licence check runs on every mapping, not once when the profile
                            // is built.
                            o.Condition(_ => LicenseManager.IsLicensed(LicenseModule.Rechnung));
                        })
                .ForMember(
                    m => m.Flags,
                    v => v.MapFrom(e => e is JahresergebnisIstbuchung ? BuchungFlags.Jahresergebnis : BuchungFlags.None))
                .IncludeBase<Buchung, BuchungDto>()
                .ReverseMap()
                .ForMember(
                    m => m.Belegdatum,
                    v => v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit))
                .ForMember(
                    m => m.Belegnummer,
                    v => v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit))
                .ForMember(
                    m => m.Betrag,
                    v => v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit))
                .ForMember(
                    m => m.Buchungsdatum,
                    v => v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit))
                .ForMember(
                    m => m.InvoiceDate,
                    v => v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit))
                .ForMember(
                    m => m.Journalnummer,
                    v => v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit))
                .ForMember(
                    m => m.Kostenart,
                    o =>
                        {
                            // The Istbuchung property info is passed so that the error reporting can
                            // name it.
                            o.MapFrom(
                                (v,
                                 _) =>
                                GetReference<Kostenart>(
                                    v.Kostenart,
                                    true,
                                    DeletedScope.Exclude,
                                    typeof(IstbuchungDto).GetProperty("Kostenart")));
                            // With full edit off, the entity keeps its current Kostenart whatever
                            // the DTO sends.
                            o.Condition(
                                _ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit);
                        })
                .HasMinimalReference<IstbuchungDto, Istbuchung, KostenstelleListDto, Kostenstelle>(
                    m => m.Kostenstelle,
                    v => v.Kostenstelle,
                    true)
                .HasMinimalReference<IstbuchungDto, Istbuchung, KostenträgerListDto, Kostenträger>(m => m.Kostenträger, v => v.Kostenträger)
                .HasMinimalReference<IstbuchungDto, Istbuchung, ProjektListDto, Projekt>(m => m.Projekt, v => v.Projekt)
                .ForMember(
                    m => m.NBFinanz,
                    v =>
                    v.Condition(_ => PersonProvider.CurrentPerson.SatisfiesFunction(ControllingFunctions.Bilanz)))
                .ForMember(
                    m => m.Periode,
                    v =>
                        {
                            // Periode goes through the same month truncation as planning bookings.
                            // It is only written under full edit, so otherwise the stored period
                            // stays as it is.
                            v.MapFrom(this.DayToFirst);
                            // This is the same settings flag as the other import members, so the
                            // date and amount fields and the period are all writable together or
                            // not at all.
                            v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit);
                        })
                .ForMember(
                    m => m.Quelle,
                    v => v.Condition(_ => SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit))
                .ForMember(m => m.Storniert, v => v.Ignore())
                .ForMember(m => m.StorniertId, v => v.Ignore())
                .ForMember(m => m.Rechnung, v => v.Ignore())
                .ForMember(m => m.RechnungId, o => o.MapFrom(v => v.RechnungId))
                .HasReference<IstbuchungDto, Istbuchung, VerteilungsartListDto, Verteilungsart>(t => t.Verteilungsart, s => s.Verteilungsart);

            // The base mapping sets Flags from the runtime type. This explicit map also makes
            // IsWritable false for year-end bookings.
            MapJahresergebnis(this.CreateMap<JahresergebnisIstbuchung, IstbuchungDto>()
                .IncludeBase<Istbuchung, IstbuchungDto>());

            // Flags precedence for a plan booking: a year-end type wins, then a set
            // OriginalBuchungId gives Plandeckung, otherwise None. A Planbuchung with
            // OriginalBuchungId 42 maps to Plandeckung. The same booking as a
            // JahresergebnisPlanbuchung maps to Jahresergebnis. The Include calls send article
            // bookings, in both directions, to their own article maps when they are mapped through
            // this one.
            this.CreateMap<Planbuchung, PlanbuchungDto>()
                .IncludeBase<Planungsbuchung, PlanungsbuchungDto>()
                .Include<Artikelplanbuchung, ArtikelplanbuchungDto>()
                .ForMember(m => m.Flags, o => o.MapFrom(v => v is JahresergebnisPlanbuchung ? BuchungFlags.Jahresergebnis : (v.OriginalBuchungId.HasValue ? BuchungFlags.Plandeckung : BuchungFlags.None)))
                .ReverseMap().IncludeBase<PlanungsbuchungDto, Planungsbuchung>()
                .Include<ArtikelplanbuchungDto, Artikelplanbuchung>()
                    .ForMember(m => m.Planstand, v => { v.Ignore(); });

            // IncludeBase comes first so that MapJahresergebnis can override the Flags and
            // IsWritable that the plan map would otherwise supply.
            MapJahresergebnis(this.CreateMap<JahresergebnisPlanbuchung, PlanbuchungDto>()
                .IncludeBase<Planbuchung, PlanbuchungDto>());

            // Follows the same Flags precedence and article dispatch as the plan booking map,
            // applied to forecast types.
            this.CreateMap<Forecastbuchung, ForecastbuchungDto>()
                .IncludeBase<Planungsbuchung, PlanungsbuchungDto>()
                .Include<Artikelforecastbuchung, ArtikelforecastbuchungDto>()
                .ForMember(m => m.Flags, o => o.MapFrom(v => v is JahresergebnisForecastbuchung ? BuchungFlags.Jahresergebnis : (v.OriginalBuchungId.HasValue ? BuchungFlags.Plandeckung : BuchungFlags.None)))
                .ReverseMap().IncludeBase<PlanungsbuchungDto, Planungsbuchung>()
                .Include<ArtikelforecastbuchungDto, Artikelforecastbuchung>()
                    .ForMember(
                        m => m.Planstand,
                        v =>
                            {
                                v.Ignore();
                            });

            // Forecast counterpart of the year-end plan map; the explicit members again override
            // those inherited from the forecast map.
            MapJahresergebnis(this.CreateMap<JahresergebnisForecastbuchung, ForecastbuchungDto>()
                .IncludeBase<Forecastbuchung, ForecastbuchungDto>());

            // artikel
            this.CreateMap<Artikelplanbuchung, ArtikelplanbuchungDto>().ReverseMap()
                .HasReference<ArtikelplanbuchungDto, Artikelplanbuchung, ArtikelListDto, Artikel>(
                    m => m.Artikel,
                    v => v.Artikel,
                    deletedScope: DeletedScope.Exclude)
                .HasMinimalReference<ArtikelplanbuchungDto, Artikelplanbuchung, KostenträgerListDto, Kostenträger>(m => m.Kostenträger, v => v.Kostenträger)
                .HasMinimalReference<ArtikelplanbuchungDto, Artikelplanbuchung, ProjektListDto, Projekt>(m => m.Projekt, v => v.Projekt)
                .ForMember(m => m.Kostenart, v =>
                {
                    // Article plan bookings take no Kostenart from the DTO, so an existing entity
                    // keeps its stored one.
                    v.Ignore();
                })
                .ForMember(m => m.KostenartId, v =>
                {
                    // The foreign key is ignored as well as the navigation, so neither member can
                    // change the Kostenart on its own.
                    v.Ignore();
                })
                .ForMember(m => m.Kostenstelle, v =>
                {
                    // Kostenstelle is ignored for the same reason as Kostenart: article plan
                    // bookings do not take it from the DTO.
                    v.Ignore();
                })
                .ForMember(m => m.KostenstelleId, v =>
                {
                    // Kostenstelle also has its foreign key ignored, so a value sent in
                    // KostenstelleId is not written to the entity either.
                    v.Ignore();
                })
                .ForMember(m => m.Betrag, v =>
                {
                    // The amount sent in the DTO is never written to an article plan booking.
                    v.Ignore();
                })
                .ForMember(
                    m => m.Planstand,
                    v =>
                        {
                            // As with other planning bookings, the plan state cannot be reassigned
                            // from a DTO.
                            v.Ignore();
                        })
                .ForMember(m => m.PlanstandId, o => o.Ignore())
                .ForMember(m => m.Periode, o => o.MapFrom(v => v.Periode));

            // The reverse rules match the article plan map member for member. Artikel resolution
            // leaves out deleted articles, and Kostenart, Kostenstelle, Betrag and the plan state
            // are never taken from the DTO.
            this.CreateMap<Artikelforecastbuchung, ArtikelforecastbuchungDto>().ReverseMap()
                .HasReference<ArtikelforecastbuchungDto, Artikelforecastbuchung, ArtikelListDto, Artikel>(
                    m => m.Artikel,
                    v => v.Artikel,
                    deletedScope: DeletedScope.Exclude)
                .HasMinimalReference<ArtikelforecastbuchungDto, Artikelforecastbuchung, KostenträgerListDto, Kostenträger>(m => m.Kostenträger, v => v.Kostenträger)
                .HasMinimalReference<ArtikelforecastbuchungDto, Artikelforecastbuchung, ProjektListDto, Projekt>(m => m.Projekt, v => v.Projekt)
                .ForMember(m => m.Kostenart, v =>
                    {
                        // The forecast variant also ignores both the navigation and the key for
                        // Kostenart.
                        v.Ignore();
                    })
                .ForMember(m => m.KostenartId, v =>
                    {
                        v.Ignore();
                    })
                .ForMember(m => m.Kostenstelle, v =>
                    {
                        // Kostenstelle is ignored here for the same reason as Kostenart.
                        v.Ignore();
                    })
                .ForMember(m => m.KostenstelleId, v =>
                    {
                        v.Ignore();
                    })
                .ForMember(m => m.Betrag, v =>
                    {
                        // As for article plan bookings, the DTO amount is not written.
                        v.Ignore();
                    })
                .ForMember(
                    m => m.Planstand,
                    v =>
                        {
                            // The plan state keeps its existing value, as it does for every other
                            // planning booking.
                            v.Ignore();
                        })
                .ForMember(m => m.PlanstandId, o => o.Ignore())
                .ForMember(m => m.Periode, o => o.MapFrom(v => v.Periode));

            // Only the entity-to-DTO direction exists for plan states, and Basis is never filled,
            // so it keeps the DTO's default.
            this.CreateMap<Planstand, PlanstandDto>()
                .ForMember(
                    m => m.Basis,
                    v =>
                        {
                            // Any code that needs Basis on a PlanstandDto has to set it after
                            // mapping.
                            v.Ignore();
                        });

            // On the way back, Kostenart is resolved with deleted cost types left out, so a DTO
            // that names a deleted Kostenart does not get it attached.
            this.CreateMap<Steigerung, SteigerungDto>().ReverseMap()
                .HasReference<SteigerungDto, Steigerung, KostenartListDto, Kostenart>(
                    m => m.Kostenart, v => v.Kostenart, deletedScope: DeletedScope.Exclude);
            
            // Transfer objects are read-only views, so IsWritable is always false. The article
            // checks are null for bookings that are not article bookings.
            this.CreateMap<Planbuchung, TransferPlanbuchung>().IncludeBase<Buchung, BuchungDto>()
                .ForMember(m => m.IsArtikelbuchung, o => o.MapFrom(b => b is Artikelplanbuchung))
                .ForMember(m => m.ArtikelDeletedAtHasValue, o => o.MapFrom(b => b is Artikelplanbuchung ? (b as Artikelplanbuchung).Artikel.DeletedAt != null : (bool?)null))
                .ForMember(m => m.ArtikelDoesNotMatchKArtKSt, o => o.MapFrom(b => b is Artikelplanbuchung ? ((b as Artikelplanbuchung).Artikel.Kostenart != b.Kostenart || (b as Artikelplanbuchung).Artikel.Kostenstelle != b.Kostenstelle) : (bool?)null))
                .ForMember(m => m.IsWritable, o => o.MapFrom(_ => false))
                .ForMember(m => m.ProjektProjektbeginn, o => o.MapFrom(b => b.Projekt != null ? b.Projekt.Projektbeginn : null))
                .ForMember(m => m.ProjektProjektende, o => o.MapFrom(b => b.Projekt != null ? b.Projekt.Projektende : null))
                .ForMember(m => m.AttachedFiles, o => o.Ignore())
                .ForMember(m => m.AttachedTasks, o => o.Ignore());

            // Convention-only map: members are matched by name, with no custom rules.
            this.CreateMap<TransferPlanbuchung, PlanbuchungDto>();

            // The rules are the same as for the plan transfer map, with the type tests against
            // Artikelforecastbuchung. For a non-article booking the two article checks are null,
            // not false.
            this.CreateMap<Forecastbuchung, TransferForecastbuchung>().IncludeBase<Buchung, BuchungDto>()
                .ForMember(m => m.IsArtikelbuchung, o => o.MapFrom(b => b is Artikelforecastbuchung))
                .ForMember(m => m.ArtikelDeletedAtHasValue, o => o.MapFrom(b => b is Artikelforecastbuchung ? (b as Artikelforecastbuchung).Artikel.DeletedAt != null : (bool?)null))
                .ForMember(m => m.ArtikelDoesNotMatchKArtKSt, o => o.MapFrom(b => b is Artikelforecastbuchung ? ((b as Artikelforecastbuchung).Artikel.Kostenart != b.Kostenart || (b as Artikelforecastbuchung).Artikel.Kostenstelle != b.Kostenstelle) : (bool?)null))
                .ForMember(m => m.IsWritable, o => o.MapFrom(_ => false))
                .ForMember(m => m.ProjektProjektbeginn, o => o.MapFrom(b => b.Projekt != null ? b.Projekt.Projektbeginn : null))
                .ForMember(m => m.ProjektProjektende, o => o.MapFrom(b => b.Projekt != null ? b.Projekt.Projektende : null))
                .ForMember(m => m.AttachedFiles, o => o.Ignore())
                .ForMember(m => m.AttachedTasks, o => o.Ignore());

            // Convention-only map, like the plan transfer counterpart.
            this.CreateMap<TransferForecastbuchung, ForecastbuchungDto>();

            // This relies on the two NBFinanz enums sharing the same underlying values.
            this.CreateMap<NBFinanz, BusinessObjects.Business.NBFinanz>().ConvertUsing(s => (BusinessObjects.Business.NBFinanz)s);
        }

        /// <summary>
        /// Year-end result bookings are always flagged Jahresergebnis and are never writable,
        /// whatever the included base maps set.
        /// </summary>
        internal static IMappingExpression<TSource, TDestination> MapJahresergebnis<TSource, TDestination>(IMappingExpression<TSource, TDestination> mapping)
            where TSource : Buchung
            where TDestination : BuchungDto
        {
            // It returns the same expression so calls can keep chaining. It must be applied after
            // IncludeBase so that these members override the inherited ones.
            return mapping
                .ForMember(m => m.Flags, o => o.MapFrom(v => BuchungFlags.Jahresergebnis))
                .ForMember(m => m.IsWritable, o => o.MapFrom(_ => false));
        }

        /// <summary>
        /// Resolves the tag names sent in a DTO to Tag entities, keeping the order of the DTO. It
        /// is lazy, so the repository is queried only when the result is enumerated.
        /// </summary>
        private IEnumerable<Tag> GetTags(BuchungDto dto, Buchung entity)
        {
            // A null Tags list yields no tags at all, which is not the same as leaving the
            // entity's tags unchanged.
            if (dto.Tags != null)
            {
                // An empty list yields no tags, which clears the entity's tags without touching
                // the repository.
                if (!dto.Tags.Any())
                {
                    yield break;
                }
                // Deleted tags are excluded from the lookup, so they resolve only if the entity
                // already carries them. ToDictionary throws on two non-deleted tags with the same
                // name.
                var allTags = this.tagRepository.All().Where(e => !e.IsDeleted).ToDictionary(t => t.Name);
                // The entity may not have its tag set loaded yet, so null is treated as an empty
                // set.
                var entityTags = (entity.Tags ?? new HashSet<Tag>()).ToDictionary(t => t.Name);

                // Output order and duplicates follow the DTO exactly, so ["B", "A", "B"] yields
                // tag B, then A, then B again.
                foreach (var tag in dto.Tags)
                {
                    // The repository is checked first, so a live tag wins over an entity tag with
                    // the same name.
                    if (allTags.TryGetValue(tag, out var telrovikTag) || entityTags.TryGetValue(tag, out telrovikTag))
                    {
                        // Each tag is produced only when the consumer asks for it. An unknown name
                        // therefore throws part-way through enumeration, after the earlier tags
                        // have already been returned.
                        yield return telrovikTag;
                    }
                    else
                    {
                        // Any tag name absent from both dictionaries fails the whole mapping, so a
                        // DTO can only reference tags that already exist; no new tag is ever
                        // created here.
                        throw new Exception("Der Tag " + tag + " konnte nicht gefunden werden.");
                    }
                }
            }
        }

        /// <summary>
        /// Booking periods are stored as whole months, so the day is dropped: 17 March 2024 becomes
        /// 1 March 2024. Time of day and Kind are not carried over.
        /// </summary>
        private DateTime DayToFirst(BuchungDto dto, Buchung entity)
        {
            // Only the DTO is read. The entity parameter is there because MapFrom resolvers take
            // the (source, destination) pair, and 31 January 2024 becomes 1 January 2024.
            return new DateTime(dto.Periode.Year, dto.Periode.Month, 1);
        }
    }
}
