/*
 * Hands out one cached repository per entity type and chooses the repository class from a set of
 * candidate types marked with ProvidedRepositoryAttribute. The public constructors gather the
 * candidates once from the types exported under the contract "RepositoryProvider" in the
 * application catalog. The internal constructor reads each candidate's attributes into
 * availableTypes. GetDataRepository and GetPermissiveRepository each check their own cache and
 * otherwise call a virtual factory, which filters the candidates and breaks ties by inheritance
 * distance. When no candidate fits, the factory falls back to a plain instance.
 */
namespace Telrovik.Repository
{
    using Utils;
    using DataModels.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.ComponentModel.Composition.Hosting;

    /// <summary>
    /// Bietet Zugriff auf alle verfügbaren Repositorys
    /// </summary>
    public class RepositoryProvider
    {
        /// <summary>
        /// Maps each candidate repository type, which may be an open generic definition, to its
        /// ProvidedRepositoryAttribute instances; it is fixed at construction.
        /// </summary>
        private readonly IDictionary<Type, ProvidedRepositoryAttribute[]> availableTypes;

        /// <summary>
        /// Filled on the first call and reused by every later provider; it is written without
        /// locking, so two concurrent first calls may each scan the catalog.
        /// </summary>
        private static Type[] assemblyTypeCache;

        /// <summary>
        /// Erstellt Eine neue instanz der Repositoryklasse
        /// </summary>
        public RepositoryProvider() : this(GetAssemblyTypes()) { }

        /// <summary>
        /// Gets each export's reflected member and keeps only those whose first accessor is a Type,
        /// that is, exports declared on classes.
        /// </summary>
        private static Type[] GetAssemblyTypes() => assemblyTypeCache ??
            (assemblyTypeCache = new ApplicationCatalog()
                .Where(p => p.Exports("RepositoryProvider"))
                .SelectMany(p => p.ExportDefinitions)
                .Select(System.ComponentModel.Composition.ReflectionModel.ReflectionModelServices.GetExportingMember)
                .Select(e => e.GetAccessors()[0])
                .OfType<Type>()
                .ToArray());

        /// <summary>
        /// Erstellt Eine neue instanz der Repositoryklasse
        /// </summary>
        public RepositoryProvider(IEnumerable<Type> excludeTypes) : this(GetAssemblyTypes().Where(t => !excludeTypes.Contains(t)).ToArray()) { }

        /// <summary>
        /// Separate caches keep a data repository and a permissive repository for the same entity
        /// type apart.
        /// </summary>
        private readonly IDictionary<Type, PermissiveRepository> dataRepositories = new Dictionary<Type, PermissiveRepository>();
        private readonly IDictionary<Type, PermissiveRepository> permissiveRepositories = new Dictionary<Type, PermissiveRepository>();

        internal RepositoryProvider(params Type[] types)
        {
            // ToDictionary throws ArgumentException on duplicate types; a type without the
            // attribute maps to an empty array, so it is never chosen.
            this.availableTypes = types.ToDictionary(t => t, t => t.GetCustomAttributes<ProvidedRepositoryAttribute>().ToArray());
        }

        /// <summary>
        /// Erstellt eine Instanz eines Repositorys für einen Entitytypen
        /// </summary>
        /// <typeparam name="T">Der EntityTyp</typeparam>
        /// <returns>Ein Datenrepository für diesen Typ</returns>
        public DataRepository<T> GetDataRepository<T>() where T : EntityBase
        {
            // Creates the repository on the first request; later calls for the same T return that
            // same instance.
            if (!this.dataRepositories.TryGetValue(typeof(T), out PermissiveRepository repository))
            {
                repository = this.CreateDataRepository<T>();
                this.dataRepositories.Add(typeof(T), repository);
            }

            // The cast holds because only this method fills dataRepositories, always with a
            // DataRepository<T> for the T it is keyed by.
            return (DataRepository<T>)repository;
        }

        /// <summary>
        /// Erstellt eine Instanz eines Repositorys für einen Entitytypen
        /// </summary>
        /// <typeparam name="T">Der EntityTyp</typeparam>
        /// <returns>Ein Datenrepository für diesen Typ</returns>
        public PermissiveRepository<T> GetPermissiveRepository<T>() where T : Minimal
        {
            if (!permissiveRepositories.TryGetValue(typeof(T), out PermissiveRepository repository))
            {
                repository = CreatePermissiveRepository<T>();
                permissiveRepositories.Add(typeof(T), repository);
            }

            return (PermissiveRepository<T>)repository;
        }

        /// <summary>
        /// Erstellt eine Instanz eines Repositorys für einen Entitytypen
        /// </summary>
        /// <typeparam name="T">Der EntityTyp</typeparam>
        /// <returns>Ein Datenrepository für diesen Typ</returns>
        protected virtual DataRepository<T> CreateDataRepository<T>() where T : EntityBase =>
            this.CreateRepository<DataRepository<T>, T>();

        /// <summary>
        /// Erstellt eine Instanz eines Repositorys für einen Entitytypen
        /// </summary>
        /// <typeparam name="T">Der EntityTyp</typeparam>
        /// <returns>Ein Datenrepository für diesen Typ</returns>
        protected virtual PermissiveRepository<T> CreatePermissiveRepository<T>() where T : Minimal =>
            this.CreateRepository<PermissiveRepository<T>, T>();

        /// <summary>
        /// Builds the repository for TEntity from the candidates that match it, or a parameterless
        /// TRepository when none do. It throws when more than one candidate stays after the
        /// tie-break.
        /// </summary>
        private TRepository CreateRepository<TRepository, TEntity>()
            where TRepository : PermissiveRepository<TEntity>, new()
            where TEntity : Minimal
        {
            // Keeps the types whose attribute matches TEntity and whose repository kind fits
            // TRepository; open generic definitions are closed over TEntity so that activation
            // gets a concrete type.
            Type[] useableTypes = this.availableTypes
                .Where(t => t.Value.Any(v => v.IsMatch(typeof(TEntity))) && IsRepository<TRepository, TEntity>(t.Key))
                .Select(t => t.Key.IsGenericTypeDefinition ? t.Key.MakeGenericType(typeof(TEntity)) : t.Key)
                .ToArray();

            // Ties are broken by keeping every type with the greatest AssemblyUtils.GetDistance to
            // PermissiveRepository<TEntity>, and several types may share that distance.
            if (useableTypes.Length > 1)
            {
                var typesWithDistance = useableTypes.Select(t => new { Type = t, Distance = AssemblyUtils.GetDistance(t, typeof(PermissiveRepository<TEntity>)) }).ToArray();
                var maxDistance = typesWithDistance.Max(t => t.Distance);
                useableTypes = typesWithDistance.Where(t => t.Distance == maxDistance).Select(t => t.Type).ToArray();
            }

            if (useableTypes.Length > 1)
            {
                throw new InvalidOperationException(
                    "Es existieren mehr als ein mittels ProvidedRepositoryAttribute bereitgestelltes Repository, das in Betracht gezogen würde.");
            }
            // A chosen type is created through its parameterless constructor; the cast relies on
            // IsRepository having matched it against TRepository.
            return useableTypes.Length == 1
                ? (TRepository)Activator.CreateInstance(useableTypes[0])
                : new TRepository();
        }

        /// <summary>
        /// Decides whether type can serve as TRepository. For data repositories, an open generic is
        /// closed only when TEntity derives from EntityBase, and then assignability is tested. For
        /// permissive repositories, any open generic is closed and data repositories are excluded,
        /// so a permissive request never gets one. Any other TRepository throws.
        /// </summary>
        protected static bool IsRepository<TRepository, TEntity>(Type type)
            where TRepository : PermissiveRepository<TEntity>
            where TEntity : Minimal
        {
            if (AssemblyUtils.ImplementsGenericType(typeof(TRepository), typeof(DataRepository<>)))
            {
                if (type.IsGenericTypeDefinition
                    && AssemblyUtils.Implements<EntityBase>(typeof(TEntity)))
                {
                    type = type.MakeGenericType(typeof(TEntity));
                }

                return typeof(TRepository).IsAssignableFrom(type);
            }

            if (AssemblyUtils.ImplementsGenericType(typeof(TRepository), typeof(PermissiveRepository<>)))
            {
                if (type.IsGenericTypeDefinition)
                {
                    // MakeGenericType throws ArgumentException if the definition's arity is not
                    // one or if TEntity breaks its constraints.
                    type = type.MakeGenericType(typeof(TEntity));
                }

                return !AssemblyUtils.ImplementsGenericType(type, typeof(DataRepository<>))
                    && AssemblyUtils.Implements<TRepository>(type);
            }

            throw new ArgumentOutOfRangeException();
        }

        private static readonly IDictionary<Type, ProvidedRepositoryAttribute[]> assemblyTypes = typeof(RepositoryProvider).Assembly.GetTypes()
            .Where(t => t.CustomAttributes.Any(a => a.AttributeType == typeof(ProvidedRepositoryAttribute)) && typeof(PermissiveRepository).IsAssignableFrom(t))
            .ToDictionary(t => t, t => t.GetCustomAttributes<ProvidedRepositoryAttribute>().ToArray());
    }
}
