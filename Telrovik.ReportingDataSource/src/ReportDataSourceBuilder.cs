using Telrovik.DataModels.Base;
using Telrovik.Repository;
using Telrovik.ReportingDataSource.Helpers;
using Telrovik.Utils;
using Telrovik.Utils.AnonymousTypes;
using Telrovik.Utils.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.Infrastructure;
using System.Collections;
using System.Collections.Concurrent;
using Telrovik.ReportingDataSource.Attributes;
using DelegateDecompiler;
using System.Reflection;
using Telrovik.DataAccessLayer.Helpers;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel;

namespace Telrovik.ReportingDataSource
{
    public partial class ReportDataSourceBuilder<T> : ReportDataSourceBuilder
        where T : EntityBase
    {
        private static readonly DataRepository genericRepository = new DataRepository();
        private readonly Type sourceType;
        private readonly RepositoryProvider repositoryProvider;
        /// <summary>
        /// Report parameters, handed to ExpressionBuilder when parsing the query string and
        /// substituted into calculated-column expressions by ReplaceParameters.
        /// </summary>
        private readonly IDictionary<string, object> parameters;
        /// <summary>
        /// Used only by repositories that implement IProvidesReportData, which receive it with the
        /// table properties.
        /// </summary>
        private readonly IDictionary<string, object> reportItems;
        private readonly DataSourceReader dataSource;
        private readonly DataTable table;
        /// <summary>
        /// Looked up by table name in the constructor; supplies group fields, columns, relation
        /// paths and per-table Query/Sort properties.
        /// </summary>
        private readonly TableMetadata tableMetadata;

        private bool IsGrouping => tableMetadata.IsGrouping;

        public const string DataSourceParameterProperty = "DataSourceParameter";

        /// <summary>
        /// Open generic method definitions resolved once per closed builder type; each query closes
        /// them over its own element type.
        /// </summary>
        private static readonly MethodInfo decompileMethod;

        private static readonly MethodInfo asDbQueryMethod;

        /// <summary>
        /// Maps a source or entity type to the row type generated for it, so repeated builds and
        /// nested navigation types reuse one generated type.
        /// </summary>
        private readonly IDictionary<Type, Type> anonymousTypes;

        static ReportDataSourceBuilder()
        {
            // The null receiver only selects the overload; nothing here runs against a query.
            decompileMethod = AssemblyUtils.GetGenericMethod(() => ((IQueryable<object>)null).Decompile());
            asDbQueryMethod = AssemblyUtils.GetGenericMethod(() => ((IQueryable<object>)null).AsDbQuery());
        }

        private IEnumerable<string> GroupPropertyPaths => tableMetadata.GroupFields;

        /// <summary>
        /// True when a child relation links on a column named GruppeId; grouped rows then get an
        /// Items property holding the group's rows.
        /// </summary>
        private bool HasGroupItems => table.ChildRelations.OfType<DataRelation>()
            .Any(r => r.ChildColumns.Any(c => c.ColumnName == "GruppeId"));

        internal ReportDataSourceBuilder(DataSourceReader reader, string tableName, IDictionary<string, object> parameters, IDictionary<string, object> reportItems, Type sourceType = null, IDictionary<Type, Type> anonymousTypes = null, RepositoryProvider repositoryProvider = null)
        {
            dataSource = reader;
            // Single throws unless exactly one table has this name, and the metadata indexer needs
            // an entry for it.
            table = this.dataSource.Tables.Single(t => t.TableName == tableName);
            tableMetadata = dataSource.TablesMetadata[table.TableName];
            this.parameters = parameters;
            this.repositoryProvider = repositoryProvider ?? new RepositoryProvider();
            this.sourceType = sourceType ?? typeof(T);
            this.anonymousTypes = anonymousTypes ?? new Dictionary<Type, Type>();
            this.reportItems = reportItems;
        }

        public override IQueryable BuildQuery(bool splitUnion = false)
        {
            var genericQueryMethod = AssemblyUtils.GetGenericMethod(() => GetQuery<EntityBase>(null));
            // Builds one query per database type of T by closing GetQuery over that type through
            // reflection, all with the same query string.
            var queries = Helpers.TypeExtensions.GetDatabaseTypes(typeof(T)).Select(t => (IQueryable)genericQueryMethod.MakeGenericMethod(t).Invoke(this, [GetQueryString()])).ToArray();

            // Several queries need a shared generated type deriving from SplitUnionType or
            // UnionType so they can be unioned. A single grouping query keeps its own element
            // type, because grouping projects it later. Otherwise a generated type deriving from
            // object is used.
            var baseType = queries.Count() > 1
                ? splitUnion ? GetBaseType<SplitUnionType>() : GetBaseType<UnionType>()
                : IsGrouping ? queries.First().ElementType : GetBaseType<object>();

            var query = Union(baseType, queries);

            // Grouping runs after the union, so rows of every database type are grouped together.
            if (IsGrouping)
                query = (IQueryable)AssemblyUtils.GetGenericMethod(() => GetGroupedQuery((IQueryable<EntityBase>)null)).MakeGenericMethod(query.ElementType).Invoke(this, [query]);

            query = AsDbQuery(query);

            query = Decompile(query);

            var sortingString = GetSortingString();

            if (!string.IsNullOrEmpty(sortingString))
                query = (IQueryable)AssemblyUtils.GetGenericMethod(() => GetSortedQuery((IQueryable<EntityBase>)null, null)).MakeGenericMethod(query.ElementType).Invoke(null, [ query, sortingString ]);

            return query;
        }

        private static IQueryable Decompile(IQueryable query)
        {
            return (IQueryable)decompileMethod.MakeGenericMethod(query.ElementType).Invoke(null, [query]);
        }

        private static IQueryable AsDbQuery(IQueryable query)
        {
            return (IQueryable)asDbQueryMethod.MakeGenericMethod(query.ElementType).Invoke(null, [query]);
        }

        /// <summary>
        /// Table-level metadata wins over data-source-level metadata; null means no filter.
        /// </summary>
        private string GetQueryString()
        {
            if (tableMetadata.Properties.ContainsKey(nameof(DataSourceParameterAttribute.Query)))
                return (string)tableMetadata.Properties[nameof(DataSourceParameterAttribute.Query)];

            if (dataSource.Metadata.ContainsKey(nameof(DataSourceParameterAttribute.Query)))
                return (string)dataSource.Metadata[nameof(DataSourceParameterAttribute.Query)];

            return null;
        }

        /// <summary>
        /// With a query string, the string is parsed into a predicate. Repositories implementing
        /// IProvidesReportData build the data themselves from it and the table properties; others
        /// are filtered with Where. Without a string, any other repository must be a
        /// PermissiveRepository of TQuery for the All call.
        /// </summary>
        private IQueryable GetQuery<TQuery>(string queryString)
            where TQuery : EntityBase
        {

            var repository = repositoryProvider.GetDataRepository<TQuery>();

            if (!string.IsNullOrEmpty(queryString))
            {
                var expression = ExpressionBuilder.BuildExpression<TQuery>(queryString, parameters);
                
                return repository is IProvidesReportData<TQuery> reportRepository
                    ? reportRepository.GetDataForReport(expression, tableMetadata.Properties, repositoryProvider, reportItems)
                    : repository.Where(expression);
            }

            return repository is IProvidesReportData<TQuery> reportRepository2
                ? reportRepository2.GetDataForReport(tableMetadata.Properties, repositoryProvider, reportItems)
                : ((PermissiveRepository<TQuery>)repository).All();
        }

        /// <summary>
        /// When commonType is an entity type (GetBaseType fell back to the source type) no
        /// projection is possible, so only a single query is accepted.
        /// </summary>
        private IQueryable Union(Type commonType, params IQueryable[] queries)
        {
            if (commonType.Implements<EntityBase>())
            {
                if(queries.Length == 1)
                    return queries[0];
                else
                    throw new InvalidOperationException("Bei der automatischen Vereinigung können nur Eigenschaften verwendet werden, die nicht berechnet sind.");
            }

            var unionMethod = AssemblyUtils.GetGenericMethod(() => Queryable.Union((IQueryable<object>)null, (IEnumerable<object>)null)).MakeGenericMethod(commonType);

            // Each query is projected into commonType, then the projections are folded pairwise:
            // three queries give Union(Union(p1, p2), p3), and one query is returned as its
            // projection alone.
            return queries.Select(query =>
                   {
                       var param = Expression.Parameter(query.ElementType);

                       var propertyAssign = Expression.Lambda(GetNewExpression(param, commonType), param);

                       return AssemblyUtils.GetGenericMethod(() => Queryable.Select<object, object>(null, e => e)).MakeGenericMethod(query.ElementType, commonType).Invoke(null, [query, propertyAssign]) as IQueryable;
                   }
            ).Aggregate((q1, q2) => (IQueryable)unionMethod.Invoke(null, [ q1, q2 ]));
        }

        /// <summary>
        /// Relies on the generated type having exactly one constructor whose parameters follow the
        /// order of its properties; each argument is also bound to its property.
        /// </summary>
        private Expression GetNewExpression(Expression param, Type type)
        {
            var properties = type.GetProperties().Select(p => GetPropertyExpression(param, p));

            var constructor = type.GetConstructors().Single();

            return Expression.New(constructor, properties, type.GetProperties());
        }

        private Expression GetPropertyExpression(Expression param, PropertyInfo property)
        {
            // The type-name property records the full name of the source row type, so union rows
            // still tell which database type they came from.
            if (property.Name == TypeNameKey)
                return Expression.Constant(param.Type.FullName);

            // Outside grouping, a calculated column is inlined from its stored expression rather
            // than read from the row.
            if (!IsGrouping)
            {
                var column = tableMetadata.Columns.OfType<TableMetadata.ExpressionColumn>().FirstOrDefault(c => c.Name == property.Name);

                if (column != null)
                    return GetExpression(param.Type, column, param);
            }

            var propertyInfo = param.Type.GetProperty(property.Name);

            // Generic collections are projected element by element with Enumerable.Select into the
            // generated element type, recursing through GetNewExpression.
            if (property.PropertyType.Implements<IEnumerable>() && property.PropertyType.IsGenericType)
            {
                var entityType = propertyInfo.PropertyType.GenericTypeArguments.Single();
                var viewModelType = property.PropertyType.GenericTypeArguments.Single();

                var selectMethod = AssemblyUtils.GetGenericMethod(() => Enumerable.Select<object, object>(null, (Func<object, object>)null)).MakeGenericMethod(entityType, viewModelType);

                var newParam = Expression.Parameter(entityType);
                var propertyAssign = Expression.Lambda(GetNewExpression(newParam, viewModelType), newParam);

                return Expression.Call(null, selectMethod, Expression.Property(param, property.Name), propertyAssign);
            }
            else if (anonymousTypes.Any(t => t.Value == property.PropertyType))
            {
                // Navigation values with a generated type are built only when the source value is
                // non-null; otherwise the property stays null.
                return Expression.Condition(Expression.NotEqual(Expression.Property(param, property.Name), Expression.Constant(null, param.Type.GetProperty(property.Name).PropertyType)),
                                                GetNewExpression(Expression.Property(param, property.Name), property.PropertyType),
                                                Expression.Constant(null, property.PropertyType));
            }
            else if (property.Name.Contains("_") && propertyInfo == null)
            {
                // A name with underscores and no matching source property is a flattened path,
                // e.g. Customer_Name is read as param.Customer.Name.
                return ExpressionUtils.PropertyPath(param, property.Name.Replace('_', '.'));
            }

            return Expression.Property(param, property.Name);
        }

        private Type GetBaseType<TBase>() where TBase : class
        {
            // Types carrying this table's expression columns are not cached, since the cache key
            // is only the source type and another table could add other columns.
            var useCache = IsGrouping || !tableMetadata.Columns.OfType<TableMetadata.ExpressionColumn>().Any();

            if (useCache && anonymousTypes.ContainsKey(sourceType))
                return anonymousTypes[sourceType];

            // Candidate columns are the table's own plus those of child tables joined on GruppeId.
            var columns = table.Columns.OfType<DataColumn>().Union(table.ChildRelations.OfType<DataRelation>().Where(r => r.ChildColumns.Any(c => c.ColumnName == "GruppeId"))
                                                                   .SelectMany(r => r.ChildTable.Columns.OfType<DataColumn>()));

            // A property is kept when a column has its name, when it is a relation path, or, when
            // grouping, when it is a group field or is used by a calculated column.
            var properties = sourceType.GetProperties()
                .Where(p => columns.Any(c => c.ColumnName == p.Name)
                    || IsGrouping && GroupPropertyPaths.Contains(p.Name)
                    || tableMetadata.RelationPaths.Contains(p.Name)
                    || IsGrouping && tableMetadata.Columns.OfType<TableMetadata.ExpressionColumn>().Any(e => e.Properties.Contains(p.Name)));

            (string, Type) GetPathPropertyType(string path)
            {
                // Walks a dotted path from sourceType, unwrapping Nullable before each step; if
                // any step was nullable the final type is made nullable, e.g. a path through a
                // nullable struct yields a nullable leaf. The name is flattened, so A.B becomes
                // A_B.
                var parts = path.Split('.');
                var pathType = sourceType;
                var isNullable = false;

                foreach (var part in parts)
                {
                    var underlyingType = Nullable.GetUnderlyingType(pathType);

                    if (underlyingType != null)
                    {
                        isNullable = true;
                        pathType = underlyingType;
                    }

                    pathType = pathType.GetProperty(part).PropertyType;
                }

                if (isNullable)
                    pathType = typeof(Nullable<>).MakeGenericType(pathType);

                return (path.Replace('.', '_'), pathType);
            }

            (string, Type)[] additionalProperties = [(TypeNameKey, typeof(string))];

            // Grouping adds the dotted group paths as flattened properties; otherwise the
            // calculated columns are added with their declared names and types.
            if (IsGrouping)
                additionalProperties = additionalProperties.Concat(GroupPropertyPaths.Where(n => n.Contains('.')).Select(n => GetPathPropertyType(n)))
                                                           .ToArray();
            else
                additionalProperties = additionalProperties.Concat(tableMetadata.Columns.OfType<TableMetadata.ExpressionColumn>().Select(e => (e.Name, e.Type)))
                                                           .ToArray();

            var type = CreateAnonymousType<TBase>(properties, additionalProperties);

            // A null type means the properties cannot be copied, so the entity type itself is used
            // and Union accepts only one query.
            if (type == null)
                return sourceType;

            if (useCache)
                anonymousTypes.Add(sourceType, type);

            return type;
        }

        /// <summary>
        /// Used for navigation types; the DataSet table with the type's name decides which
        /// properties to keep: those with a column, or with a child relation whose name ends in an
        /// underscore and the property name.
        /// </summary>
        private Type GetAnonymousType(Type type)
        {
            if (anonymousTypes.ContainsKey(type))
                return anonymousTypes[type];

            var table = dataSource.DataSet.Tables[type.Name];

            var properties = type.GetProperties().Where(p => table.Columns.Contains(p.Name) || table.ChildRelations.OfType<DataRelation>().Any(r => r.RelationName.EndsWith("_" + p.Name)));

            var anonymousType = CreateAnonymousType<object>(properties);

            if (anonymousType == null)
                return type;

            // Cached unconditionally, unlike GetBaseType, because this type depends only on the
            // DataSet table.
            anonymousTypes.Add(type, anonymousType);

            return anonymousType;
        }

        private Type CreateAnonymousType<TBase>(IEnumerable<PropertyInfo> properties, params (string Name, Type Type)[] additionalProperties)
        {
            // Returns null if any property is read-only without ComputedAttribute, or is
            // NotMapped, since the generated type is filled by a constructor projection.
            if (properties.Any(p => (!p.CanWrite && p.GetCustomAttribute<ComputedAttribute>() == null) || p.GetCustomAttribute<NotMappedAttribute>() != null))
                return null;

            return AnonymousTypeUtils.CreateType(properties.ToPropertyDefinitions(p => p.Name, p => GetPropertyType(p.PropertyType))
                .Concat(additionalProperties.ToPropertyDefinitions(p => p.Name, p => p.Type)), baseType: typeof(TBase));
        }

        /// <summary>
        /// IEnumerable of X becomes IEnumerable of the type generated for X, recursively; string is
        /// not generic and so passes through unchanged.
        /// </summary>
        private Type GetPropertyType(Type type)
        {
            if (type.Implements<IEnumerable>() && type.IsGenericType)
            {
                var entityType = type.GenericTypeArguments.Single();
            
                return typeof(IEnumerable<>).MakeGenericType(GetPropertyType(entityType));
            }
            else if (type.Implements<Minimal>())
            {
                return GetAnonymousType(type);
            }

            return type;
        }

        /// <summary>
        /// Produces IGrouping rows and then projects each group into a flat generated type.
        /// </summary>
        private IQueryable GetGroupedQuery<TBase>(IQueryable<TBase> query)
        {
            return Select<TBase>(GroupBy(query));
        }

        /// <summary>
        /// Groups by the group fields. A dotted path is read from the flattened "A_B" property when
        /// the row type has one; the key properties are named that way too.
        /// </summary>
        private IQueryable GroupBy<TBase>(IQueryable<TBase> query)
        {
            var param = Expression.Parameter(typeof(TBase));
            var keys = GroupPropertyPaths.Select(path => (Name: path.Replace('.', '_'),
                Expression: typeof(TBase).GetProperty(path.Replace('.', '_')) != null ? param.Property(path.Replace('.', '_')) : ExpressionUtils.PropertyPath(param, path))).ToArray();
            var keyType = AnonymousTypeUtils.CreateType(keys.ToPropertyDefinitions(k => k.Name, k => k.Expression.Type),
                baseType: typeof(TBase).Implements<UnionType>() ? typeof(UnionType) : typeof(object));
            var keySelector = Expression.Lambda(Expression.New(keyType.GetConstructors().Single(), keys.Select(k => k.Expression), keyType.GetProperties()), param);

            return (IQueryable)AssemblyUtils.GetGenericMethod(() => Queryable.GroupBy((IQueryable<object>)null, (Expression<Func<object, object>>)null), typeof(TBase), keyType)
                .Invoke(null, [query, keySelector]);
        }

        private IQueryable Select<TItem>(IQueryable query)
        {
            // The first generic argument of IGrouping is the key type.
            var type = query.ElementType.GenericTypeArguments[0];
            // Union keys are not entities, so Id is only copied from the rows when the key is not
            // a UnionType.
            var groupTypeHasId = !typeof(UnionType).IsAssignableFrom(type);

            var properties = type.GetProperties();
            // A key made of a single int property is later used as the group's Id.
            var singleGroupIntegerProperty = properties.Length == 1 && properties[0].PropertyType == typeof(int)
                ? properties[0]
                : null;

            var columns = tableMetadata.Columns;
            // Plain (non-calculated) columns that TItem actually has become properties of the
            // group row.
            var typeProperties = typeof(TItem).GetProperties()
                .Where(p => (groupTypeHasId || p.Name != "Id") && columns.Where(c => !(c is TableMetadata.ExpressionColumn)).Select(c => c.Name).Contains(p.Name))
                .ToPropertyDefinitions(p => p.Name, p => p.PropertyType);

            // Adds __TypeName from the columns only if TItem did not already supply it.
            var typeNameProperties = columns.Where(c => c.Name == "__TypeName" && !typeProperties.Any(p => p.Name == "__TypeName"))
                .ToPropertyDefinitions(c => c.Name, c => c.Type);

            var selectProperties = columns.OfType<TableMetadata.ExpressionColumn>().ToPropertyDefinitions(p => p.Name, p => p.Type)
                .Union(typeProperties).Union(typeNameProperties);

            if (HasGroupItems)
                selectProperties = selectProperties.Union([new PropertyDefinition("Items", typeof(IEnumerable<TItem>))]);

            // Accepts the exact group path or the underscore-to-dot form, e.g. Order_Date matches
            // the group path Order.Date.
            bool IsGroupProperty(string propertyName)
            {
                var path = propertyName.Replace('_', '.');

                return GroupPropertyPaths.Contains(propertyName) || path != propertyName && GroupPropertyPaths.Contains(path);
            }

            var groupPropertyPaths = GroupPropertyPaths.ToArray();

            var param = Expression.Parameter(query.ElementType);

            // Items gets the group itself, group fields read from the key, __TypeName becomes the
            // constant name of T, and Id comes from a single int key. All other columns become
            // aggregates or first-row values via GetExpression.
            var expressions = selectProperties.Select(p =>
                              {
                                  if (p.Name == "Items")
                                      return param;

                                  if (IsGroupProperty(p.Name))
                                      return param.Property("Key", p.Name);

                                  if (p.Name == "__TypeName" && typeNameProperties.Any())
                                      return Expression.Constant(typeof(T).FullName);

                                  if (p.Name == "Id" && singleGroupIntegerProperty != null)
                                      return param.Property("Key", singleGroupIntegerProperty.Name);

                                  return GetExpression(typeof(TItem), columns.Single(c => c.Name == p.Name), param, true);
                              });

            Type baseType = typeof(TItem).Implements<UnionType>() ? typeof(UnionType) : typeof(object);

            var anonymousType = AnonymousTypeUtils.CreateType(selectProperties, baseType: baseType);

            // For DbQuery sources, method calls are converted with ToDbExpression.
            if (query.GetType().Implements(typeof(DbQuery<>)))
                expressions = expressions.Select(e => (e is MethodCallExpression ce) ? ce.ToDbExpression() : e);

            var constructor = anonymousType.GetConstructors().Single();

            var propertyAssign = Expression.Lambda(Expression.New(constructor, expressions, anonymousType.GetProperties()), param);

            var selectMethod = AssemblyUtils.GetGenericMethod(() => Queryable.Select<TItem, object>(null, e => new object())).MakeGenericMethod(query.ElementType, anonymousType);

            return selectMethod.Invoke(null, [query, propertyAssign]) as IQueryable;
        }

        /// <summary>
        /// Builds the value of one column from param, which is a row or, when grouping, a group of
        /// rows.
        /// </summary>
        private Expression GetExpression(Type baseType, TableMetadata.Column column, Expression param, bool isGroup = false)
        {
            if (column is TableMetadata.FunctionColumn functionColumn)
            {
                // The function enum's name is used as the Enumerable method name, so e.g. Sum
                // becomes Enumerable.Sum(group, x => x.Column).
                var methodName = functionColumn.ColumnFunction.ToString();
                var tp = Expression.Parameter(baseType);
                var innerSelector = Expression.Lambda(tp.Property(column.Name), tp);
                return Expression.Call(typeof(Enumerable), methodName, [baseType], [param, innerSelector]);
            }
            else if (column is TableMetadata.ExpressionColumn calculatedColumn)
            {
                var expression = calculatedColumn.Expression;

                // For a group the second generic argument is the row type; when that derives from
                // UnionType, the expression is rewritten to the generated types and its type tests
                // are rewritten via TypeNameKey.
                if (isGroup && typeof(UnionType).IsAssignableFrom(param.Type.GenericTypeArguments[1].BaseType))
                {
                       expression = (LambdaExpression)new ReplaceTypeVisitor(anonymousTypes).Visit(expression);

                    expression = (LambdaExpression)new ReplaceIsVisitor(TypeNameKey).Visit(expression);
                }

                // The lambda's own parameter is replaced by param and report parameters are
                // substituted into the body.
                return new ParameterReplacerVisitor(expression.Parameters.Single(), param).Visit(expression.Body).ReplaceParameters(parameters);
            }
            else
            {
                var expression = param;

                // A non-aggregated column of a group is read from the group's first row, or from
                // null if the group is empty.
                if (isGroup)
                    expression = Expression.Call(typeof(Enumerable), nameof(Enumerable.FirstOrDefault), [baseType], [expression]);
                
                return Expression.PropertyOrField(expression, column.Name);
            }
        }

        private static IQueryable<TBase> GetSortedQuery<TBase>(IQueryable<TBase> query, string sortingString)
        {
            var sorting = ReportDataSourceBuilder<T>.GetSorting(sortingString);

            return query.OrderBy([.. sorting]).AsQueryable();
        }

        private string GetSortingString()
        {
            if (tableMetadata.Properties.ContainsKey(nameof(DataSourceParameterAttribute.Sort)))
                return (string)tableMetadata.Properties[nameof(DataSourceParameterAttribute.Sort)];

            if (dataSource.Metadata.ContainsKey(nameof(DataSourceParameterAttribute.Sort)))
                return (string)dataSource.Metadata[nameof(DataSourceParameterAttribute.Sort)];

            return null;
        }

        /// <summary>
        /// Entries are separated by single spaces; a leading ! means descending, so "Name !Date"
        /// sorts by Name ascending, then Date descending.
        /// </summary>
        private static IEnumerable<SortDescription> GetSorting(string sortingString)
        {
            var propertyNames = sortingString.Split(' ');

            foreach (var t in propertyNames)
            {
                if (t.StartsWith("!"))
                    yield return new SortDescription(t.Substring(1), ListSortDirection.Descending);
                else
                    yield return new SortDescription(t, ListSortDirection.Ascending);
            }
        }
    }
}
