/*
 * Saves plan, forecast and actual bookings for the controlling module by sending each incoming
 * DTO, according to its runtime type, to a save routine for that type. For plan and forecast
 * bookings, Save opens one RepositoryTransaction. Deleting a replaced booking and storing the new
 * one both go through it and are committed together. Actual bookings are saved through the
 * injected repository instead. Article bookings take their cost type and cost centre from their
 * article, and plain DTOs are refused when they would overwrite an existing article booking.
 */
using Telrovik.BusinessLogicLayer.Base;
using System;
using System.Collections.Generic;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.BusinessLogicLayer.Controlling.Bilanz;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Repository;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using System.Linq.Expressions;
using LinqKit;
using Telrovik.BusinessObjects.Common;
using System.Collections.Concurrent;
using Telrovik.DataModels.Business;
using System.Linq;
using System.Runtime.CompilerServices;
using Telrovik.DataAccessLayer.EventHandlers;
using Telrovik.BusinessLogicLayer.Permissions.AccessControlLists;
using Telrovik.DataModels.Controlling;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.Shared;
using CrystalDecisions.Shared;
using Telrovik.DataModels.Base;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using FastMember;
using System.Data.Entity;
using AutoMapper.Configuration;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    [RequiredModule(LicenseModule.Controlling)]
    public partial class BuchungManager : ObjectManager<BuchungManager>, IDisposable
    {
        #region Eigenschaften

        public const int EmptyId = -547656833;
        public const int NonEmptyId = -547656839;

        private readonly DataRepository dataRepository;
        private readonly DataRepository<Kostenart> kostenartRepository;
        private readonly DataRepository<Steigerung> steigerungRepository;
        private readonly BuchungRepository<Planbuchung> planbuchungRepository;
        private readonly BuchungRepository<Forecastbuchung> forecastbuchungRepository;
        private readonly BuchungRepository<Istbuchung> istbuchungRepository;
        private readonly PermissiveRepository<Planstand> permissivePlanstandRepository;
        private readonly PermissiveRepository<Planbuchung> permissivePlanbuchungRepository;
        private readonly PermissiveRepository<Forecastbuchung> permissiveForecastbuchungRepository;
        private readonly PermissiveRepository<Istbuchung> permissiveIstbuchungRepository;
        private readonly DataRepository<Plankommentar> plankommentarRepository;
        private readonly BilanzManager bilanzManager;

        private readonly BusinessBaseObjectManager businessBaseObjectManager;

        /// <summary>
        /// Cache of BaseObjectContainer values keyed by int; the constructor wires it to be emptied
        /// by ClearConcurrentDictionary when the group structure or the permissions change.
        /// </summary>
        private readonly ConcurrentDictionary<int, BaseObjectContainer> concurrentDictionary;
        private readonly DataRepository<Kostenstelle> kostenstelleRepository;
        private readonly DataRepository<Kostenträger> kostenträgerRepository;
        private readonly DataRepository<Projekt> projektRepository;

        /// <summary>
        /// Maps each booking type that both derives from Buchung and implements IArtikelbuchung to
        /// its direct base type; filled once in the constructor by reflection over the assembly
        /// that contains Buchung.
        /// </summary>
        private readonly IDictionary<Type, Type> artikelTypes;

        /// <summary>
        /// Guard flag for the IDisposable implementation of this partial class.
        /// </summary>
        private bool disposedValue;

        #endregion

        #region Konstrokturen & Initialisierung

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="kostenstelleRepository"></param>
        /// <param name="kostenträgerRepository"></param>
        /// <param name="projektRepository"></param>
        /// <param name="kostenartRepository"></param>
        /// <param name="steigerungRepository"></param>
        /// <param name="planbuchungRepository"></param>
        /// <param name="forecastbuchungRepository"></param>
        /// <param name="istbuchungRepository"></param>
        /// <param name="permissivePlanstandRepository"></param>
        /// <param name="permissivePlanbuchungRepository"></param>
        /// <param name="permissiveForecastbuchungRepository"></param>
        /// <param name="permissiveIstbuchungRepository"></param>
        /// <param name="plankommentarRepository"></param>
        /// <param name="bilanzManager"></param>
        /// <param name="businessBaseObjectManager"></param>
        /// <param name="accessControlListManager"></param>
        public BuchungManager(
            DataRepository<Kostenstelle> kostenstelleRepository,
            DataRepository<Kostenträger> kostenträgerRepository,
            DataRepository<Projekt> projektRepository,
            DataRepository<Kostenart> kostenartRepository,
            DataRepository<Steigerung> steigerungRepository,
            BuchungRepository<Planbuchung> planbuchungRepository,
            BuchungRepository<Forecastbuchung> forecastbuchungRepository,
            BuchungRepository<Istbuchung> istbuchungRepository,
            PermissiveRepository<Planstand> permissivePlanstandRepository,
            PermissiveRepository<Planbuchung> permissivePlanbuchungRepository,
            PermissiveRepository<Forecastbuchung> permissiveForecastbuchungRepository,
            PermissiveRepository<Istbuchung> permissiveIstbuchungRepository,
            DataRepository<Plankommentar> plankommentarRepository,
            BilanzManager bilanzManager,
            BusinessBaseObjectManager businessBaseObjectManager,
            AccessControlListManager accessControlListManager)
        {
            // This repository is created here rather than injected like the typed repositories
            // below.
            dataRepository = new DataRepository();
            concurrentDictionary = new ConcurrentDictionary<int, BaseObjectContainer>();
            // Scans every type in the Buchung assembly, so a new article booking type is picked up
            // without registering it here; ToDictionary cannot see duplicate keys because each
            // type appears once.
            artikelTypes = typeof(Buchung).Assembly.GetTypes().Where(
                    t => typeof(Buchung).IsAssignableFrom(t) && typeof(IArtikelbuchung).IsAssignableFrom(t))
                .ToDictionary(t => t, t => t.BaseType);
            this.kostenstelleRepository = kostenstelleRepository;
            this.kostenträgerRepository = kostenträgerRepository;
            this.projektRepository = projektRepository;
            this.kostenartRepository = kostenartRepository;
            this.steigerungRepository = steigerungRepository;
            this.planbuchungRepository = planbuchungRepository;
            this.forecastbuchungRepository = forecastbuchungRepository;
            this.istbuchungRepository = istbuchungRepository;
            this.permissivePlanstandRepository = permissivePlanstandRepository;
            this.permissivePlanbuchungRepository = permissivePlanbuchungRepository;
            this.permissiveForecastbuchungRepository = permissiveForecastbuchungRepository;
            this.permissiveIstbuchungRepository = permissiveIstbuchungRepository;
            this.plankommentarRepository = plankommentarRepository;
            this.bilanzManager = bilanzManager;
            this.businessBaseObjectManager = businessBaseObjectManager;
            // Event subscriptions come last, after every field is assigned, so a handler that
            // fires early still finds the cache and repositories in place.
            SubscribeBaseObjectChanges();
            GroupStructureChangedProvider.GroupStructureChanged += ClearConcurrentDictionary;
            // The access control list manager is optional; when it is null, permission changes do
            // not clear the cache.
            if (accessControlListManager != null) accessControlListManager.PermissionsChangedEvent += ClearConcurrentDictionary;
        }

        

        #endregion

        #region Buchungsaktionen

        #region Speichern

        /// <summary>
        /// Returns the Id of the saved booking, or 0 when the DTO is none of the three known
        /// booking kinds; deleteId names a booking to remove in the same transaction, for plan and
        /// forecast only.
        /// </summary>
        public int Save<T>(T dto, int? deleteId = null) where T : BuchungDto
        {
            // Bookings flagged as Jahresergebnis are rejected before any transaction is opened.
            if (dto.Flags.HasFlag(BuchungFlags.Jahresergebnis))
            {
                throw new InvalidOperationException("Eine automatisch erzeugte Buchung kann nicht gespeichert werden.");
            }

            // Negative Ids are refused; Id 0 passes and is treated as a new booking further down.
            if (dto.Id < 0) throw new InvalidOperationException("Die Buchungen, die Sie versuchen zu speichern, enthält eine ungültige Id. Möglicherweise handelt es sich um eine automatisch erzeugte Buchung.");

            // The transaction is disposed when Save returns, including on the early returns for
            // actual bookings and unknown DTO types, which do not reach Commit.
            using var transaction = new RepositoryTransaction(true);
            Buchung buchung;

            // The order of the type checks decides which routine handles a DTO that matches more
            // than one pattern.
            if (dto is PlanbuchungDto plan)
            {
                buchung = SavePlanbuchung(plan, deleteId, transaction);
            }
            else if (dto is ForecastbuchungDto forecast)
            {
                buchung = SaveForecastbuchung(forecast, deleteId, transaction);
            }
            else if (dto is IstbuchungDto ist)
            {
                // Actual bookings return straight away with the Id from SaveIstbuchung; the
                // transaction opened above is not used for them.
                return SaveIstbuchung(ist);
            }
            else return 0;

            // Entity Framework validation failures raised during commit are rethrown as
            // DtoValidationException, so callers deal with one DTO-level error type.
            try
            {
                transaction.Commit();
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException e)
            {
                throw new DtoValidationException(e);
            }

            // The Id is read only after the commit has completed.
            return buchung.Id;
        }

        /// <summary>
        /// Access to plan bookings is restricted to the plan function of financial controlling.
        /// </summary>
        [Telrovik.BusinessLogicLayer.Permissions.RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Plan })]
        private DataModels.Controlling.Finanzcontrolling.Buchung SavePlanbuchung(PlanbuchungDto plan, int? deleteId, RepositoryTransaction transaction)
        {
            // The repository comes from the shared transaction, so the save below is part of the
            // same commit as any deletion.
            var repository = transaction.GetDataRepository<Planbuchung>();
            var isArtikelbuchung = plan is ArtikelplanbuchungDto;

            // The replaced booking is deleted or cancelled before the new one is mapped and saved,
            // both inside the one transaction.
            if (deleteId.HasValue)
            {
                DeleteOrCancelPlanung<Planbuchung>(deleteId.Value, transaction);
            }

            // Article DTOs pass SetReferencesByArtikel as the third argument of SaveEntity, so
            // cost type and cost centre follow the article rather than the DTO.
            if (isArtikelbuchung)
            {
                return SaveEntity<PlanbuchungDto, Planbuchung>(plan,
                    repository,
                    SetReferencesByArtikel,
                    SaveBuchung_Check<Planbuchung>);
            }
            else
            {
                // Plain DTOs use CheckForArtikelbuchung as beforeMap, which throws if the stored
                // entity is already an article booking.
                return SaveEntity<PlanbuchungDto, Planbuchung>(plan,
                    repository,
                    additionalChecks: SaveBuchung_Check<Planbuchung>,
                    beforeMap: CheckForArtikelbuchung);
            }
        }

        /// <summary>
        /// Same flow as SavePlanbuchung, but for forecast bookings and restricted to the forecast
        /// function.
        /// </summary>
        [Telrovik.BusinessLogicLayer.Permissions.RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Forecast })]
        private DataModels.Controlling.Finanzcontrolling.Buchung SaveForecastbuchung(ForecastbuchungDto forecast, int? deleteId, RepositoryTransaction transaction)
        {
            var repository = transaction.GetDataRepository<Forecastbuchung>();
            var isArtikelbuchung = forecast is ArtikelforecastbuchungDto;

            if (deleteId.HasValue)
            {
                DeleteOrCancelPlanung<Forecastbuchung>(deleteId.Value, transaction);
            }

            if (isArtikelbuchung)
            {
                return SaveEntity<ForecastbuchungDto, Forecastbuchung>(forecast,
                    repository,
                    SetReferencesByArtikel,
                    SaveBuchung_Check<Forecastbuchung>);
            }
            else
            {
                return SaveEntity<ForecastbuchungDto, Forecastbuchung>(forecast,
                    repository,
                    additionalChecks: SaveBuchung_Check<Forecastbuchung>,
                    beforeMap: CheckForArtikelbuchung);
            }
        }

        /// <summary>
        /// Runs before mapping; for example, a plain PlanbuchungDto whose Id points at a stored
        /// article plan booking throws an ArgumentException here, and nothing is overwritten.
        /// </summary>
        private static void CheckForArtikelbuchung<TEntity, TDto>(TEntity entity, TDto dto)
            where TEntity : DataModels.Controlling.Finanzcontrolling.Buchung
            where TDto : BuchungDto
        {
            if (entity is IArtikelbuchung)
            {
                throw new ArgumentException("Sie versuchen, eine bestehende Artikelbuchung mit einer normalen Buchung zu überschreiben.", nameof(dto));
            }

        }

        /// <summary>
        /// Access to actual bookings is restricted to the actual-booking function of financial
        /// controlling.
        /// </summary>
        [Telrovik.BusinessLogicLayer.Permissions.RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Ist })]
        private int SaveIstbuchung(IstbuchungDto ist)
        {
            // Only new records (Id 0) depend on the AllowImportbuchungFullEdit setting; existing
            // actual bookings can be saved whether or not it is enabled.
            if (ist.Id == 0 && !Telrovik.Utils.Settings.SettingsProvider<DataModels.Controlling.Settings>.Default.AllowImportbuchungFullEdit)
            {
                throw new InvalidOperationException("Istbuchungen können nicht angelegt werden, wenn die Systemeinstellung 'Istbuchungen vollständig bearbeiten' nicht aktiviert ist.");
            }

            // Uses the injected istbuchungRepository rather than a repository obtained from a
            // transaction.
            return SaveEntity<IstbuchungDto, Istbuchung>(ist, istbuchungRepository, SaveBuchung_Check<Istbuchung>).Id;
        }

        /// <summary>
        /// Bookings that do not implement IArtikelbuchung are left unchanged.
        /// </summary>
        private void SetReferencesByArtikel(Planungsbuchung buchung, PlanungsbuchungDto planungsbuchungDto)
        {
            if (buchung is IArtikelbuchung IA)
            {
                // If the article, or its cost type or cost centre, is null, the navigation
                // property becomes null and the matching Id falls back to 0.
                IA.Kostenart = IA.Artikel?.Kostenart;
                IA.KostenartId = IA.Artikel?.Kostenart?.Id ?? 0;
                IA.Kostenstelle = IA.Artikel?.Kostenstelle;
                IA.KostenstelleId = IA.Artikel?.Kostenstelle?.Id ?? 0;
            }
        }
        #endregion
        #endregion
    }
}
