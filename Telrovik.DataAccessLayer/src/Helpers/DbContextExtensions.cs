/*
 * Runs set-based INSERT, link-table INSERT and UPDATE ... FROM ... INNER JOIN statements against
 * an EF6 DbContext. Each one builds a runtime type, projects the LINQ source into it with
 * Queryable.Select and hands that query to QueryAnalyzer. The analyzer's SQL, field names and
 * parameters are then wrapped in a hand-built statement, with table and column names read from the
 * context's MetadataWorkspace. These statements go straight through Database.ExecuteSqlCommand, so
 * tracked entities are not updated and the result is the affected row count. The file also
 * snapshots an entity's original values, makes shallow copies, and lists navigation properties
 * that point at a type from entities implementing IKeepsHistory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Telrovik.DataAccessLayer.Proxy;
using Telrovik.Utils;
using Telrovik.Utils.AnonymousTypes;
using Telrovik.Utils.Linq;

// ReSharper disable once CheckNamespace
namespace Telrovik.DataAccessLayer.Helpers
{
    public static class DbContextExtensions
    {
        #region LINQ Helpers

        /// <summary>
        /// The lambda selects the Queryable.Select overload that takes
        /// Expression&lt;Func&lt;TSource,TResult&gt;&gt;, not the indexed one. The stored method is
        /// closed later with MakeGenericMethod, because the result type is only built at runtime
        /// and cannot appear in a static call.
        /// </summary>
        private static readonly MethodInfo genericQueryableSelectMethod =
            ((Expression<Action>)(() => Queryable.Select((IQueryable<object>)null, o => o))).GetGenericMethod();

        /// <summary>
        /// Typed wrapper; a null result from the untyped overload passes through the cast
        /// unchanged.
        /// </summary>
        public static T GetOriginalEntity<T>(this DbContext context, T entity) where T : class
        {
            return (T) context.GetOriginalEntity((object) entity);
        }

        internal static object GetOriginalEntity(this DbContext context, object entity)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            return context.GetOriginalEntity(context.Entry(entity));
        }

        /// <summary>
        /// Only entries in the Modified or Deleted state produce a snapshot; null, Detached, Added
        /// and Unchanged entries give null, since those have no differing stored values.
        /// </summary>
        internal static object GetOriginalEntity(this DbContext context, DbEntityEntry entry)
        {
            if ((entry == null) || (entry.State == EntityState.Detached) ||
                (entry.State == EntityState.Added) || (entry.State == EntityState.Unchanged))
                return null;

            // GetObjectType strips an EF dynamic proxy type down to the mapped entity type, so
            // reflection and ProxyCreator see the real class.
            var type = ObjectContext.GetObjectType(entry.Entity.GetType());
            // Only settable properties that EF tracks original values for are copied; navigation
            // properties and unmapped properties keep whatever the new instance starts with.
            var copyableProperties = from p in type.GetProperties()
                where p.CanWrite && entry.OriginalValues.PropertyNames.Contains(p.Name)
                select p;

            var retVal = ProxyCreator.GetProxy(type, context);

            foreach (var prop in copyableProperties)
            {
                // Complex-property entries also pass this check, so their original values are
                // copied as whole objects.
                if (entry.Member(prop.Name) is DbPropertyEntry propertyEntry)
                    prop.SetValue(retVal, propertyEntry.OriginalValue);
            }

            return retVal;
        }

        /// <summary>
        /// Shallow copy: reference and collection properties that are already loaded are copied as
        /// the same references, not cloned. The type needs a public parameterless constructor for
        /// Activator.CreateInstance.
        /// </summary>
        internal static object Copy(this DbContext context, object original)
        {
            var type = ObjectContext.GetObjectType(original.GetType());
            var copy = Activator.CreateInstance(type);
            var entry = context.Entry(original);
            // An Added entity has no stored state to diverge from, so the instance itself is
            // returned and the new copy is discarded.
            if (entry.State == EntityState.Added)
                return original;

            var members = from p in type.GetProperties()
                where p.CanRead && p.CanWrite
                select p.Name;

            foreach (var memberName in members)
            {
                var member = entry.Member(memberName);

                // Unloaded references and collections are skipped so that reading the getter does
                // not lazy-load them through a proxy. They stay at their default values on the
                // copy.
                if (member is DbReferenceEntry && !((DbReferenceEntry) member).IsLoaded)
                    continue;
                if (member is DbCollectionEntry && !((DbCollectionEntry) member).IsLoaded)
                    continue;

                var prop = type.GetProperty(memberName);
                prop.SetValue(copy, prop.GetValue(original));
            }

            return copy;
        }

        /// <summary>
        /// Inserts one row into TTarget's table per row of source, entirely on the server.
        /// targetExpression must be a member initializer of plain assignments, for example s =&gt;
        /// new Order { CustomerId = s.Id, Total = s.Sum }. The result is the affected row count.
        /// </summary>
        public static int Insert<TSource, TTarget>(this DbContext context, IQueryable<TSource> source,
            Expression<Func<TSource, TTarget>> targetExpression)
        {
            // columnMappings resolves entity property names to store columns. conditions holds
            // fixed column values from the mapping fragment, which every inserted row must also
            // carry.
            GetTableInfo(context, typeof(TTarget), out var tableName, out var columnMappings, out var conditions);

            targetExpression = targetExpression.AsDbExpression();

            if (!(targetExpression.Body is MemberInitExpression initExpression))
                throw new ArgumentException("Der Ausdruck muss ein neues Objekt initialisieren.", "targetExpression");

            // Cast<MemberAssignment> throws for nested member or list bindings. Keys and Values of
            // the same unmodified dictionary enumerate in matching order, which keeps constructor
            // arguments aligned with the properties created below.
            var bindings = initExpression.Bindings.Cast<MemberAssignment>().ToDictionary(b => (PropertyInfo) b.Member, b => b.Expression);
            var types = bindings.Keys.Select(p => new PropertyDefinition(p.Name, p.PropertyType));

            // The runtime type copies the target's property names and types. Selecting into it
            // instead of TTarget lets EF translate a projection it would not accept for a mapped
            // entity type.
            var type = AnonymousTypeUtils.CreateType(types);
            var innerQuery = System.Linq.Expressions.Expression.Lambda(
                System.Linq.Expressions.Expression.New(type.GetConstructors()[0], bindings.Values, types.Select(p => type.GetProperty(p.Name)))
                , targetExpression.Parameters);

            // Builds source.Select(innerQuery) through reflection, then analyzes it to get its
            // SQL, parameters, the generated field names and each property's position among them.
            var analyzer = new QueryAnalyzer((IQueryable)genericQueryableSelectMethod.MakeGenericMethod(typeof(TSource), type).Invoke(null, new object[] { source, innerQuery }));

            // Each mapping condition becomes a parameter, for example p__cond__0 holding the
            // condition value. It is selected as a constant so that its column is filled on every
            // row.
            var preParams = conditions.Select((c, i) => context.CreateParameter("p__cond__" + i, c.Value)).ToArray();
            var parameters = analyzer.Parameters.Concat(preParams).ToArray();

            // PropertyOrder pairs a property name with an index into FieldNames. Both the column
            // list and the select list below walk it in the same order, so column N always
            // receives field N.
            var selectedFields = analyzer.PropertyOrder;
            var innerSelectedFields = analyzer.FieldNames.ToArray();
            var selectedColumns = selectedFields.Select(c => innerSelectedFields[c.Value]);


            // Example: bindings CustomerId and Total plus one condition column give INSERT INTO
            // table ([CustomerIdCol], [TotalCol], [CondCol]) SELECT [C1], [C2], @p__cond__0 FROM
            // (inner SQL) AS [InnerQuery].
            var insertSql = "INSERT INTO " + tableName + " (" + string.Join(", ", selectedFields.Select(c => columnMappings[c.Key]).Concat(conditions.Keys).Select(c => "[" + c + "]")) + ")";
            var selectSql = "SELECT " + string.Join(", ", selectedColumns.Select(f => "[" + f + "]").Concat(preParams.Select(p => ("@" + p.ParameterName)))) + Environment.NewLine +
                            "FROM (" + analyzer.SQL + ") AS [InnerQuery]";

            var finalSql = insertSql + Environment.NewLine + selectSql;
            return context.Database.ExecuteSqlCommand(finalSql, parameters);
        }

        /// <summary>
        /// Fills a many-to-many link table from source. relation must be a plain property access
        /// such as x =&gt; x.Tags. The two selectors must initialize every key property of the
        /// start and end entities, for example s =&gt; new Post { Id = s.PostId } and s =&gt; new
        /// Tag { Id = s.TagId }.
        /// </summary>
        public static int InsertRelation<TSource, TRelationStart, TRelationEnd>(this DbContext context, IQueryable<TSource> source,
            Expression<Func<TRelationStart, IEnumerable<TRelationEnd>>> relation, Expression<Func<TSource, TRelationStart>> startKeySelector,
            Expression<Func<TSource, TRelationEnd>> endKeySelector)
        {
            // The cast throws InvalidCastException when relation's body is not a direct member
            // access. The mappings give the link-table name and, per end, link column name to key
            // property.
            GetMappingTableInfo(context, typeof(TRelationStart), ((MemberExpression)relation.Body).Member, out var tableName, out var startColumnMappings, out var endColumnMappings);

            if (!(startKeySelector.Body is MemberInitExpression startKeyInitExpression))
                throw new ArgumentException("Der Ausdruck muss ein neues Objekt initialisieren.", "startKeySelector");

            var leftSideAssignments = GetMemberAssignments(startKeyInitExpression);
            // Every start-side key column looks up the selector assignment for its property. An
            // unassigned key property raises ArgumentException naming startKeySelector.
            var keyAssignments = from m in startColumnMappings
                select new
                    {
                        ColumnName = m.Key, Property = m.Value, Expression = (from e in leftSideAssignments
                            where e.Key.IsSameMemberAs(m.Value)
                            select e.Value).SingleOrDefault() ??
                                                                             throw new ArgumentException("Die Eigenschaft " + m.Value.Name + " muss initialisiert werden, da sie Bestandteil des Primärschlüssels ist.", "startKeySelector")
                    }
                ;

            if (!(endKeySelector.Body is MemberInitExpression endKeyInitExpression))
                throw new ArgumentException("Der Ausdruck muss ein neues Objekt initialisieren.", "endKeySelector");

            // The end selector is rewritten onto the start selector's parameter so that both sets
            // of expressions can go into one lambda over a single source row.
            var paramReplacer = new ParameterReplacerVisitor(endKeySelector.Parameters.Single(), startKeySelector.Parameters.Single());
            var rightSideAssignments = GetMemberAssignments(endKeyInitExpression);
            var referenceAssignments = from m in endColumnMappings
                select new
                    {
                        ColumnName = m.Key, Property = m.Value, Expression = (from e in rightSideAssignments
                                where e.Key.IsSameMemberAs(m.Value)
                                select paramReplacer.Visit(e.Value)).SingleOrDefault() ??
                                                                             throw new ArgumentException("Die Eigenschaft " + m.Value.Name + " muss initialisiert werden, da sie Bestandteil des Primärschlüssels ist.", "endKeySelector")
                    }
                ;

            // Both queries above are lazy, so a missing key assignment only throws when this
            // sequence is first enumerated while the type is built. Each enumeration also runs
            // paramReplacer.Visit again.
            var allAssignments = keyAssignments.Concat(referenceAssignments);

            // The projection's property names are the link-table column names. The INSERT column
            // list and the outer SELECT list are both built in the analysed property order.
            var type = AnonymousTypeUtils.CreateType(allAssignments.Select(e => new PropertyDefinition(e.ColumnName, e.Property.PropertyType)));
            var innerQuery = System.Linq.Expressions.Expression.Lambda(
                System.Linq.Expressions.Expression.New(type.GetConstructors()[0], allAssignments.Select(i => i.Expression),
                    allAssignments.Select(i => type.GetProperty(i.ColumnName))), startKeySelector.Parameters);

            // The projection is turned into SQL the same way as in Insert.
            var analyzer = new QueryAnalyzer((IQueryable)genericQueryableSelectMethod.MakeGenericMethod(typeof(TSource), type).Invoke(null, new object[] { source, innerQuery }));

            #region SQL Generation

            var innerSelectedFields = analyzer.FieldNames.ToArray();
            // Example: columns PostId and TagId give INSERT INTO [PostTags] ([PostId], [TagId])
            // SELECT [C1], [C2] FROM (inner SQL) AS [InnerQuery]. No mapping conditions apply to a
            // link table.
            var insertSql = "INSERT INTO " + tableName + " (" + string.Join(", ", analyzer.PropertyOrder.Select(c => "[" + c.Key + "]")) + ")" + Environment.NewLine
                            + "SELECT " + string.Join(", ", analyzer.PropertyOrder.Select(c => "[" + innerSelectedFields[c.Value] + "]")) + Environment.NewLine
                            + "FROM (" + analyzer.SQL + ") AS [InnerQuery]";

            return context.Database.ExecuteSqlCommand(insertSql, analyzer.Parameters.ToArray());

            #endregion
        }

        /// <summary>
        /// Pairs each assigned property, looked up by name on the constructed type, with the
        /// expression assigned to it. The cast in the range variable throws for non-assignment
        /// bindings.
        /// </summary>
        private static IEnumerable<KeyValuePair<PropertyInfo, Expression>> GetMemberAssignments(MemberInitExpression expression)
        {
            return from MemberAssignment b in expression.Bindings
                select new KeyValuePair<PropertyInfo, Expression>(
                    expression.NewExpression.Type.GetProperty(b.Member.Name),
                    b.Expression);
        }

        /// <summary>
        /// Metadata tokens are unique within a module, so together with DeclaringType this matches
        /// the same property even when the PropertyInfo objects came from different reflection
        /// calls. Here that means GetProperty on one side and EF's ClrPropertyInfo metadata on the
        /// other.
        /// </summary>
        private static bool IsSameMemberAs(this MemberInfo a, MemberInfo b)
        {
            return (a.DeclaringType == b.DeclaringType) && (a.MetadataToken == b.MetadataToken);
        }

        /// <summary>
        /// Updates TTarget rows that match source rows on the join members. updateExpression gives
        /// the new column values and joinExpression gives the matching columns; condition further
        /// restricts the target rows. Both expressions must initialize TTarget from direct source
        /// properties.
        /// </summary>
        public static int Update<TSource, TTarget>(this DbContext context, IQueryable<TSource> source,
            Expression<Func<TSource, TTarget>> updateExpression, Expression<Func<TSource, TTarget>> joinExpression,
            Expression<Func<TTarget, bool>> condition = null)
            where TTarget : class
        {
            GetTableInfo(context, typeof(TTarget), out var tableName, out var columnMappings, out var conditions);

            updateExpression = updateExpression.AsDbExpression();
            if (!(updateExpression.Body is MemberInitExpression updateExpr))
                throw new ArgumentException("Der Ausdruck muss ein neues Objekt initialisieren.", "updateExpression");
            // Update values may be wrapped in one unary node, such as a Convert, and are unwrapped
            // before the check. Join values must be bare member accesses.
            if (!updateExpr.Bindings.Cast<MemberAssignment>().All(a => Unpack(a.Expression) is MemberExpression))
                throw new ArgumentException("Der Aktualisierungsausdruck kann nur direkte Eigenschaften der Quelle verwenden.", "updateExpression");

            if (!(joinExpression.Body is MemberInitExpression joinExpr))
                throw new ArgumentException("Der Ausdruck muss ein neues Objekt initialisieren.", "joinExpression");
            if (!joinExpr.Bindings.Cast<MemberAssignment>().All(a => a.Expression is MemberExpression))
                throw new ArgumentException("Der Verbindungsausdruck kann nur direkte Eigenschaften der Quelle verwenden.", "joinExpression");

            // The join body is moved onto the update expression's parameter so that both can be
            // combined into one projection lambda.
            joinExpr = (MemberInitExpression)new ParameterReplacerVisitor(joinExpression.Parameters.Single(), updateExpression.Parameters.Single()).Visit(joinExpr);

            // The projected properties are renamed Setter1..n and Join1..n because one target
            // property, such as Id, may appear in both lists. Each item keeps the original target
            // property name for the column lookup.
            var updates = updateExpr.Bindings.Cast<MemberAssignment>()
                .Select((e, i) => new {Name = e.Member.Name, PropertyDefinition = new PropertyDefinition("Setter" + (i + 1), ((PropertyInfo)e.Member).PropertyType), Expression = e.Expression});

            var joins = joinExpr.Bindings.Cast<MemberAssignment>()
                        .Select((e, i) => new { Name = e.Member.Name, PropertyDefinition = new PropertyDefinition("Join" + (i + 1), ((PropertyInfo)e.Member).PropertyType), Expression = e.Expression });
            var types = updates.Concat(joins).Select(e => e.PropertyDefinition);

            var type = AnonymousTypeUtils.CreateType(types);
            var innerQuery = System.Linq.Expressions.Expression.Lambda(
                System.Linq.Expressions.Expression.New(type.GetConstructors()[0], updates.Concat(joins).Select(e => e.Expression), types.Select(p => type.GetProperty(p.Name))),
                updateExpression.Parameters);

            var analyzer = new QueryAnalyzer((IQueryable)genericQueryableSelectMethod.MakeGenericMethod(typeof(TSource), type).Invoke(null, new object[] { source, innerQuery }));

            var preParams = conditions.Select((c, i) => context.CreateParameter("p__cond__" + i, c.Value)).ToArray();
            var parameters = analyzer.Parameters.Concat(preParams).ToArray();

            #region SQL Generierung

            var innerFields = analyzer.FieldNames.ToArray();
            // This maps a projected property name, such as Setter1, to the field name the inner
            // SQL gives it.
            var columnNames = analyzer.PropertyOrder.ToDictionary(e => e.Key, e => innerFields[e.Value]);

            // A complex-typed member expands to one assignment per sub-property, so one binding
            // can yield several SET or ON terms.
            var updateList = updates.SelectMany(e => GetAssignment(columnMappings, e.Name, columnNames, e.PropertyDefinition.Name, e.Expression.Type));

            var joinList = joins.SelectMany(e => GetAssignment(columnMappings, e.Name, columnNames, e.PropertyDefinition.Name, e.Expression.Type));

            // Without condition, the analyzer sees an unfiltered set and returns an empty clause,
            // so no WHERE is added.
            IQueryable<TTarget> conditionSource = context.Set<TTarget>();
            if (condition != null)
                conditionSource = conditionSource.Where(condition);

            var conditionAnalyzer = new QueryAnalyzer(conditionSource);
            // EF names LINQ parameters p__linq__N in both analyzed queries. Prefixing the
            // condition's parameters with w keeps them from clashing within the single combined
            // command, and both the SQL text and the parameter objects are renamed to match.
            var conditionClause = conditionAnalyzer.GetWhereCondition("A").Replace("p__linq__", "wp__linq__");
            parameters = parameters.Concat(conditionAnalyzer.Parameters.Select(p => context.CreateParameter("w" + p.ParameterName, p.Value))).ToArray();

            // Example: UPDATE A SET A.[Name] = B.[C1] FROM [Orders] A INNER JOIN (inner SQL) B ON
            // A.[Id] = B.[C2] WHERE (condition on A).
            var updateSql = "UPDATE A" + Environment.NewLine + "SET " + string.Join("," + Environment.NewLine, updateList) + Environment.NewLine + "FROM " + tableName + " A" + Environment.NewLine
                            + "INNER JOIN (" + analyzer.SQL + ") B" + Environment.NewLine + "    ON " + string.Join(" AND ", joinList);
            if (!string.IsNullOrEmpty(conditionClause))
                updateSql += Environment.NewLine + "WHERE " + conditionClause;

            return context.Database.ExecuteSqlCommand(updateSql, parameters);

            #endregion
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Resolves TTarget's table, a lookup from entity property name to store column, and the
        /// mapping's fixed value conditions. Every Single call throws if the model has no unique
        /// match, for example when one entity is split across several fragments.
        /// </summary>
        private static void GetTableInfo(this DbContext context, Type type, out string tableName, out IDictionary<string, string> columnMappings, out IDictionary<string, object> conditions)
        {
            var metadata = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            var entityType = metadata.GetObjectEntityType(type);

            // This is the conceptual entity type whose name matches the CLR type's object-space
            // type.
            var entitySet = metadata.GetItems(DataSpace.CSpace).Where(x => x.BuiltInTypeKind == BuiltInTypeKind.EntityType).Cast<EntityType>().Single(x => x.Name == entityType.Name);
            var entityContainers = metadata.GetItems<EntityContainerMapping>(DataSpace.CSSpace).Single().EntitySetMappings.ToArray();
            var mapping = entityContainers.SingleOrDefault(x => x.EntitySet.Name == entitySet.Name);
            MappingFragment mappingFragment;
            // The mapping is searched in order: a set named after the type; then a set with an
            // explicit type mapping for it; then a set mapping it through IsOfEntityTypes, taking
            // the first such type mapping.
            if (mapping != null)
            {
                mappingFragment = mapping.EntityTypeMappings.Single().Fragments.Single();
            }
            else
            {
                mapping = entityContainers.SingleOrDefault(x => x.EntityTypeMappings.Any(y => y.EntityType != null) && x.EntityTypeMappings.Where(y => y.EntityType != null).Any(y => y.EntityType.Name == entitySet.Name));
                if (mapping != null)
                {
                    mappingFragment = mapping.EntityTypeMappings.Where(x => x.EntityType != null).Single(x => x.EntityType.Name == entityType.Name).Fragments.Single();
                }
                else
                {
                    mappingFragment = entityContainers.Single(x => x.EntityTypeMappings.Any(y => y.IsOfEntityTypes.Any(z => z.Name == entitySet.Name)))
                        .EntityTypeMappings.First(x => x.IsOfEntityTypes.Any(y => y.Name == entitySet.Name)).Fragments.Single();
                }
            }

            tableName = mappingFragment.StoreEntitySet.Table;
            var storageType = GetStorageEntityType(metadata, entityType);

            // Keys are each store property's PreferredName metadata, or its Name when that is
            // null, and values are the store property names. Lookups pass entity property names,
            // so they must match those keys.
            columnMappings = storageType.Properties.ToDictionary(GetColumnName, x => x.Name);
            // Value conditions carry fixed column values on the fragment. The column is keyed by
            // PreferredName when present, otherwise by Name.
            conditions = mappingFragment.Conditions.OfType<ValueConditionMapping>().ToDictionary(c => (string) c.Column.MetadataProperties["PreferredName"].Value ?? c.Column.Name, c => c.Value);
        }

        /// <summary>
        /// Every association end must have multiplicity Many; otherwise ArgumentException is
        /// thrown.
        /// </summary>
        private static void GetMappingTableInfo(this DbContext context, Type startType, MemberInfo member, out string tableName, out IDictionary<string, PropertyInfo> startColumnMappings, out IDictionary<string, PropertyInfo> endColumnMappings)
        {
            var metadata = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            var entityType = metadata.GetObjectEntityType(startType);

            var navigationProperty = entityType.NavigationProperties[member.Name];
            var assoType = (AssociationType)navigationProperty.RelationshipType;
            if (assoType.AssociationEndMembers.Any(e => e.RelationshipMultiplicity != RelationshipMultiplicity.Many))
                throw new ArgumentException("Die angegebene Beziehung ist keine Many-to-Many-Beziehung", nameof(member));

            var assoSet = metadata.GetItems(DataSpace.CSpace).Where(x => x.BuiltInTypeKind == BuiltInTypeKind.AssociationType).Cast<AssociationType>()
                .Single(x => x.FullName == assoType.FullName);

            var entityContainers = metadata.GetItems<EntityContainerMapping>(DataSpace.CSSpace).Single();
            var associationSetMapping = entityContainers.AssociationSetMappings.Single(x => x.AssociationSet.Name == assoSet.Name);
            var mappingFragment = associationSetMapping.AssociationTypeMapping.MappingFragment;

            tableName = mappingFragment.StoreEntitySet.Table;

            // Ends are keyed by whether they are the navigation property's From end: true is the
            // start entity's side and false is the other side. Each side maps link column name to
            // the CLR key property.
            var columnMapping = mappingFragment.PropertyMappings.OfType<EndPropertyMapping>().ToDictionary(
                m => m.AssociationEnd.Name == navigationProperty.FromEndMember.Name,
                m => m.PropertyMappings.ToDictionary(a => a.Column.GetColumnName(), b => (PropertyInfo)b.Property.MetadataProperties["ClrPropertyInfo"].Value));
            startColumnMappings = columnMapping[true];
            endColumnMappings = columnMapping[false];
        }

        /// <summary>
        /// Matches the exact CLR type, so proxy types must be passed through GetObjectType first.
        /// Single throws when no entity type maps to clrType.
        /// </summary>
        private static EntityType GetObjectEntityType(this MetadataWorkspace workspace, Type clrType)
        {
            var itemCollection = (ObjectItemCollection)workspace.GetItemCollection(DataSpace.OSpace);
            return workspace.GetItems<EntityType>(DataSpace.OSpace)
                .Single(e => itemCollection.GetClrType(e) == clrType);
        }

        private static EntityType GetStorageEntityType(this MetadataWorkspace workspace, EntityType entityType)
        {
            var items = workspace.GetItems(DataSpace.SSpace).Where(
                x => x.BuiltInTypeKind == BuiltInTypeKind.EntityType)
                .OfType<EntityType>();
            EntityType ssEntity;
            // The type hierarchy is walked upward until the store model has an entity with the
            // same name. For example, a derived type stored in its base's table resolves to the
            // base's store type. A root type with no match throws ArgumentException.
            while ((ssEntity = items.SingleOrDefault(x => x.Name == entityType.Name)) == null)
            {
                if (!(entityType.BaseType is EntityType typ))
                    throw new ArgumentException("Der Basistyp für " + entityType.Name + " kann nicht festgestellt werden.");
                entityType = typ;
            }

            return ssEntity;
        }

        private static string GetColumnName(this EdmProperty property)
        {
            return (string)property.MetadataProperties["PreferredName"].Value ?? property.Name;
        }

        /// <summary>
        /// The connection's command builds a provider-specific DbParameter. A null value becomes
        /// DBNull.Value, because the provider needs that to send SQL NULL.
        /// </summary>
        public static DbParameter CreateParameter(this DbContext context, string name, object value)
        {
            var parameter = context.Database.Connection.CreateCommand().CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            return parameter;
        }

        /// <summary>
        /// Only one unary layer is removed, for example Convert(s.Id) becomes s.Id; nested
        /// conversions stay wrapped.
        /// </summary>
        private static Expression Unpack(Expression expression)
        {
            return (expression is UnaryExpression unaryExpression ? unaryExpression.Operand : expression);
        }

        /// <summary>
        /// Same lookup as GetObjectEntityType, followed by a name match into the conceptual model,
        /// which throws when the name is missing or not unique.
        /// </summary>
        public static EntityType GetEntityType(this DbContext context, Type type)
        {
            var metadata = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            var itemCollection = (ObjectItemCollection)metadata.GetItemCollection(DataSpace.OSpace);

            var entitySet =
                metadata.GetItems<EntityType>(DataSpace.OSpace)
                    .Single(e => itemCollection.GetClrType(e) == type);
            return metadata.GetItems(DataSpace.CSpace).Where(x => x.BuiltInTypeKind == BuiltInTypeKind.EntityType).Cast<EntityType>().Single(x => x.Name == entitySet.Name);
        }

        /// <summary>
        /// A type carrying ComplexTypeAttribute expands to one term per public property, using keys
        /// of the form name_subproperty in both maps; only the attribute is checked. Example:
        /// Address with Street and City gives two terms. Any other type gives exactly one term.
        /// </summary>
        private static IEnumerable<string> GetAssignment(IDictionary<string, string> leftMaps, string leftName, IDictionary<string, string> rightMaps, string rightName, Type type)
        {
            if (type.CustomAttributes.Any(a => a.AttributeType == typeof(ComplexTypeAttribute)))
            {
                foreach (var i in type.GetProperties())
                    yield return "A.[" + leftMaps[leftName + "_" + i.Name] + "] = B.[" + rightMaps[rightName + "_" + i.Name] + "]";
            }
            else
            {
                yield return "A.[" + leftMaps[leftName] + "] = B.[" + rightMaps[rightName] + "]";
            }
        }

    
        #endregion

        #region Historization

        /// <summary>
        /// Lazy iterator: metadata is read only as the result is enumerated. For each object-space
        /// association with an end of propertyType's entity type, the other end's entity is kept
        /// only if it implements IKeepsHistory.
        /// </summary>
        public static IEnumerable<(Type EntityType, PropertyInfo Property)> GetHistorizedProperties(this DbContext context, Type propertyType)
        {
            var workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            var itemCollection = (ObjectItemCollection)workspace.GetItemCollection(DataSpace.OSpace);
            var targetEntityType = workspace.GetObjectEntityType(propertyType);

            var assoTypes = workspace.GetItems<AssociationType>(DataSpace.OSpace);
            foreach (var prop in assoTypes)
            {
                // When both ends are the target type, as in a self-reference, the first end is
                // taken and the second becomes the other end.
                var targetMember = prop.RelationshipEndMembers.FirstOrDefault(m => m.GetEntityType() == targetEntityType);
                if (targetMember == default(RelationshipEndMember)) continue;

                var otherMember = prop.RelationshipEndMembers.SingleOrDefault(m => m != targetMember);
                var relationshipEntity = otherMember.GetEntityType();
                var entityType = itemCollection.GetClrType(relationshipEntity);

                if (!entityType.Implements<DataModels.Historization.IKeepsHistory>())
                    continue;

                // The association found through the other entity's navigation property is matched
                // by full name to its conceptual counterpart. Of that counterpart's ends, only one
                // carrying ClrPropertyInfo metadata may exist; more than one makes SingleOrDefault
                // throw, and none skips the association.
                var assoType = (AssociationType)relationshipEntity.NavigationProperties.First(np => np.RelationshipType.Name == prop.Name).RelationshipType;
                var navigationProperty = workspace.GetItems(DataSpace.CSpace)
                    .Where(x => x.BuiltInTypeKind == BuiltInTypeKind.AssociationType).Cast<AssociationType>()
                    .Single(x => x.FullName == assoType.FullName).AssociationEndMembers
                    .Select(m =>
                    {
                        if (!m.MetadataProperties.TryGetValue("ClrPropertyInfo", true, out var propInfo))
                            return null;
                        return (PropertyInfo)propInfo.Value;
                    }).Where(e => e != null)
                    .SingleOrDefault();
                if (navigationProperty == null)
                    continue;

                // Properties marked NonTracking, any property named ModifiedBy, and properties
                // declared on EntityBase are not reported.
                if (navigationProperty.CustomAttributes.Any(a => a.AttributeType == typeof(DataModels.Historization.NonTrackingAttribute)))
                    continue;
                if (navigationProperty.Name == "ModifiedBy")
                    continue;
                if (navigationProperty.DeclaringType == typeof(DataModels.Base.EntityBase))
                    continue;

                yield return (entityType, navigationProperty);
            }
        }
        #endregion
    }
}
