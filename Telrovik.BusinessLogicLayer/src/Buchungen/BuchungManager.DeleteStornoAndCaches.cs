/*
 * Validates bookings before they are saved, removes planning and actual bookings, and keeps a
 * per-person cache of base objects used for access checks. SaveBuchung_Check lazily yields
 * validation errors, but throws for bookings already frozen in a Planstand or lacking a cost type.
 * Planning bookings without a Planstand are deleted. Those with one are kept and balanced by a
 * reversal that GetStorno builds and CreateSignedStorno saves; DeleteAndCreateStornos does the
 * same in bulk. The base-object cache lives in concurrentDictionary keyed by the current person's
 * id and is emptied whenever one of the subscribed repository events fires.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Controlling;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Repository.Events;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;
using Telrovik.Utils.Settings;
using AutoMapper.QueryableExtensions;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    public partial class BuchungManager : ObjectManager<BuchungManager>, IDisposable
    {
        /// <summary>
        /// Being an iterator, nothing runs when this is called: the checks, including the
        /// exceptions below, only run as the caller enumerates the result.
        /// </summary>
        private IEnumerable<ValidationError> SaveBuchung_Check<TRepository>(Buchung entity) where TRepository : Buchung, new()
        {
            // A booking already frozen in a Planstand aborts the enumeration with an exception
            // instead of yielding an error, so callers never see partial results for it.
            if (entity is Planungsbuchung planung && planung.Planstand is not null)
            {
                throw new InvalidOperationException("Buchungen, die bereits zu einem Planstand gehören, können nicht mehr bearbeitet werden.");
            }

            // Reversal bookings skip every check below and yield no errors at all.
            if (entity is IStornobuchung s && s.Storniert is not null)
                yield break;

            if (entity is IArtikelbuchung artikelbuchung)
            {
                // For article bookings the cost type is taken from the article, not from the
                // booking itself.
                if (!artikelbuchung.Artikel.Kostenart.Artikelplanung)
                {
                    yield return new ValidationError(nameof(Buchung.Kostenart), "Die gewählte Kostenart wird nicht über Artikel beplant.");
                }
                if (artikelbuchung.Kostenstelle.DeletedAt != null)
                {
                    yield return new ValidationError(nameof(Buchung.Kostenstelle), "Es wurde ein Artikel mit einer Kostenstelle angegeben, die gelöscht ist.");
                }
            }
            else
            {
                // Bookings without articles must carry a cost type; the exception surfaces on the
                // first enumeration step that reaches here.
                if (entity.Kostenart is null)
                {
                    throw new NullReferenceException("Es wurde keine Kostenart angegeben.");
                }
                // Only planning bookings are rejected here, so actual bookings may still use a
                // cost type that is planned through articles.
                if (entity.Kostenart.Artikelplanung && entity is Planungsbuchung)
                {
                    yield return new ValidationError(nameof(Buchung.Kostenart), "Die gewählte Kostenart wird ausschließlich über Artikel beplant.");
                }
            }
            // The cost type decides whether a cost unit is mandatory or forbidden; any other
            // relevance value accepts a booking with or without one.
            if (entity.Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Erforderlich && entity.Kostenträger is null)
            {
                yield return new ValidationError(nameof(Buchung.Kostenträger), "Es wurde kein Kostenträger angegeben, obwohl die Kostenträgerrelevanz der gewählten Kostenart vorgibt, dass ein Kostenträger angegeben werden muss.");
            }
            else if (entity.Kostenart.Kostenträgerrelevanz == Kostenträgerrelevanz.Auswahl_nicht_erlaubt && entity.Kostenträger is not null)
            {
                yield return new ValidationError(nameof(Buchung.Kostenträger),
                    "Es wurde ein Kostenträger angegeben, obwohl die Kostenträgerrelevanz der gewählten Kostenart vorgibt, dass kein Kostenträger angegeben werden darf.");
            }

            // Planning bookings, forecast bookings included, are tested against the planning lock
            // and actual bookings against the booking lock; a missing cost centre counts as
            // unlocked.
            if (entity is Planungsbuchung && (entity.Kostenstelle?.Planungssperre ?? false))
            {
                yield return new ValidationError(nameof(Buchung.Kostenstelle), "Es wurde eine Kostenstelle angegeben, die für die Planung gesperrt ist.");
            }
            else if (entity is Istbuchung && (entity.Kostenstelle?.Buchungssperre ?? false))
            {
                yield return new ValidationError(nameof(Buchung.Kostenstelle), "Es wurde eine Kostenstelle angegeben, die zum Buchen gesperrt ist.");
            }

            // Same split for the cost unit: planning lock for planning bookings, booking lock for
            // actual bookings, and null counts as unlocked.
            if (entity is Planungsbuchung && (entity.Kostenträger?.Planungssperre ?? false))
            {
                yield return new ValidationError(nameof(Buchung.Kostenträger), "Es wurde ein Kostenträger angegeben, der für die Planung gesperrt ist.");
            }
            else if (entity is Istbuchung && (entity.Kostenträger?.Buchungssperre ?? false))
            {
                yield return new ValidationError(nameof(Buchung.Kostenträger), "Es wurde ein Kostenträger angegeben, der zum Buchen gesperrt ist.");
            }

            var currentPerson = dataRepository.CurrentPerson;
            // All three conditions must hold for the error: no full access to the cost type, a
            // centrally planned cost type, and no central-planning function.
            if (!HasKostenartVollzugriff(entity.Kostenart.Id) && entity.Kostenart.ZentralePlanung
                && !currentPerson.SatisfiesFunction(ControllingFunctions.ZentralePlanung))
            {
                yield return new ValidationError(nameof(Buchung.Kostenart), "Die gewählte Kostenart wird nur über die zentrale Planung beplant.");
            }

            // Admins bypass the period check; Id 0 marks a new booking and selects the "anlegen"
            // wording of the message.
            if (!currentPerson.IsAdmin && entity is Planbuchung planbuchung && !Telrovik.DataModels.Controlling.Finanzcontrolling.PlanbuchungPermissionHandler.CheckDateAndFunctionPermission(planbuchung.Periode, currentPerson))
            {
                yield return new ValidationError(nameof(Buchung.Periode), $"Sie dürfen im gewählten Zeitraum keine {(entity.Id == 0 ? "neue Planbuchung anlegen" : "Planbuchung ändern")}.");
            }

            // Unlike the plan check, the forecast period check takes only the period, not the
            // person.
            if (!currentPerson.IsAdmin && entity is Forecastbuchung forecastBuchung && !Telrovik.DataModels.Controlling.Finanzcontrolling.ForecastbuchungPermissionHandler.CheckDate(forecastBuchung.Periode))
            {
                yield return new ValidationError(nameof(Buchung.Periode), $"Sie dürfen im gewählten Zeitraum keine {(entity.Id == 0 ? "neue Forecastbuchung anlegen" : "Forecastbuchung ändern")}.");
            }

            // Without full access to the cost type or extended access to the cost centre, the
            // booking must be tied to a cost unit, a project, or both.
            if (entity.Kostenträger is null
                && entity.Projekt is null
                && !HasKostenartVollzugriff(entity.Kostenart.Id)
                && !PermissionChecker.HasKostenstelleVollzugriff(entity, currentPerson))
            {
                yield return new ValidationError("entity", "Da Sie weder Vollzugriff für die Kostenart noch erweiterten Zugriff für die Kostenstelle besitzen, muss ein Kostenträger und/oder ein Projekt angegeben werden.");
            }

            // The finance-position check is skipped for zero amounts, for neutral bookings and
            // when the cost type has no assignment list.
            if (entity.Betrag != 0 && entity.NBFinanz != NBFinanz.Neutral && entity.Kostenart?.Finanzpositionszuordnungen != null)
            {
                // Reduces the assignments to their distinct contents, so duplicate entries for one
                // side count once.
                var zuordnungen = entity.Kostenart.Finanzpositionszuordnungen.GroupBy(z => z.Inhalt).Select(g => g.Key).ToArray();
                // An empty list or a Saldo assignment covers both sides, so no side-specific error
                // can arise.
                if (zuordnungen.Length > 0 && !zuordnungen.Contains(Finanzpositionszuordnung.ZuordnungInhalt.Saldo))
                {
                    // The side follows from sign and NBFinanz: Positiv with 100 or Negativ with
                    // -100 lands on Haben, while Positiv with -100 or Negativ with 100 lands on
                    // Soll; each case needs a matching assignment.
                    if ((entity.NBFinanz == NBFinanz.Negativ ? entity.Betrag < 0 : entity.Betrag > 0)
                        && !zuordnungen.Contains(Finanzpositionszuordnung.ZuordnungInhalt.Haben))
                        yield return new ValidationError(nameof(Buchung.Betrag), "Der Kostenart ist für die Haben-Seite keine Finanzposition zugeordnet." +
                            " Ordnen Sie die Kostenart einer Finanzposition auf Haben-Seite zu, ändern Sie das Vorzeichen des Betrags" +
                            " oder berücksichtigen Sie die Buchung umgekehrt in der Finanzrechnung (auf Soll-Seite).");
                    else if ((entity.NBFinanz == NBFinanz.Negativ ? entity.Betrag > 0 : entity.Betrag < 0)
                        && !zuordnungen.Contains(Finanzpositionszuordnung.ZuordnungInhalt.Soll))
                        yield return new ValidationError(nameof(Buchung.Betrag), "Der Kostenart ist für die Soll-Seite keine Finanzposition zugeordnet." +
                            " Ordnen Sie die Kostenart einer Finanzposition auf Soll-Seite zu, ändern Sie das Vorzeichen des Betrags" +
                            " oder berücksichtigen Sie die Buchung umgekehrt in der Finanzrechnung (auf Haben-Seite).");
                }
            }

        }

        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Plan })]
        public void DeletePlanbuchung(int id, string description = "")
        {
            // The actual work, deleting or reversing depending on the Planstand, happens in
            // DeleteOrCancelPlanung.
            DeleteOrCancelPlanung<Planbuchung>(id, null, description);
        }

        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Forecast })]
        public void DeleteForecastbuchung(int id, string description = "")
        {
            // Forecast bookings follow the same delete-or-reverse path as plan bookings.
            DeleteOrCancelPlanung<Forecastbuchung>(id, null, description);
        }

        private void DeleteOrCancelPlanung<TRepo>(int id, RepositoryTransaction transaction = null, string description = null) where TRepo : Planungsbuchung, new()
        {

            // Ids of 0 or below are rejected before any query runs.
            AssertValidIdForDelete(id);

            var repo = GetRepository<TRepo>();
            // Single throws when no booking with this id exists in the repository.
            var entity = repo.All().WithId(id).Single();

            if (entity.Planstand is null)
            {
                // Not yet frozen in a Planstand, so the booking is removed outright and no
                // reversal is made.
                DeleteEntity<TRepo>(id, repo);
            }
            else
            {
                // A frozen booking may be reversed only once; any booking that already points to
                // it through StorniertId blocks a second reversal.
                if (repo.All().Any(b => b.StorniertId == id))
                {
                    throw new ArgumentException("Für die Buchung ist bereits ein Storno vorhanden.", nameof(id));
                }

                if (entity is Artikelplanbuchung)
                {
                    var baseRepository = GetRepository<Planbuchung>();
                    // Article bookings are reloaded through the base plan repository with their
                    // references included, so GetStorno copies a fully loaded booking and the
                    // reversal is saved through that base repository.
                    var artikelbuchung = baseRepository.AllOfType<Artikelplanbuchung>().WithId(id)
                        .IncludeReferences<Artikelplanbuchung, ArtikelplanbuchungDto>().Single();
                    CreateSignedStorno(baseRepository, GetStorno(artikelbuchung));
                }
                else if (entity is Artikelforecastbuchung)
                {
                    var baseRepository = GetRepository<Forecastbuchung>();
                    // Same reload for article forecast bookings, via the base forecast repository.
                    var artikelbuchung = baseRepository.AllOfType<Artikelforecastbuchung>().WithId(id)
                        .IncludeReferences<Artikelforecastbuchung, ArtikelforecastbuchungDto>().Single();
                    CreateSignedStorno(baseRepository, GetStorno(artikelbuchung));
                }
                else
                {
                    // Other planning bookings are reversed and saved through the repository they
                    // were loaded from.
                    CreateSignedStorno(repo, GetStorno(entity));
                }
            }
        }

        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Ist })]
        public void DeleteIstbuchung(int id)
        {
            AssertValidIdForDelete(id);
            // Actual bookings are never reversed here; deleting one requires the system setting,
            // otherwise the call throws before touching the data.
            if (!Telrovik.Utils.Settings.SettingsProvider<Telrovik.DataModels.Controlling.Settings>.Default.AllowImportbuchungFullEdit)
                throw new InvalidOperationException("Istbuchungen können nicht gelöscht werden, wenn die Systemeinstellung 'Istbuchungen vollständig bearbeiten' nicht aktiviert ist.");
            DeleteEntity<Istbuchung>(id, istbuchungRepository);
        }

        private static void AssertValidIdForDelete(int id)
        {
            // Rejects zero and negative ids, which the message links to generated bookings.
            if (id <= 0)
            {
                throw new InvalidOperationException("Die Buchungen, die Sie versuchen zu löschen, enthält eine ungültige Id. Möglicherweise handelt es sich um eine automatisch erzeugte Buchung.");
            }
        }

        /// <summary>
        /// Builds an unsaved reversal of the booking; the caller is responsible for saving it.
        /// </summary>
        public T GetStorno<T>(T buchung) where T : Planungsbuchung, new()
        {
            // A reversal of a reversal is refused, so chains of reversals cannot form.
            if (buchung.StorniertId.HasValue)
            {
                throw new InvalidOperationException("Die zu stornierende Buchung ist bereits eine Stornobuchung.");
            }

            var result = Planungsbuchung.CreateFrom<T>(buchung);
            // Article bookings negate the quantity instead of the amount, e.g. Menge 3 becomes -3.
            if (buchung is IArtikelbuchung artikelbuchung)
            {
                ((IArtikelbuchung)result).Menge = artikelbuchung.Menge * -1;
            }
            else
            {
                // Other bookings negate the amount, e.g. 250 becomes -250.
                result.Betrag *= -1m;
            }
            // bei Storno muss der Buchungstyp gedreht werden
            switch (buchung.NBFinanz)
            {
                // Neutral bookings stay neutral; only the signed sides swap.
                case NBFinanz.Neutral:
                    result.NBFinanz = NBFinanz.Neutral;
                    break;

                // Together with the negated amount the finance side is kept: original Positiv with
                // 100 and reversal Negativ with -100 both land on Haben in SaveBuchung_Check.
                case NBFinanz.Negativ:
                    result.NBFinanz = NBFinanz.Positiv;
                    break;

                case NBFinanz.Positiv:
                    result.NBFinanz = NBFinanz.Negativ;
                    break;
            }
            // Marks the text, e.g. "Miete" becomes "Storno Miete".
            result.Text = $"Storno {result.Text}";
            ((IStornobuchung)result).Storniert = buchung;
            // The reversal references the original, so SaveBuchung_Check skips its checks and
            // DeleteOrCancelPlanung later finds it through StorniertId.
            return result;
        }

        /// <summary>
        /// Saves the reversal built by GetStorno; it carries the negated amount and the swapped
        /// finance side, and the reference to the reversed booking.
        /// </summary>
        private static void CreateSignedStorno<T>(PermissiveRepository<T> repository, T storno) where T : Planungsbuchung
        {
            // Saves through whatever repository is passed in, which for article bookings is the
            // base repository of the booking kind.
            repository.Save(storno);
        }

        /// <summary>
        /// Removes the given planning bookings as DeleteOrCancelPlanung does for one: bookings not
        /// yet in a Planstand are deleted, frozen ones are kept and get a reversal. Reversals and
        /// bookings already reversed are left as they are.
        /// </summary>
        internal void DeleteAndCreateStornos<T>(IQueryable<T> buchungen, out T[] stornos) where T : Planungsbuchung, new()
        {
            var repository = GetRepository<T>();
            var all = repository.All();
            // Excludes reversals and bookings that some booking in the repository already
            // reverses; ToArray evaluates the filter once so both splits below work on the same
            // set.
            var betroffen = buchungen.Where(b => b.StorniertId == null && !all.Any(s => s.StorniertId == b.Id)).ToArray();

            // Bookings outside a Planstand are deleted outright.
            var gelöscht = betroffen.Where(b => b.PlanstandId == null).ToArray();
            // Frozen bookings get reversals built in memory; the out parameter hands them to the
            // caller, empty when none apply.
            stornos = betroffen.Where(b => b.PlanstandId != null).Select(b => GetStorno(b)).ToArray();

            // Empty arrays skip the repository calls entirely.
            if (gelöscht.Length > 0)
                repository.Delete(gelöscht);
            if (stornos.Length > 0)
                repository.Save(stornos);
        }

        /// <summary>
        /// Full access of the current person to the cost type, read from the cached access lists.
        /// </summary>
        private bool HasKostenartVollzugriff(int kostenartId)
        {
            // Yields false when the cost type is absent from the person's cached container.
            return BaseObjectContainer.Kostenarts.TryGetValue(kostenartId, out var kostenart) && kostenart.HasVollzugriff(dataRepository.CurrentPerson);
        }

        public bool ConcurrentDictionaryHasValues
        {
            get
            {
                // True as soon as any person has a cached container; it turns false again after
                // ClearConcurrentDictionary.
                return concurrentDictionary.Any();
            }
        }

        /// <summary>
        /// One container per person id, built on first access and reused until the dictionary is
        /// cleared; GetOrAdd keeps a single stored container per key.
        /// </summary>
        private BaseObjectContainer BaseObjectContainer => concurrentDictionary.GetOrAdd(dataRepository.CurrentPerson.Id, _ => new BaseObjectContainer(kostenartRepository, kostenstelleRepository, kostenträgerRepository, projektRepository));

        private void SubscribeBaseObjectChanges()
        {
            // Saved is observed on the base types and Deleted on the concrete types; a change to
            // any of them clears the cache of every person.
            PermissiveRepository<KostenartBase>.Saved += ClearConcurrentDictionary;
            PermissiveRepository<Kostenart>.Deleted += ClearConcurrentDictionary;
            PermissiveRepository<KostenstelleBase>.Saved += ClearConcurrentDictionary;
            PermissiveRepository<Kostenstelle>.Deleted += ClearConcurrentDictionary;
            PermissiveRepository<KostenträgerBase>.Saved += ClearConcurrentDictionary;
            PermissiveRepository<Kostenträger>.Deleted += ClearConcurrentDictionary;
            PermissiveRepository<ProjektBase>.Saved += ClearConcurrentDictionary;
            PermissiveRepository<Projekt>.Deleted += ClearConcurrentDictionary;
            PermissiveRepository<Leistungsgruppe>.Saved += ClearConcurrentDictionary;
            PermissiveRepository<Leistungsgruppe>.Deleted += ClearConcurrentDictionary;
            PermissiveRepository<BilanzpositionBase>.Saved += ClearConcurrentDictionary;
            PermissiveRepository<Bilanzposition>.Deleted += ClearConcurrentDictionary;
        }

        private void UnsubscribeBaseObjectChanges()
        {
            // Must mirror the subscription list exactly; these events are reached through the
            // type, so a handler not removed here stays attached.
            PermissiveRepository<KostenartBase>.Saved -= ClearConcurrentDictionary;
            PermissiveRepository<Kostenart>.Deleted -= ClearConcurrentDictionary;
            PermissiveRepository<KostenstelleBase>.Saved -= ClearConcurrentDictionary;
            PermissiveRepository<Kostenstelle>.Deleted -= ClearConcurrentDictionary;
            PermissiveRepository<KostenträgerBase>.Saved -= ClearConcurrentDictionary;
            PermissiveRepository<Kostenträger>.Deleted -= ClearConcurrentDictionary;
            PermissiveRepository<ProjektBase>.Saved -= ClearConcurrentDictionary;
            PermissiveRepository<Projekt>.Deleted -= ClearConcurrentDictionary;
            PermissiveRepository<Leistungsgruppe>.Saved -= ClearConcurrentDictionary;
            PermissiveRepository<Leistungsgruppe>.Deleted -= ClearConcurrentDictionary;
            PermissiveRepository<BilanzpositionBase>.Saved -= ClearConcurrentDictionary;
            PermissiveRepository<Bilanzposition>.Deleted -= ClearConcurrentDictionary;
        }

        private void ClearConcurrentDictionary(object sender, EventArgs e)
        {
            // Drops every person's container, not only the affected one; the next
            // BaseObjectContainer access rebuilds it from the repositories.
            concurrentDictionary.Clear();
        }

        private BuchungCacheContainer CacheContainer(bool nbFinanz, BaseObjectContainer baseObjectContainer, Expression<Func<IBuchungCacheItem, bool>> expression)
        {
            // Creates a new container on every call; nothing here stores or reuses it.
            return new BuchungCacheContainer(nbFinanz, planbuchungRepository, forecastbuchungRepository, istbuchungRepository, baseObjectContainer, expression);
        }

        internal void FreezePlanbuchungCaches()
        {
            // Forwards to the plan booking repository's cache; the forecast and actual variants
            // below do the same for their repositories.
            planbuchungRepository.FreezeCache();
        }

        internal void FreezeForecastbuchungCaches()
        {
            forecastbuchungRepository.FreezeCache();
        }

        internal void FreezeIstbuchungCaches()
        {
            istbuchungRepository.FreezeCache();
        }

        internal void InvalidatePlanbuchungCaches()
        {
            // Only plan and forecast bookings have an invalidate call in this class.
            planbuchungRepository.InvalidateCache();
        }

        internal void InvalidateForecastbuchungCaches()
        {
            forecastbuchungRepository.InvalidateCache();
        }
    }
}
