/*
 * Creates booking providers by reflection, and supplies one provider that derives yearly result
 * bookings. BuchungProviders picks concrete types implementing IBuchungProvider<> that fit a
 * booking type T and closes generic ones over T. It fills each type's single constructor from the
 * RepositoryProvider or from objects the caller passes, then caches the instances per T.
 * JahresergebnisBuchungProvider checks the current person's rights on the configured Kostenart and
 * Kostenstelle. It then turns each nonzero, negated yearly total of bookings on Aktiva or Passiva
 * Kostenarten into a synthetic booking.
 */
namespace Telrovik.BusinessLogicLayer.Buchungen.Providers
{
    using Telrovik.DataModels;
    using Telrovik.DataModels.Business;
    using Telrovik.DataModels.Controlling.Bilanz;
    using Telrovik.DataModels.Controlling.Common;
    using Telrovik.DataModels.Controlling.Finanzcontrolling;
    using Telrovik.Repository;
    using Telrovik.Utils;
    using Telrovik.Utils.Settings;


    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Serialize.Linq.Exceptions;

    using Attachment = Telrovik.DataModels.Attachment;
    using Controlling = Telrovik.DataModels.Controlling;

    public class BuchungProviders
    {
        /// <summary>
        /// The single-argument constructor fills this with every type of this assembly that
        /// implements some IBuchungProvider&lt;&gt;, abstract ones included; IsSuitableType drops
        /// those later.
        /// </summary>
        private readonly IEnumerable<Type> buchungProviderTypes;

        private readonly RepositoryProvider repositoryProvider;

        private static readonly MethodInfo getPermissiveRepositoryMethod = typeof(RepositoryProvider).GetMethod(nameof(RepositoryProvider.GetPermissiveRepository));

        private static readonly MethodInfo getDataRepositoryMethod = typeof(RepositoryProvider).GetMethod(nameof(RepositoryProvider.GetDataRepository));

        private const BindingFlags FullAccessBindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public BuchungProviders(RepositoryProvider repositoryProvider)
            : this(typeof(BuchungProviders).Assembly.GetTypes().Where(ImplementsIBuchungProvider), repositoryProvider) { }

        /// <summary>
        /// Maps a booking type to the provider array built for it and is never cleared, so the
        /// objects passed on the first GetProviders call for a T fix the constructor arguments for
        /// all later calls.
        /// </summary>
        private readonly Dictionary<Type, IEnumerable> cache = new Dictionary<Type, IEnumerable>();

        public BuchungProviders(IEnumerable<Type> buchungProviderTypes, RepositoryProvider repositoryProvider)
        {
            this.repositoryProvider = repositoryProvider;
            this.buchungProviderTypes = buchungProviderTypes;
        }

        /// <summary>
        /// Instances are created even through non-public constructors. If a type lacks an argument
        /// or does not have exactly one constructor, the call throws before cache.Add, so nothing
        /// is cached for T.
        /// </summary>
        public IEnumerable<IBuchungProvider<T>> GetProviders<T>(params object[] objects)
            where T : Buchung, new()
        {
            if (!this.cache.TryGetValue(typeof(T), out var collection))
            {
                collection = this.buchungProviderTypes
                    .Where(type => IsSuitableType<T>(type))
                    .Select(provider =>
                    {
                        // Closing the generic type first turns constructor parameters such as
                        // IBuchungCache<T> into concrete types before GetArguments reads them.
                        var type = provider.IsGenericType ?
                            provider.MakeGenericType(typeof(T)) :
                            provider;

                        var args = this.GetArguments<T>(type, objects).ToArray();

                        return (IBuchungProvider<T>)Activator.CreateInstance(type, FullAccessBindingFlags, null, args, null);
                    }).ToArray();

                this.cache.Add(typeof(T), collection);
            }

            return collection.OfType<IBuchungProvider<T>>();
        }

        /// <summary>
        /// The entity type is only known at run time, so the generic repository getter is closed
        /// over it and invoked by reflection; GetDataRepository below does the same.
        /// </summary>
        private PermissiveRepository GetPermissiveRepository(Type entityType)
            => (PermissiveRepository)getPermissiveRepositoryMethod.MakeGenericMethod(entityType).Invoke(this.repositoryProvider, null);

        private PermissiveRepository GetDataRepository(Type entityType)
            => (PermissiveRepository)getDataRepositoryMethod.MakeGenericMethod(entityType).Invoke(this.repositoryProvider, null);

        /// <summary>
        /// Yields one argument per constructor parameter, in order. DataRepository&lt;&gt; and
        /// PermissiveRepository&lt;&gt; parameters get a repository for their first type argument,
        /// checked in that order. Any other parameter takes a caller object via TryGetObject or
        /// throws ArgumentException, which surfaces only while the sequence is enumerated.
        /// </summary>
        private IEnumerable<object> GetArguments<T>(Type type, IEnumerable<object> objects)
            where T : Buchung, new()
        {
            var constructorParameters = GetConstructor(type).GetParameters();

            foreach (var parameter in constructorParameters)
            {
                // For DataRepository<Kostenart> this is Kostenart; an argument that is still an
                // open type parameter is replaced by T.
                var parameterGenericType = parameter.ParameterType.GenericTypeArguments.FirstOrDefault();

                if (parameterGenericType != null &&
                    parameterGenericType.IsGenericParameter)
                {
                    parameterGenericType = typeof(T);
                }

                if (AssemblyUtils.ImplementsGenericType(parameter.ParameterType, typeof(DataRepository<>)))
                {
                    yield return this.GetDataRepository(parameterGenericType);
                }
                else if (AssemblyUtils.ImplementsGenericType(parameter.ParameterType, typeof(PermissiveRepository<>)))
                {
                    yield return this.GetPermissiveRepository(parameterGenericType);
                }
                else
                {
                    if (this.TryGetObject(objects, parameter.ParameterType, out var arg))
                    {
                        yield return arg;
                    }
                    else
                    {
                        throw new ArgumentException("Der BuchungProvider konnte nicht konstruiert werden, da für den Parameter " + parameter.Name + " kein geeigneter Wert zur Verfügung steht");
                    }
                }
            }
        }

        /// <summary>
        /// Picks the non-null object assignable to objectType whose runtime type is the fewest
        /// BaseType steps from it. For a class parameter A, an A instance (level 0) beats a C
        /// deriving from B deriving from A (level 2). For an interface every level is 0, and the
        /// stable OrderBy keeps the first match in list order.
        /// </summary>
        private bool TryGetObject(IEnumerable<object> objects, Type objectType, out object obj)
        {
            obj = objects
                .Where(o => o != null && objectType.IsAssignableFrom(o.GetType()))
                .OrderBy(o =>
                {
                    var level = 0;
                    var type = o.GetType();
                    // An interface is never reached through BaseType, so the walk is skipped for
                    // one; for a class, assignability puts objectType on the base chain and the
                    // loop ends.
                    while (!objectType.IsInterface && type != objectType)
                    {
                        type = type.BaseType;
                        level++;
                    }

                    return level;
                })
                .FirstOrDefault();

            return obj != null;
        }

        private static ConstructorInfo GetConstructor(Type type)
        {
            var ctors = type.GetConstructors(FullAccessBindingFlags);
            if (ctors.Length != 1)
            {
                throw new InvalidTypeException("Ein BuchungProvider muss genau einen Konstruktor haben");
            }

            return ctors[0];
        }

        /// <summary>
        /// A type qualifies when it is concrete, T does not implement IArtikelbuchung, and it
        /// either implements IBuchungProvider&lt;T&gt; directly or is a generic
        /// IBuchungProvider&lt;&gt; that CanCreateFrom accepts for T. No provider is ever returned
        /// for IArtikelbuchung types.
        /// </summary>
        internal static bool IsSuitableType<T>(Type type)
            where T : Buchung, new()
            => !type.IsAbstract &&
                !typeof(T).Implements<IArtikelbuchung>() &&
                (type.Implements<IBuchungProvider<T>>() ||
                type.IsGenericType && ImplementsIBuchungProvider(type) && CanCreateFrom<T>(type));

        private static bool ImplementsIBuchungProvider(Type type) => type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IBuchungProvider<>));

        /// <summary>
        /// A generic parameter's BaseType is its class constraint, Buchung for
        /// JahresergebnisBuchungProvider&lt;&gt;; Single throws for types with several type
        /// parameters.
        /// </summary>
        private static bool CanCreateFrom<T>(Type inputType)
            => typeof(T).Implements(inputType.GetTypeInfo().GenericTypeParameters.Single().BaseType);
    }

    internal class JahresergebnisBuchungProvider<T> : IBuchungProvider<T>
        where T : Buchung, new()
    {
        private readonly IBuchungCache<T> cache;

        protected readonly DataRepository<Kostenart> kostenartRepository;
        protected readonly DataRepository<Kostenstelle> kostenstelleRepository;
        private readonly DataRepository<Kostenträger> kostenträgerRepository;
        private readonly DataRepository<Projekt> projektRepository;

        protected const int id = -461794023;

        public JahresergebnisBuchungProvider(
            DataRepository<Kostenart> kostenartRepository,
            DataRepository<Kostenstelle> kostenstelleRepository,
            DataRepository<Kostenträger> kostenträgerRepository,
            DataRepository<Projekt> projektRepository,
            IBuchungCache<T> cache)
        {
            this.kostenartRepository = kostenartRepository;
            this.kostenstelleRepository = kostenstelleRepository;
            this.kostenträgerRepository = kostenträgerRepository;
            this.projektRepository = projektRepository;
            this.cache = cache ?? throw new ArgumentNullException(nameof(cache));
        }

        /// <summary>
        /// Returns null when either setting is missing or a non-admin lacks rights on them. The
        /// first BaseObjectContainer in args is used, otherwise one is built from the repositories.
        /// The result is lazy, so bookings and their Buchungsdatum are created anew on each
        /// enumeration.
        /// </summary>
        public virtual IEnumerable<T> GetBuchungen(params object[] args)
        {
            var (kostenartId, kostenstelleId) = SettingsProvider<Controlling.Settings>.Default.Jahresergebnis;
            var currentPerson = PersonProvider.CurrentPerson;

            if (kostenartId == null ||
                kostenstelleId == null)
            {
                return null;
            }

            var bocSupplied = args.OfType<BaseObjectContainer>().Any();
            var baseObjectContainer = bocSupplied
                ? args.OfType<BaseObjectContainer>().First()
                : new BaseObjectContainer(this.kostenartRepository, this.kostenstelleRepository, this.kostenträgerRepository, this.projektRepository);

            //Permissions checken.
            if (!currentPerson.IsAdmin)
            {
                // Wenn für die in den Einstellungen gesetzte Kostenart oder Kostenstelle keine Buchungsrechte bestehen, dann breche ab!
                var k = baseObjectContainer.Kostenarts[kostenartId.Value];
                var s = baseObjectContainer.Kostenstelles[kostenstelleId.Value];

                // Being denied on either object refuses access; otherwise full access on the
                // Kostenart suffices, and without it the person needs IsAllowed on the Kostenart
                // plus full access or responsibility on the Kostenstelle.
                if (k.IsDenied(currentPerson) ||
                    s.IsDenied(currentPerson) ||
                    (!k.HasVollzugriff(currentPerson) &&
                    (!k.IsAllowed(currentPerson, false) || !s.HasVollzugriffOrResponsible(currentPerson))))
                {
                    return null;
                }
            }

            var yearBetrags = this.GetYearBetrags(baseObjectContainer);

            // A supplied container's entries are used as they are; only with a fresh container are
            // entries lacking Nummer and Name filled in from the database.
            var kA = bocSupplied ? baseObjectContainer.Kostenarts[kostenartId.Value] : this.GetKostenart(baseObjectContainer);
            var kS = bocSupplied ? baseObjectContainer.Kostenstelles[kostenstelleId.Value] : this.GetKostenstelle(baseObjectContainer);

            // Only these exact types are handled, each built as its Jahresergebnis subclass and
            // cast to T; any other T, subclasses included, gets ArgumentOutOfRangeException.
            if (typeof(T) == typeof(Istbuchung))
            {
                return yearBetrags.Select(e => GetBuchung<JahresergebnisIstbuchung>(e, kA, kS) as T);
            }

            if (typeof(T) == typeof(Planbuchung))
            {
                return yearBetrags.Select(e => GetBuchung<JahresergebnisPlanbuchung>(e, kA, kS) as T);
            }

            if (typeof(T) == typeof(Forecastbuchung))
            {
                return yearBetrags.Select(e => GetBuchung<JahresergebnisForecastbuchung>(e, kA, kS) as T);
            }

            throw new ArgumentOutOfRangeException(nameof(T));
        }

        /// <summary>
        /// Kostenart Ids whose Bilanzposition group is Aktiva or Passiva form the filter handed to
        /// the cache's Sum, keyed by booking year. The per-year total b is stored negated, so 180
        /// becomes -180, and zero results are dropped.
        /// </summary>
        protected ParallelQuery<YearBetrag> GetYearBetrags(BaseObjectContainer baseObjectContainer)
        {
            var kostenartIds = new HashSet<int>(baseObjectContainer.Kostenarts.Where(k => k.Value.Bilanzposition.Gruppe == BilanzpositionBase.Bilanzgruppe.Aktiva || k.Value.Bilanzposition.Gruppe == BilanzpositionBase.Bilanzgruppe.Passiva).Select(k => k.Key));

            return cache
                .Sum(e => kostenartIds.Contains(e.KostenartId), b => b.Periode.Year, (k, b) => new YearBetrag { Betrag = -b, Year = k })
                .Where(e => e.Betrag != decimal.Zero);
        }

        /// <summary>
        /// Throws InvalidOperationException when no Kostenart is configured. An entry with Nummer
        /// and Name both null counts as not loaded. Five fields are then read without permission
        /// checks and including deleted rows, and written onto that same container object, so other
        /// readers of the container see them. Single throws unless exactly one row matches.
        /// </summary>
        protected Kostenart GetKostenart(BaseObjectContainer objectContainer)
        {
            var (kostenartId, kostenstelleId) = SettingsProvider<Controlling.Settings>.Default.Jahresergebnis;

            if (kostenartId == null)
            {
                throw new InvalidOperationException("Es ist keine Kostenart für das automatisch errechnete Jahresergebnis konfiguriert.");
            }

            var k = objectContainer.Kostenarts[kostenartId.Value];

            if (k.Nummer == null && k.Name == null)
            {
                //Die Daten sind nicht im Container, also aus der DB holen.
                //Wichtig hier: WithoutPermissions und alle inkusive Papierkorb holen.
                //Denn wir brauchen nur die Eigenschaften um das Obj. zu rechnen. Nicht aber, um es zu verwenden.
                var daten = this.kostenartRepository
                    .AllWithoutPermissions(DeletedScope.All)
                    .WithId(SettingsProvider<Controlling.Settings>.Default.Jahresergebnis.Item1.Value)
                    .Select(x => new
                    {
                        x.Artikelplanung,
                        x.Kostenträgerrelevanz,
                        x.Name,
                        x.Nummer,
                        x.ZentralePlanung,
                    })
                    .Single();

                k.Artikelplanung = daten.Artikelplanung;
                k.Kostenträgerrelevanz = daten.Kostenträgerrelevanz;
                k.Nummer = daten.Nummer;
                k.Name = daten.Name;
                k.ZentralePlanung = daten.ZentralePlanung;
            }

            return k;
        }

        /// <summary>
        /// Works like GetKostenart for the configured Kostenstelle, copying its lock flags, Name
        /// and Nummer.
        /// </summary>
        protected Kostenstelle GetKostenstelle(BaseObjectContainer objectContainer)
        {
            var (kostenartId, kostenstelleId) = SettingsProvider<Controlling.Settings>.Default.Jahresergebnis;

            if (kostenstelleId == null)
            {
                throw new InvalidOperationException("Es ist keine Kostenstelle für das automatisch errechnete Jahresergebnis konfiguriert.");
            }

            var k = objectContainer.Kostenstelles[kostenstelleId.Value];

            if (k.Nummer == null && k.Name == null)
            {
                //Die Daten sind nicht im Container, also aus der DB holen.
                //Wichtig hier: WithoutPermissions und alle inkusive Papierkorb holen.
                //Denn wir brauchen nur die Eigenschaften um das Obj. zu rechnen. Nicht aber, um es zu verwenden.
                var daten = this.kostenstelleRepository
                    .AllWithoutPermissions(DeletedScope.All)
                    .WithId(SettingsProvider<Controlling.Settings>.Default.Jahresergebnis.Item2.Value)
                    .Select(x => new
                    {
                        x.Buchungssperre,
                        x.Name,
                        x.Nummer,
                        x.Planungssperre,
                    })
                    .Single();

                k.Buchungssperre = daten.Buchungssperre;
                k.Nummer = daten.Nummer;
                k.Name = daten.Name;
                k.Planungssperre = daten.Planungssperre;
            }

            return k;
        }

        protected class YearBetrag
        {
            public int Year { get; set; }

            public decimal Betrag { get; set; }
        }

        /// <summary>
        /// Builds one year's booking with no Kostenträger or Projekt, empty attachments and tags
        /// and NBFinanz Ignorieren; it reads the setting Ids with .Value, relying on GetBuchungen's
        /// null check.
        /// </summary>
        protected static TBuchung GetBuchung<TBuchung>(YearBetrag e, Kostenart kostenart, Kostenstelle kostenstelle)
            where TBuchung : Buchung, new()
        {
            // Id is id minus the year, giving each year its own negative Id, e.g. -461796046 for
            // 2023; Periode is 1 December of that year.
            var buchung = new TBuchung
            {
                Id = JahresergebnisBuchungProvider<T>.id - e.Year,
                Text = "Automatisch errechnetes Jahresergebnis",
                Betrag = e.Betrag,
                Periode = new DateTime(e.Year, 12, 1),
                KostenartId = SettingsProvider<Controlling.Settings>.Default.Jahresergebnis.Item1.Value,
                Kostenart = kostenart,
                KostenstelleId = SettingsProvider<Controlling.Settings>.Default.Jahresergebnis.Item2.Value,
                Kostenstelle = kostenstelle,
                KostenträgerId = null,
                Kostenträger = null,
                ProjektId = null,
                Projekt = null,
                Attached = new Attachment.AttachmentList
                {
                    Files = new Attachment.File[0],
                    Tasks = new Attachment.Task[0],
                },
                NBFinanz = NBFinanz.Ignorieren,
                Tags = new HashSet<Tag>(),
            };

            // Only an Istbuchung gets a Buchungsdatum, the local time at which it is built.
            if (buchung is Istbuchung istbuchung)
            {
                istbuchung.Buchungsdatum = DateTime.Now;
            }

            return buchung;
        }
    }

    /// <summary>
    /// GetBuchung creates this for Istbuchung results; the two classes below do the same for
    /// Planbuchung and Forecastbuchung.
    /// </summary>
    internal class JahresergebnisIstbuchung : Istbuchung
    {
    }

    internal class JahresergebnisPlanbuchung : Planbuchung
    {
    }

    internal class JahresergebnisForecastbuchung : Forecastbuchung
    {
    }
}
