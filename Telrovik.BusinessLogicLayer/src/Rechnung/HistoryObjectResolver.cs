using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Historization;
using Telrovik.Repository;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    /// <summary>
    /// Resolver, der einen für den Nachrichtendialog angezeigten Wert einer Objekteigenschaft liefert.
    /// </summary>
    internal class HistoryObjectResolver
    {
        /// <summary>
        /// Each lookup table is loaded from its repository at most once per resolver instance, on
        /// first use, and only non-deleted rows are included.
        /// </summary>
        private readonly Lazy<IDictionary<int, KostenartListDto>> kostenarts;
        private readonly Lazy<IDictionary<int, KostenstelleListDto>> kostenstelles;
        private readonly Lazy<IDictionary<int, KostenträgerListDto>> kostenträgers;
        private readonly Lazy<IDictionary<int, ProjektListDto>> projekts;
        private readonly Lazy<IDictionary<int, PersonListDto>> people;
        private readonly Lazy<IDictionary<int, SteuerschlüsselDto>> steuerschlüssel;
        private readonly Lazy<IDictionary<int, string>> tags;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryObjectResolver" /> class.
        /// </summary>
        /// <param name="repositoryProvider">Repository-Provider, über den auf die Repositories der benötigten Geschäftsobjekte zugegriffen werden kann.</param>
        public HistoryObjectResolver(RepositoryProvider repositoryProvider)
        {
            // The sources are only created here; no repository is queried until a value of that
            // kind is actually resolved.
            kostenarts = createSource<Kostenart, KostenartListDto>();
            kostenstelles = createSource<Kostenstelle, KostenstelleListDto>();
            kostenträgers = createSource<Kostenträger, KostenträgerListDto>();
            projekts = createSource<Projekt, ProjektListDto>();
            people = createSource<DataModels.Staff.Person, PersonListDto>();
            steuerschlüssel = createSource<DataModels.Controlling.Finanzcontrolling.Steuerschlüssel, SteuerschlüsselDto>();
            tags = new Lazy<IDictionary<int, string>>(
                () => repositoryProvider.GetPermissiveRepository<Tag>().All(DeletedScope.Exclude).ToDictionary(t => t.Id, t => t.Name));

            // Local factory shared by all DTO-backed sources: entities are mapped to their list
            // DTO and keyed by Id, so a duplicate Id would make ToDictionary throw on first
            // access.
            Lazy<IDictionary<int, TDto>> createSource<TEntity, TDto>()
                where TEntity : DataModels.Base.Minimal
                where TDto : BusinessObjects.Common.MinimalDto
            {
                return new Lazy<IDictionary<int, TDto>>(
                    () => repositoryProvider.GetPermissiveRepository<TEntity>().All(DeletedScope.Exclude).ToList<TDto>().ToDictionary(o => o.Id));
            }
        }

        /// <summary>
        /// Liefert den anzuzeigenden Wert einer Eigenschaft.
        /// </summary>
        /// <param name="propertyName">Der Name der Eigenschaft (wie in der Historie) inkl. eventuellem Nummeraufteilungsnummer-Präfix.</param>
        /// <param name="recordValues">Einträge (Eigenschaftsname / Wert) mit den geänderten Werten des Historieneintrags, die zusätzlich zu den Werten der aktuellen Datensatzfassung benutzt werden sollen.</param>
        public object ResolveValue(string propertyName, IDictionary<string, object> recordValues)
        {
            // The indexer throws KeyNotFoundException if the history entry has no value for this
            // name; callers must pass only names present in recordValues.
            object value = recordValues[propertyName];

            if (value == null)
                return null;

            // List properties go to ResolveValues with the raw value; scalar ones need the
            // companion "...Id" entry, so they receive the whole record.
            bool isList = historyObjectRechnungListProperties.Contains(propertyName);
            return isList ? ResolveValues(propertyName, value) : ResolveSingleValue(propertyName, recordValues);
        }

        /// <summary>
        /// Liefert den anzuzeigenden Wert einer skalaren Eigenschaft.
        /// </summary>
        /// <param name="propertyName">Der Name der Eigenschaft (wie in der Historie) inkl. eventuellem Nummeraufteilungsnummer-Präfix.</param>
        /// <param name="recordValues">Einträge (Eigenschaftsname / Wert) mit den geänderten Werten des Historieneintrags, die zusätzlich zu den Werten der aktuellen Datensatzfassung benutzt werden sollen.</param>
        private object ResolveSingleValue(string propertyName, IDictionary<string, object> recordValues)
        {
            // The scalar id is read from the companion entry "<propertyName>Id", e.g. "Projekt"
            // reads "ProjektId"; the cast throws if that entry is missing or null.
            int id = (int)recordValues[$"{propertyName}Id"];

            switch (propertyName)
            {
                case "Kostenart":
                    return resolve(kostenarts);
                // Abteilung and Kostenstelle share the Kostenstelle lookup table.
                case "Abteilung":
                case "Kostenstelle":
                    return resolve(kostenstelles);
                case "Kostenträger":
                    return resolve(kostenträgers);
                case "Projekt":
                    return resolve(projekts);
                case "Steuerschlüssel":
                    return resolve(steuerschlüssel);
                case "Verantwortlicher":
                    return resolve(people);
                // Only the names listed above are supported; any other reference property throws
                // instead of being shown unresolved.
                default:
                    throw new ArgumentOutOfRangeException(nameof(propertyName));
            }

            // If the id is not in the table (for example a deleted object, since deleted rows are
            // excluded), the raw history value is returned instead of failing.
            object resolve<T>(Lazy<IDictionary<int, T>> source)
            {
                return source.Value.TryGetValue(id, out var o) ? o : recordValues[propertyName];
            }
        }

        /// <summary>
        /// Liefert den anzuzeigenden Wert einer Eigenschaft vom Typ <see cref="IEnumerable" />.
        /// </summary>
        /// <param name="propertyName">Der Name der Eigenschaft (wie in der Historie) inkl. eventuellem Nummeraufteilungsnummer-Präfix.</param>
        /// <param name="value">Aktueller Wert der Eigenschaft.</param>
        private IEnumerable ResolveValues(string propertyName, object value)
        {
            IEnumerable list = (IEnumerable)value;

            // Lists whose element type has mapped columns besides Id are value lists; they are
            // mapped to DTOs as a whole rather than looked up by id.
            if (historyObjectRechnungListNonReferenceProperties.Contains(propertyName))
            {
                if (list.TryMapList(out var dtos))
                    return (IEnumerable)dtos;

                throw new ArgumentOutOfRangeException(nameof(value), $"Für den Listenelementtyp {list.GetType().GetCollectionType().Name} gibt es keinen zugehörigen DTO-Typ.");
            }

            // All other list properties are expected to hold history list items carrying only an
            // Id.
            var items = (IEnumerable<HistoryRecordValue.ListItem>)list;
            var ids = items.Select(e => e.Id);

            // Tags is the only reference list supported; its elements resolve to tag names.
            if (propertyName == "Tags")
                return resolve(tags).ToArray();

            throw new ArgumentOutOfRangeException(nameof(propertyName));

            // Unlike the scalar lookup there is no fallback here: an id missing from the table,
            // such as a deleted tag, makes the indexer throw.
            IEnumerable<T> resolve<T>(Lazy<IDictionary<int, T>> source)
            {
                return ids.Select(id => source.Value[id]).ToArray();
            }
        }

        /// <summary>
        /// Liefert ein Wert, der angibt, ob die angegebene Eigenschaft als Referenzeigenschaft für die Historie behandelt wird.
        /// </summary>
        /// <param name="propertyName">Der Eigenschaftsname.</param>
        /// <param name="isAufteilung"><c>true</c>, wenn sich die Eigenschaft auf ein <see cref="Aufteilung" />sobjekt bezieht, andernfalls <c>false</c>.</param>
        public static bool IsObjectProperty(string propertyName, bool isAufteilung)
        {
            return (isAufteilung ? historyObjectAufteilungProperties : historyObjectRechnungProperties).Contains(propertyName);
        }

        /// <summary>
        /// These name sets are computed once by reflection when the type is first used and are
        /// reused by every instance.
        /// </summary>
        private static readonly IEnumerable<string> historyObjectRechnungProperties =
            GetHistoryObjectProperties<DataModels.Rechnung.Rechnung, RechnungDto>().ToArray();

        private static readonly IEnumerable<string> historyObjectAufteilungProperties =
            GetHistoryObjectProperties<DataModels.Rechnung.Aufteilung, AufteilungDto>().ToArray();

        /// <summary>
        /// Subset of the Rechnung reference properties whose entity property type is a collection.
        /// </summary>
        private static readonly IEnumerable<string> historyObjectRechnungListProperties =
            historyObjectRechnungProperties.Where(
                p => typeof(DataModels.Rechnung.Rechnung).GetProperty(p).PropertyType.GetCollectionType() != null).ToArray();

        /// <summary>
        /// A list counts as non-reference when its element type has at least one property other
        /// than Id marked with ColumnAttribute.
        /// </summary>
        private static readonly IEnumerable<string> historyObjectRechnungListNonReferenceProperties =
            historyObjectRechnungListProperties.Where(p => typeof(DataModels.Rechnung.Rechnung).GetProperty(p).PropertyType
                .GetCollectionType()
                .GetProperties()
                .Any(q => q.Name != "Id" && q
                    .CustomAttributes
                    .Any(a => a.AttributeType == typeof(ColumnAttribute)))).ToArray();

        /// <summary>
        /// Liefert die Namen der Eigenschaften des Entitätstyps bzw. Aufteilungstyps, die als Referenzeigenschaften für die Historie behandelt werden.
        /// </summary>
        private static IEnumerable<string> GetHistoryObjectProperties<TEntity, TDto>()
        {
            // Nullable property types are unwrapped so that, for example, int? and int compare as
            // the same type.
            Dictionary<string, Type> dtoProperties = typeof(TDto).GetProperties().ToDictionary(p => p.Name, p => GetUnderlyingType(p.PropertyType));

            // Properties ending in "Id" are skipped, and only properties that also exist on the
            // DTO by name are considered.
            foreach (var entityProperty in
                from p in typeof(TEntity).GetProperties()
                where !p.Name.EndsWith("Id") && dtoProperties.ContainsKey(p.Name)
                select p)
            {
                Type entityPropertyType = GetUnderlyingType(entityProperty.PropertyType);
                Type elementType = entityPropertyType.GetCollectionType();

                // For collections the element type is tested, so a list of entities counts as a
                // reference property just like a single entity.
                if (elementType != null)
                    entityPropertyType = elementType;

                // Strings are excluded because string implements IEnumerable<char>; only class
                // types that are neither primitive nor enumerable qualify.
                if (!entityPropertyType.IsPrimitiveType() && entityPropertyType.IsClass && entityPropertyType.GetInterface("IEnumerable`1") == null)
                    yield return entityProperty.Name;
            }
        }

        /// <summary>
        /// Liefert den zugrundeliegenden (non-nullable) Typ eines gegebenen Eigenschaftstyps.
        /// </summary>
        private static Type GetUnderlyingType(Type type)
        {
            return Nullable.GetUnderlyingType(type) ?? type;
        }
    }
}
