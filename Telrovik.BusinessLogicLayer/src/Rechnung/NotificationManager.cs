/*
 * Collects notification events about invoices in memory and turns them into per-invoice lists of
 * events, each with the persons who should receive it, for immediate messages or a daily summary.
 * The AddEvent methods record events in a set keyed by invoice, event type and an extra id, so a
 * repeated event replaces the earlier one and takes a fresh timestamp. GetImmediateEvents and
 * GetDailyEvents pick the events from a given time on, load the affected invoices and every person
 * including deleted ones, and hand them to the private GetDailyEvents overload. That overload
 * works out receivers, escalation and event details per invoice. Each person's preferences are
 * stored as bit masks: the immediate one inverted, as excluded events, and the daily one as chosen
 * events.
 */
using AutoMapper;
using DelegateDecompiler;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.Eskalation;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Rechnung;
using Telrovik.Repository;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using NotificationEvents = Telrovik.BusinessObjects.Rechnung.NotificationEvents;
using PrüfungsergebnisResult = Telrovik.DataModels.Rechnung.PrüfungsergebnisResult;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    /// <summary>
    /// Pending events live in the events field of this instance, so they last only as long as the
    /// instance does and are shared by every caller of it.
    /// </summary>
    [RequiredModule(LicenseModule.Rechnung)]
    public class NotificationManager : Manager<NotificationManager>
    {
        private readonly PermissiveRepository<DataModels.Staff.Person> personRepository;
        private readonly PermissiveRepository<DataModels.Rechnung.Rechnung> rechnungRepository;
        private readonly PermissiveRepository<Prüfungsergebnis> ergebnisRepository;
        private readonly EskalationManager eskalationManager;
        private readonly WorkflowDefinitionCache workflowDefinitionCache;
        /// <summary>
        /// Pending events, unique by invoice, type and extra id as defined by Event.Equals; they
        /// stay until ClearEvents runs or until GetDailyEvents drops those older than its start
        /// time.
        /// </summary>
        private readonly HashSet<Event> events = new HashSet<Event>();

        public NotificationManager(PermissiveRepository<DataModels.Staff.Person> personRepository, PermissiveRepository<DataModels.Rechnung.Rechnung> rechnungRepository, PermissiveRepository<Prüfungsergebnis> ergebnisRepository, PermissiveRepository<WorkflowDefinition> workflowDefinitionRepository, EskalationManager eskalationManager)
        {
            this.personRepository = personRepository;
            this.rechnungRepository = rechnungRepository;
            this.ergebnisRepository = ergebnisRepository;
            this.eskalationManager = eskalationManager;
            // The cache is built here from the workflow definition repository and is read only by
            // SetWorkflowDefinition to attach Prüfung definitions to results.
            this.workflowDefinitionCache = new WorkflowDefinitionCache(workflowDefinitionRepository);
        }

        [RequiredFunction(new uint[] { FunctionConstants.Rechnungseingang })]
        public NotificationConfiguration GetNotificationConfiguration()
        {
            // Reloads the current person by id to get the stored record with both notification
            // masks.
            var person = personRepository.Get(personRepository.CurrentPerson.Id);
            // The stored immediate mask lists excluded events, so it is inverted and cut to eight
            // bits; e.g. a stored 0xFA gives ~0xFA = 0xFFFFFF05 as int, and the byte cast leaves
            // 0x05. The daily mask is read as stored.
            return new NotificationConfiguration()
            {
                ImmediateNotifications = (NotificationEvents)(byte)~(int)person.NotificationImmediateExcluded,
                DailyNotifications = (NotificationEvents)person.NotificationDailySummary
            };
        }

        [RequiredFunction(new uint[] { FunctionConstants.Rechnungseingang })]
        public void SaveNotificationConfiguration(NotificationEvents immediateNotifications, NotificationEvents dailyNotifications)
        {
            var person = personRepository.Get(personRepository.CurrentPerson.Id);
            // Stores the complement of the chosen immediate events, cut to eight bits: choosing
            // 0x05 stores 0xFA, which GetNotificationConfiguration turns back into 0x05. The daily
            // mask is stored as chosen, without inversion.
            person.NotificationImmediateExcluded = (DataModels.Rechnung.NotificationEvents)(byte)~(int)immediateNotifications;
            person.NotificationDailySummary = (DataModels.Rechnung.NotificationEvents)dailyNotifications;
            personRepository.Save(person);
        }

        public void AddEvent(int rechnungId, NotificationEvents type, int triggeredByPersonId, int additionalId = 0, object additionalObject = null)
        {
            // The constructor stamps the event with the current local time, which is what
            // GetImmediateEvents and GetDailyEvents compare against.
            var ev = new Event(rechnungId, type, triggeredByPersonId, additionalId, additionalObject);
            // if a later event occurs that is identical (rechnungId, type & additionalId) replace the old event
            // e.g. somebody deciding that somebody else is responsible for a Aufteilung
            // if the latest event occurs later on the same day it needs to be removed from the stack and added to the end (this is done by Remove + Add)
            events.Remove(ev);
            // Remove must come first: Add on a HashSet keeps an equal element that is already
            // present, so without Remove the old timestamp, triggering person and extra object
            // would stay.
            events.Add(ev);
        }

        public void AddEventResponsibility(int rechnungId, int triggeredByPersonId, int aufteilungId = 0)
        {
            // An aufteilungId of 0 marks responsibility for the whole invoice; a non-zero id
            // points at one Aufteilung, whose Verantwortlicher is then notified.
            AddEvent(rechnungId, NotificationEvents.Responsibility, triggeredByPersonId, aufteilungId);
        }

        public void AddEventDefer(int rechnungId, int triggeredByPersonId)
        {
            // Defer and revert share the combined type Defer | RevertDefer with extra id 0, so a
            // later defer or revert of the same invoice replaces the earlier one; the missing
            // extra object later marks this one as a plain Defer.
            AddEvent(rechnungId, NotificationEvents.Defer | NotificationEvents.RevertDefer, triggeredByPersonId);
        }

        public void AddEventRevertDefer(int rechnungId, int triggeredByPersonId, RückstellungInfo originalInfo)
        {
            // The original RückstellungInfo passed as extra object is what later makes the
            // combined type read as RevertDefer and names the person to notify.
            AddEvent(rechnungId, NotificationEvents.Defer | NotificationEvents.RevertDefer, triggeredByPersonId, 0, originalInfo);
        }

        public void AddEventRevertPrüfungsergebnis(int rechnungId, int triggeredByPersonId, Prüfungsergebnis newErgebnis, Prüfungsergebnis originalErgebnis)
        {
            // Keyed by the original result's id, so reverting different results of one invoice
            // gives separate events, while reverting the same result again replaces the event.
            // Both results are kept for working out receivers and the detail shown.
            AddEvent(rechnungId, NotificationEvents.RevertPrüfungsergebnis, triggeredByPersonId, originalErgebnis.Id,
                new Ergebnisse(newErgebnis, originalErgebnis));
        }

        public void AddEventFalsch(int rechnungId, int triggeredByPersonId, Prüfungsergebnis ergebnis)
        {
            // The extra id stays 0, so a later Falsch on the same invoice replaces this one even
            // when it concerns a different result.
            AddEvent(rechnungId, NotificationEvents.Falsch, triggeredByPersonId, 0, ergebnis);
        }

        public void AddEventRestart(int rechnungId, int triggeredByPersonId, Prüfungsergebnis newErgebnis, Prüfungsergebnis originalErgebnis)
        {
            // Keyed by the original result's id like the revert; several Restart events on one
            // invoice are merged into one when the events are read.
            AddEvent(rechnungId, NotificationEvents.Restart, triggeredByPersonId, originalErgebnis.Id, new Ergebnisse(newErgebnis, originalErgebnis));
        }

        public void AddEventRejected(int rechnungId, int triggeredByPersonId)
        {
            // Rejected carries no extra data; its receivers come from the invoice's current
            // results when the events are read.
            AddEvent(rechnungId, NotificationEvents.Rejected, triggeredByPersonId);
        }

        public void ClearEvents()
        {
            // Drops every pending event, including those not yet reported in any summary.
            events.Clear();
        }

        /// <summary>
        /// The events since the given time, each with the persons concerned who want to hear of it
        /// at once.
        /// </summary>
        public IEnumerable<RechnungEvents> GetImmediateEvents(DateTime since)
        {
            // The immediate mask is already stored as the excluded events, so it is passed on
            // unchanged.
            return GetEvents(since, p => p.NotificationImmediateExcluded);
        }

        /// <summary>
        /// The events since the given time, each with the persons concerned who chose it for their
        /// daily summary. Older events are not asked for again and are dropped.
        /// </summary>
        public IEnumerable<RechnungEvents> GetDailyEvents(DateTime since)
        {
            // The daily mask holds chosen events, so its complement gives the excluded events that
            // the shared code expects.
            var result = GetEvents(since, p => ~p.NotificationDailySummary);
            // The result is already a finished array from GetEvents, so removing older events here
            // does not change it; events at or after since remain for later calls.
            events.RemoveWhere(e => e.TimeStamp < since);
            return result;
        }

        /// <summary>
        /// excluded gives the events a person does not want to hear of in this kind of notification.
        /// </summary>
        private IEnumerable<RechnungEvents> GetEvents(DateTime since, Func<DataModels.Staff.Person, DataModels.Rechnung.NotificationEvents> excluded)
        {
            // Copies the matching events into an array so later changes to the set do not affect
            // this run; with none, no invoices or persons are loaded.
            var newEvents = events.Where(e => e.TimeStamp >= since).ToArray();
            if (!newEvents.Any())
                return Array.Empty<RechnungEvents>();

            // Each invoice is loaded once even when it has several events.
            var rechnungIds = newEvents.Select(e => e.RechnungId).Distinct().ToArray();
            // Rows are fetched before ToDictionary so the DTO mapping runs on loaded objects;
            // payment term, discount days and workflow start are kept beside the DTO for the
            // escalation calculation.
            var rechnungen = rechnungRepository.All().Where(r => rechnungIds.Contains(r.Id)).ToArray().ToDictionary(r => r.Id, r => new RechnungWrapper
            {
                Dto = Mapper.Map<RechnungPreviewDto>(r),
                Zahlungsfrist = r.Zahlungsfrist,
                SkontogrenzenTage = r.Skontogrenzen.Select(s => s.Tage).ToArray(),
                WorkflowStart = r.WorkflowStart
            });
            // All persons including deleted ones are loaded, so indexer lookups for receivers and
            // triggering persons also find people deleted since. The excluded mask is computed
            // once per person here.
            var people = personRepository.All(DeletedScope.All).ToArray().ToDictionary(p => p.Id, p => new PersonWrapper
            {
                Dto = Mapper.Map<PersonWithEMailListDto>(p),
                NotificationImmediateExcluded = excluded(p)
            });
            // Events whose invoice the repository did not return are left out, because the
            // grouping code looks each invoice up by indexer. Entries without receivers are
            // dropped, and ToArray runs the lazy query right away.
            return GetDailyEvents(newEvents.Where(e => rechnungen.ContainsKey(e.RechnungId)), rechnungen, people, false).ToArray();
        }

        private RechnungEvent CreateRechnungEvent(NotificationEvents ev, IEnumerable<PersonWithEMailListDto> receivers, PersonListDto triggeredBy, int aufteilungId = 0)
        {
            return new RechnungEvent
            {
                Event = ev,
                Receivers = receivers,
                TriggeredBy = triggeredBy,
                AufteilungId = aufteilungId
            };
        }

        private RechnungEventWithRückstellungInfo CreateRechnungEventWithRückstellungInfo(NotificationEvents ev, IEnumerable<PersonWithEMailListDto> receivers, PersonListDto triggeredBy, RückstellungInfo rückstellungInfo)
        {
            return new RechnungEventWithRückstellungInfo()
            {
                Event = ev,
                Receivers = receivers,
                TriggeredBy = triggeredBy,
                RückstellungInfo = rückstellungInfo
            };
        }

        /// <summary>
        /// A pending event as stored in the set; the extra id and extra object carry the data each
        /// type needs, such as an Aufteilung id, a RückstellungInfo or an Ergebnisse pair.
        /// </summary>
        private class Event
        {
            public Event(int rechnungId, NotificationEvents type, int triggeredByPersonId, int additionalId, object additionalObject)
            {
                RechnungId = rechnungId;
                Type = type;
                TriggeredByPersonId = triggeredByPersonId;
                AdditionalId = additionalId;
                AdditionalObject = additionalObject;
                TimeStamp = DateTime.Now;
            }

            public int RechnungId { get; }
            public NotificationEvents Type { get; }
            public int TriggeredByPersonId { get; }
            public int AdditionalId { get; }
            public object AdditionalObject { get; }
            public DateTime TimeStamp { get; }

            /// <summary>
            /// Equality uses only invoice, type and extra id, so timestamp, triggering person and
            /// extra object may differ between events that replace each other.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is Event ev && RechnungId == ev.RechnungId && Type == ev.Type && AdditionalId == ev.AdditionalId;
            }

            public override int GetHashCode()
            {
                // Hashes the same three fields that Equals compares, which keeps equal events
                // together in the HashSet.
                return (((unchecked(-1579111186 * -1521134295) + RechnungId.GetHashCode()) * -1521134295 + Type.GetHashCode()) * -1521134295 + AdditionalId.GetHashCode());
            }
        }

        /// <summary>
        /// Pairs the result that replaced another with the result it replaced, for revert and
        /// restart events.
        /// </summary>
        private class Ergebnisse
        {
            public Ergebnisse(Prüfungsergebnis newErgebnis, Prüfungsergebnis originalErgebnis)
            {
                NewErgebnis = newErgebnis;
                OriginalErgebnis = originalErgebnis;
            }

            public Prüfungsergebnis NewErgebnis { get; }
            public Prüfungsergebnis OriginalErgebnis { get; }
        }
        private class DailyInfo
        {
            public DailyInfo(RechnungPreviewDto rechnung, RechnungEvent ev)
            {
                Rechnung = rechnung;
                Event = ev;
            }

            public RechnungPreviewDto Rechnung { get; }
            public RechnungEvent Event { get; }
        }

        private class DailyInfoPerson
        {
            public PersonWithEMailListDto Person { get; set; }
            public NotificationEvents DailyNotifications { get; set; }
        }

        /// <summary>
        /// Keeps an invoice's DTO together with the values the escalation calculation reads that
        /// are not on the DTO.
        /// </summary>
        private class RechnungWrapper
        {
            public RechnungPreviewDto Dto { get; set; }
            public byte? Zahlungsfrist { get; set; }
            public IEnumerable<byte> SkontogrenzenTage { get; set; }
            public DateTime? WorkflowStart { get; set; }
        }

        private class PersonWrapper
        {
            public PersonWithEMailListDto Dto { get; set; }
            /// <summary>
            /// Holds whichever excluded mask the caller supplied, including the daily complement,
            /// despite the name.
            /// </summary>
            public DataModels.Rechnung.NotificationEvents NotificationImmediateExcluded { get; set; }
        }

        #region Event search helper
        /// <summary>
        /// Fills the Prüfung property of an Aufteilung or invoice result from the workflow
        /// definition cache by its Prüfung id; any other object is left as it is. This changes the
        /// result object held in the event.
        /// </summary>
        private void SetWorkflowDefinition(object ergebnis)
        {
            if (ergebnis is Aufteilungsprüfungsergebnis aufteilung)
            {
                aufteilung.Aufteilungsprüfung = (DataModels.Rechnung.Aufteilungsprüfung)workflowDefinitionCache.GetPrüfung(aufteilung.AufteilungsprüfungId);
            }
            else if (ergebnis is Rechnungsprüfungsergebnis rechnung)
            {
                rechnung.Rechnungsprüfung = (DataModels.Rechnung.Rechnungsprüfung)workflowDefinitionCache.GetPrüfung(rechnung.RechnungsprüfungId);
            }
        }

        /// <summary>
        /// Builds one RechnungEvents per invoice from the given events. The query is lazy: loading
        /// current results and computing escalation run only when the caller enumerates, and the
        /// dictionaries must hold every invoice and person id the events refer to.
        /// </summary>
        private IEnumerable<RechnungEvents> GetDailyEvents(
            IEnumerable<Event> events,
            Dictionary<int, RechnungWrapper> rechnungen,
            Dictionary<int, PersonWrapper> people,
            bool includeEventsWithoutReceivers)
        {
            // Yields an event's candidate receivers in two passes: the first adds the invoice's
            // Verantwortlicher, the second adds persons tied to the event's extra data. One person
            // may appear in both passes; the caller removes duplicates.
            IEnumerable<PersonWithEMailListDto> Revers(Event ev, RechnungPreviewDto rechnung, IEnumerable<Prüfungsergebnis> currentErgebnisse)
            {
                switch (ev.Type)
                {
                    case NotificationEvents.Responsibility:
                    case NotificationEvents.Defer | NotificationEvents.RevertDefer:
                        // Only a whole-invoice responsibility or a plain defer notifies the
                        // invoice's Verantwortlicher here; an Aufteilung responsibility or a
                        // reverted defer does not.
                        if (ev.AdditionalId == 0 && ev.AdditionalObject == null && rechnung.Verantwortlicher != null)
                        {
                            yield return people[rechnung.Verantwortlicher.Id].Dto;
                        }
                        break;
                    case NotificationEvents.RevertPrüfungsergebnis:
                    case NotificationEvents.Falsch:
                    case NotificationEvents.Restart:
                    case NotificationEvents.Rejected:
                        // Falsch notifies only this person; the other three types also add people
                        // in the second pass.
                        if (rechnung.Verantwortlicher != null)
                        {
                            yield return people[rechnung.Verantwortlicher.Id].Dto;
                        }
                        break;
                }

                switch (ev.Type)
                {
                    case NotificationEvents.Responsibility:
                        if (ev.AdditionalId != 0)
                        {
                            // The Aufteilung is found by the extra id; if it is missing or has no
                            // Verantwortlicher, nobody is added.
                            var responsibility = rechnung.Aufteilungen.FirstOrDefault(e => e.Id == ev.AdditionalId);
                            if (responsibility?.Verantwortlicher?.Id is int aufteilungVerantwortlicher)
                            {
                                yield return people[aufteilungVerantwortlicher].Dto;
                            }
                        }
                        break;
                    case NotificationEvents.Defer | NotificationEvents.RevertDefer:
                        // For a reverted defer, the person from the original RückstellungInfo is
                        // notified.
                        if (ev.AdditionalObject is RückstellungInfo info && info.Person != null)
                        {
                            yield return people[info.Person.Id].Dto;
                        }
                        break;
                    case NotificationEvents.RevertPrüfungsergebnis:
                    case NotificationEvents.Restart:
                        // The person who checked the original result is notified.
                        if (ev.AdditionalObject is Ergebnisse er && er.OriginalErgebnis?.CheckedById is int)
                        {
                            yield return people[er.OriginalErgebnis.CheckedById].Dto;
                        }
                        break;
                    case NotificationEvents.Rejected:
                        // Every distinct checker of the invoice's current results is notified of a
                        // rejection.
                        foreach (var id in currentErgebnisse.Select(p => p.CheckedById).Distinct())
                        {
                            yield return people[id].Dto;
                        }
                        break;
                }
            }

            // Events are grouped per invoice; each group reads its current results once, for both
            // the escalation and the Rejected receivers.
            var results = events.GroupBy(e => e.RechnungId).Select(g =>
            {
                var rechnung = rechnungen[g.Key];

                var currentErgebnisse = RechnungExtensions.GetCurrentErgebnisse(ergebnisRepository, rechnung.Dto.Id).ToArray();
                // The escalation is computed and written onto the invoice DTO before its events
                // are built.
                rechnung.Dto.Eskalation = GetEskalation();

                BusinessObjects.Rechnung.Eskalation.EskalationDto GetEskalation()
                {
                    // Invoices that cannot have an escalation get none.
                    if (!rechnung.Dto.GetCanHasEskalation())
                    {
                        return null;
                    }

                    DateTime? referenceDate = null;
                    // Without a current Prüfung, the reference date is the date of the latest
                    // Neustart result, looked up only if any Prüfung escalation is configured;
                    // otherwise it stays null.
                    if (rechnung.Dto.Prüfung == null)
                    {
                        if (eskalationManager.eskalationCache.Value.OfType<PrüfungseskalationDto>().Any())
                        {
                            var ergebnis = ergebnisRepository.All().ForRechnung(rechnung.Dto.Id).OrderByDescending(e => e.Date).FirstOrDefault(e => e.Result == PrüfungsergebnisResult.Neustart);
                            if (ergebnis != null)
                            {
                                referenceDate = ergebnis.Date;
                            }
                        }
                    }
                    else
                    {
                        // With a current Prüfung, the latest Richtig result among the current ones
                        // sets the reference date.
                        var ergebnis = currentErgebnisse.OrderByDescending(e => e.Date).FirstOrDefault(e => e.Result == PrüfungsergebnisResult.Richtig);
                        if (ergebnis != null)
                        {
                            referenceDate = ergebnis.Date;
                        }
                        else
                        {
                            // Without such a result, the latest current result of another Prüfung
                            // is used, else the workflow start. E.g. results for Prüfung 3 on the
                            // 2nd and Prüfung 5 on the 4th, with Prüfung 5 current, give the 2nd.
                            referenceDate = currentErgebnisse
                                .Where(e => (e is Rechnungsprüfungsergebnis ? ((Rechnungsprüfungsergebnis)e).RechnungsprüfungId : ((Aufteilungsprüfungsergebnis)e).AufteilungsprüfungId) != rechnung.Dto.Prüfung.Id)
                                .Select(e => (DateTime?)e.Date)
                                .OrderByDescending(e => e)
                                .FirstOrDefault() ?? rechnung.WorkflowStart;
                        }
                    }

                    // The creation date is the fallback reference date; CreatedAt must have a
                    // value, or Value throws.
                    return eskalationManager.GetCurrentEskalation(
                        rechnung.Dto.CreatedAt.Value,
                        referenceDate ?? rechnung.Dto.CreatedAt.Value,
                        rechnung.Zahlungsfrist,
                        rechnung.SkontogrenzenTage.ToArray());
                }

                var rechnungEvents = new RechnungEvents
                {
                    Rechnung = rechnung.Dto,
                    Events = g.Select(e =>
                    {
                        // The combined defer type is split back: an extra object means
                        // RevertDefer, no extra object means Defer.
                        var type = e.Type == (NotificationEvents.Defer | NotificationEvents.RevertDefer)
                            ? (e.AdditionalObject != null
                                ? NotificationEvents.RevertDefer
                                : NotificationEvents.Defer)
                            : e.Type;

                        // Each type gets its own entry kind: Defer takes the invoice's current
                        // RückstellungInfo, RevertDefer the stored original one, and types without
                        // details a plain RechnungEvent.
                        RechnungEvent ev = type switch
                        {
                            NotificationEvents.Responsibility => new RechnungEvent
                            {
                                AufteilungId = e.AdditionalId
                            },
                            NotificationEvents.Defer => new RechnungEventWithRückstellungInfo
                            {
                                RückstellungInfo = rechnung.Dto.RückstellungInfo
                            },
                            NotificationEvents.RevertDefer => new RechnungEventWithRückstellungInfo
                            {
                                RückstellungInfo = (RückstellungInfo)e.AdditionalObject
                            },
                            NotificationEvents.RevertPrüfungsergebnis =>
                                ((Func<RechnungEvent>)(() =>
                                {
                                    // The workflow definition is attached before mapping, so it is
                                    // present on the object Mapper reads.
                                    var newErgebnis = ((Ergebnisse)e.AdditionalObject).NewErgebnis;
                                    SetWorkflowDefinition(newErgebnis);
                                    return new RechnungEventWithPrüfungsergebnis
                                    {
                                        AufteilungId = (newErgebnis as Aufteilungsprüfungsergebnis)?.AufteilungId ?? 0,
                                        Prüfungsergebnis = Mapper.Map<PrüfungsergebnisDto>(newErgebnis)
                                    };
                                }))(),
                            NotificationEvents.Restart => new RechnungEventWithComment
                            {
                                Comment = ((Ergebnisse)e.AdditionalObject).NewErgebnis.Comment
                            },
                            NotificationEvents.Falsch =>
                                ((Func<RechnungEvent>)(() =>
                                {
                                    // For Falsch the extra object is the result itself.
                                    SetWorkflowDefinition(e.AdditionalObject);
                                    return new RechnungEventWithPrüfungsergebnis
                                    {
                                        AufteilungId = (e.AdditionalObject as Aufteilungsprüfungsergebnis)?.AufteilungId ?? 0,
                                        Prüfungsergebnis = Mapper.Map<PrüfungsergebnisDto>(e.AdditionalObject)
                                    };
                                }))(),
                            _ => new RechnungEvent()
                        };
                        ev.Event = type;
                        // Drops duplicate candidates, the person who triggered the event, and
                        // anyone whose excluded mask contains the resolved type's bit. E.g. a
                        // person whose mask has the Falsch bit set is left off every Falsch entry.
                        ev.Receivers = Revers(e, rechnung.Dto, currentErgebnisse)
                            .Distinct()
                            .Where(p => p.Id != e.TriggeredByPersonId && (~(NotificationEvents)people[p.Id].NotificationImmediateExcluded).HasFlag(type))
                            .ToArray();
                        // The triggering person must be in the person dictionary, deleted or not,
                        // or the indexer throws.
                        ev.TriggeredBy = people[e.TriggeredByPersonId].Dto;

                        return ev;
                    }).ToArray()
                };

                // Several restarts of one invoice are merged: the first keeps the union of all
                // restart receivers and the others are removed.
                if (rechnungEvents.Events.Count(e => e.Event == NotificationEvents.Restart) > 1)
                {
                    var firstRestart = rechnungEvents.Events.First(e => e.Event == NotificationEvents.Restart);
                    firstRestart.Receivers = rechnungEvents.Events
                        .Where(e => e.Event == NotificationEvents.Restart)
                        .SelectMany(e => e.Receivers)
                        .Distinct()
                        .ToArray();
                    rechnungEvents.Events = rechnungEvents.Events.Where(e => e.Event != NotificationEvents.Restart || e == firstRestart).ToArray();
                }

                // The merge happens before this filter, so the merged restart stays if any restart
                // had a receiver.
                if (!includeEventsWithoutReceivers)
                {
                    rechnungEvents.Events = rechnungEvents.Events.Where(e => e.Receivers.Any()).ToArray();
                }

                return rechnungEvents;
            });

            return results;
        }
        #endregion
    }
}
