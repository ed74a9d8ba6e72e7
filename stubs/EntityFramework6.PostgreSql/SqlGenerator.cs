// Stand-in for an Entity Framework 6 provider for PostgreSQL (in place of SQL Server's EntityFramework.SqlServer):
// turns EF command trees (query, insert, update, delete, function) into PostgreSQL statements.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace EntityFramework6.PostgreSql
{
    internal class SqlGenerator
    {
        #region Values and shapes

        /// <summary>A value in scope: one SQL expression, or a record of named values (a row, an entity).</summary>
        private abstract class Val { }

        private sealed class ScalarVal : Val
        {
            public readonly string Sql;
            public ScalarVal(string sql) { Sql = sql; }
        }

        private sealed class RecordVal : Val
        {
            public readonly List<KeyValuePair<string, Val>> Fields = new List<KeyValuePair<string, Val>>();
            public Val this[string name] => Fields.First(f => f.Key == name).Value;
        }

        /// <summary>How a row of a subquery lies in its columns.</summary>
        private abstract class Shape { }

        private sealed class ColumnShape : Shape
        {
            public readonly string Column;
            public ColumnShape(string column) { Column = column; }
        }

        private sealed class RecordShape : Shape
        {
            public readonly List<KeyValuePair<string, Shape>> Fields = new List<KeyValuePair<string, Shape>>();
        }

        /// <summary>A SELECT statement being built; Row is the value of one output row in the scope of From.</summary>
        private sealed class Select
        {
            public string From;
            public Val Row;
            public readonly List<string> Where = new List<string>();
            public string GroupBy;
            public string OrderBy;
            public string Limit;
            public bool WithTies;
            public string Offset;
            public bool Distinct;
            public bool IsGrouped;

            public bool IsPlain => !IsGrouped && OrderBy == null && Limit == null && Offset == null && !Distinct;
        }

        #endregion

        private readonly Dictionary<string, Val> variables = new Dictionary<string, Val>();
        private readonly HashSet<string> aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly DbProviderManifest manifest;
        private readonly bool constantsAsParameters;
        private int aliasCounter;

        public List<NpgsqlParameter> Parameters { get; } = new List<NpgsqlParameter>();

        public SqlGenerator(DbProviderManifest manifest, bool constantsAsParameters)
        {
            this.manifest = manifest;
            this.constantsAsParameters = constantsAsParameters;
        }

        #region Command trees

        public string Generate(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    return Render(ToSelect(query.Query), out _);
                case DbInsertCommandTree insert:
                    return GenerateInsert(insert);
                case DbUpdateCommandTree update:
                    return GenerateUpdate(update);
                case DbDeleteCommandTree delete:
                    return GenerateDelete(delete);
                case DbFunctionCommandTree function:
                    return "SELECT * FROM " + FunctionName(function.EdmFunction) + "(" +
                           string.Join(", ", function.Parameters.Select(p => "@" + p.Key)) + ")";
                default:
                    throw new NotSupportedException("Command tree " + tree.GetType().Name + " is not supported by the PostgreSQL provider.");
            }
        }

        private string GenerateInsert(DbInsertCommandTree tree)
        {
            var sql = new StringBuilder("INSERT INTO ").Append(BindTarget(tree.Target));
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            if (clauses.Count == 0)
            {
                sql.Append(" DEFAULT VALUES");
            }
            else
            {
                sql.Append(" (").Append(string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name)))).Append(")");
                sql.Append(" VALUES (").Append(string.Join(", ", clauses.Select(c => Scalar(c.Value)))).Append(")");
            }
            AppendReturning(sql, tree.Returning);
            return sql.ToString();
        }

        private string GenerateUpdate(DbUpdateCommandTree tree)
        {
            var sql = new StringBuilder("UPDATE ").Append(BindTarget(tree.Target)).Append(" SET ");
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            if (clauses.Count == 0)
            {
                // Nothing to write, but the row must still be touched so the affected count can be checked.
                var first = Quote(((EntitySetBase)((DbScanExpression)tree.Target.Expression).Target).ElementType.KeyMembers.First().Name);
                sql.Append(first).Append(" = ").Append(first);
            }
            else
            {
                sql.Append(string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name) + " = " + Scalar(c.Value))));
            }
            sql.Append(" WHERE ").Append(Scalar(tree.Predicate));
            AppendReturning(sql, tree.Returning);
            return sql.ToString();
        }

        private string GenerateDelete(DbDeleteCommandTree tree)
        {
            return "DELETE FROM " + BindTarget(tree.Target) + " WHERE " + Scalar(tree.Predicate);
        }

        private string BindTarget(DbExpressionBinding target)
        {
            var set = (EntitySetBase)((DbScanExpression)target.Expression).Target;
            var row = new RecordVal();
            foreach (var member in set.ElementType.Members)
                row.Fields.Add(new KeyValuePair<string, Val>(member.Name, new ScalarVal(Quote(member.Name))));
            variables[target.VariableName] = row;
            return TableName(set);
        }

        private void AppendReturning(StringBuilder sql, DbExpression returning)
        {
            if (returning == null)
                return;
            var row = (RecordVal)Eval(returning);
            sql.Append(" RETURNING ").Append(string.Join(", ", row.Fields.Select(f => ((ScalarVal)f.Value).Sql + " AS " + Quote(f.Key))));
        }

        #endregion

        #region Relational expressions

        private Select ToSelect(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return ScanSelect(scan, "Extent");
                case DbFilterExpression filter:
                {
                    var s = InputSelect(filter.Input, CanExtend);
                    s.Where.Add(Scalar(filter.Predicate));
                    return s;
                }
                case DbProjectExpression project:
                {
                    var s = InputSelect(project.Input, x => !x.Distinct && !x.IsGrouped);
                    s.Row = Eval(project.Projection);
                    return s;
                }
                case DbSortExpression sort:
                {
                    var s = InputSelect(sort.Input, CanExtend);
                    s.OrderBy = OrderBy(sort.SortOrder);
                    return s;
                }
                case DbSkipExpression skip:
                {
                    var s = InputSelect(skip.Input, CanExtend);
                    s.OrderBy = OrderBy(skip.SortOrder);
                    s.Offset = Scalar(skip.Count);
                    return s;
                }
                case DbLimitExpression limit:
                {
                    var s = ToSelect(limit.Argument);
                    if (s.Limit != null || (limit.WithTies && s.OrderBy == null))
                        s = Wrap(s, "Limit");
                    s.Limit = Scalar(limit.Limit);
                    s.WithTies = limit.WithTies;
                    return s;
                }
                case DbDistinctExpression distinct:
                {
                    var s = ToSelect(distinct.Argument);
                    if (!s.IsPlain)
                        s = Wrap(s, "Distinct");
                    s.Distinct = true;
                    return s;
                }
                case DbGroupByExpression groupBy:
                    return GroupBySelect(groupBy);
                case DbJoinExpression join:
                {
                    var left = FromItem(join.Left);
                    var right = FromItem(join.Right);
                    string from;
                    switch (join.ExpressionKind)
                    {
                        case DbExpressionKind.InnerJoin:
                            from = left + " INNER JOIN " + right + " ON " + Scalar(join.JoinCondition);
                            break;
                        case DbExpressionKind.LeftOuterJoin:
                            from = left + " LEFT OUTER JOIN " + right + " ON " + Scalar(join.JoinCondition);
                            break;
                        case DbExpressionKind.FullOuterJoin:
                            from = left + " FULL OUTER JOIN " + right + " ON " + Scalar(join.JoinCondition);
                            break;
                        default:
                            from = left + " CROSS JOIN " + right;
                            break;
                    }
                    return new Select { From = from, Row = Record(join.Left.VariableName, join.Right.VariableName) };
                }
                case DbCrossJoinExpression crossJoin:
                {
                    var from = string.Join(" CROSS JOIN ", crossJoin.Inputs.Select(FromItem));
                    return new Select { From = from, Row = Record(crossJoin.Inputs.Select(i => i.VariableName).ToArray()) };
                }
                case DbApplyExpression apply:
                {
                    var input = FromItem(apply.Input);
                    var applied = FromItem(apply.Apply, true);
                    var from = apply.ExpressionKind == DbExpressionKind.CrossApply
                        ? input + " CROSS JOIN LATERAL " + applied
                        : input + " LEFT OUTER JOIN LATERAL " + applied + " ON TRUE";
                    return new Select { From = from, Row = Record(apply.Input.VariableName, apply.Apply.VariableName) };
                }
                case DbUnionAllExpression union:
                    return SetOperation(union.Left, union.Right, "UNION ALL", "UnionAll");
                case DbIntersectExpression intersect:
                    return SetOperation(intersect.Left, intersect.Right, "INTERSECT", "Intersect");
                case DbExceptExpression except:
                    return SetOperation(except.Left, except.Right, "EXCEPT", "Except");
                case DbNewInstanceExpression collection when collection.ResultType.EdmType is CollectionType:
                {
                    var rows = collection.Arguments.Select(a => "SELECT " + Scalar(a) + " AS " + Quote("X")).ToList();
                    var sql = rows.Count == 0 ? "SELECT NULL AS " + Quote("X") + " WHERE FALSE" : string.Join(" UNION ALL ", rows);
                    var alias = NewAlias("SingleRowTable");
                    return new Select { From = "(" + sql + ") AS " + Quote(alias), Row = new ScalarVal(Quote(alias) + "." + Quote("X")) };
                }
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported by the PostgreSQL provider.");
            }
        }

        /// <summary>A WHERE or ORDER BY can still be added to a select that neither groups nor cuts its rows.</summary>
        private static bool CanExtend(Select s) => !s.IsGrouped && s.Limit == null && s.Offset == null && !s.Distinct;

        /// <summary>
        /// Binds an input: its select is extended in place when canMerge allows, else wrapped as a subquery.
        /// </summary>
        private Select InputSelect(DbExpressionBinding binding, Func<Select, bool> canMerge) =>
            InputSelect(binding.Expression, binding.VariableName, canMerge);

        private Select InputSelect(DbExpression input, string variableName, Func<Select, bool> canMerge)
        {
            var s = input is DbScanExpression scan ? ScanSelect(scan, variableName) : ToSelect(input);
            if (!canMerge(s))
                s = Wrap(s, variableName);
            variables[variableName] = s.Row;
            return s;
        }

        private Select ScanSelect(DbScanExpression scan, string aliasHint)
        {
            var alias = NewAlias(aliasHint);
            var row = new RecordVal();
            foreach (var member in scan.Target.ElementType.Members)
                row.Fields.Add(new KeyValuePair<string, Val>(member.Name, new ScalarVal(Quote(alias) + "." + Quote(member.Name))));
            return new Select { From = TableName(scan.Target) + " AS " + Quote(alias), Row = row };
        }

        private string FromItem(DbExpressionBinding binding) => FromItem(binding, false);

        private string FromItem(DbExpressionBinding binding, bool lateral)
        {
            if (!lateral && binding.Expression is DbScanExpression scan)
            {
                var s = ScanSelect(scan, binding.VariableName);
                variables[binding.VariableName] = s.Row;
                return s.From;
            }
            var sql = Render(ToSelect(binding.Expression), out var shape);
            var alias = NewAlias(binding.VariableName);
            variables[binding.VariableName] = FromShape(alias, shape);
            return "(" + sql + ") AS " + Quote(alias);
        }

        private Select Wrap(Select inner, string aliasHint)
        {
            var sql = Render(inner, out var shape);
            var alias = NewAlias(aliasHint);
            return new Select { From = "(" + sql + ") AS " + Quote(alias), Row = FromShape(alias, shape) };
        }

        private Select GroupBySelect(DbGroupByExpression groupBy)
        {
            var s = InputSelect(groupBy.Input.Expression, groupBy.Input.VariableName, x => x.IsPlain);
            variables[groupBy.Input.GroupVariableName] = variables[groupBy.Input.VariableName];
            var rowType = (RowType)((CollectionType)groupBy.ResultType.EdmType).TypeUsage.EdmType;
            var row = new RecordVal();
            var keys = new List<string>();
            var i = 0;
            foreach (var key in groupBy.Keys)
            {
                var sql = key is DbConstantExpression ? "CAST(" + Scalar(key) + " AS " + StoreTypeName(key.ResultType) + ")" : Scalar(key);
                keys.Add(sql);
                row.Fields.Add(new KeyValuePair<string, Val>(rowType.Properties[i++].Name, new ScalarVal(sql)));
            }
            foreach (var aggregate in groupBy.Aggregates)
                row.Fields.Add(new KeyValuePair<string, Val>(rowType.Properties[i++].Name, new ScalarVal(Aggregate((DbFunctionAggregate)aggregate))));
            s.Row = row;
            s.IsGrouped = true;
            if (keys.Count > 0)
                s.GroupBy = string.Join(", ", keys);
            return s;
        }

        private Select SetOperation(DbExpression left, DbExpression right, string op, string aliasHint)
        {
            var leftSql = Render(ToSelect(left), out var shape);
            var rightSql = Render(ToSelect(right), out _);
            var alias = NewAlias(aliasHint);
            return new Select
            {
                From = "((" + leftSql + ") " + op + " (" + rightSql + ")) AS " + Quote(alias),
                Row = FromShape(alias, shape)
            };
        }

        private RecordVal Record(params string[] variableNames)
        {
            var row = new RecordVal();
            foreach (var name in variableNames)
                row.Fields.Add(new KeyValuePair<string, Val>(name, variables[name]));
            return row;
        }

        private string OrderBy(IEnumerable<DbSortClause> clauses)
        {
            return string.Join(", ", clauses.Select(c =>
                (c.Expression is DbConstantExpression ? "CAST(" + Scalar(c.Expression) + " AS " + StoreTypeName(c.Expression.ResultType) + ")" : Scalar(c.Expression))
                + (c.Ascending ? " ASC" : " DESC")));
        }

        private string Render(Select s, out Shape shape)
        {
            var columns = new List<string>();
            var names = new HashSet<string>(StringComparer.Ordinal);
            shape = Flatten(s.Row, "C1", columns, names);
            if (columns.Count == 0)
                columns.Add("1 AS " + Quote(Unique("C1", names)));

            // One column a line, as SQL Server's generator lays them out.
            var sql = new StringBuilder("SELECT ");
            if (s.Distinct)
                sql.Append("DISTINCT ");
            sql.Append("\n    ").Append(string.Join(",\n    ", columns));
            sql.Append("\n    FROM ").Append(s.From);
            if (s.Where.Count > 0)
                sql.Append("\n    WHERE ").Append(string.Join(" AND ", s.Where.Select(w => "(" + w + ")")));
            if (s.GroupBy != null)
                sql.Append("\n    GROUP BY ").Append(s.GroupBy);
            if (s.OrderBy != null)
                sql.Append("\n    ORDER BY ").Append(s.OrderBy);
            if (s.Offset != null)
                sql.Append("\n    OFFSET ").Append(s.Offset).Append(" ROWS");
            if (s.Limit != null)
                sql.Append(s.WithTies ? "\n    FETCH FIRST " + s.Limit + " ROWS WITH TIES" : "\n    LIMIT " + s.Limit);
            return sql.ToString();
        }

        private Shape Flatten(Val value, string name, List<string> columns, HashSet<string> names)
        {
            if (value is ScalarVal scalar)
            {
                var column = Unique(name, names);
                columns.Add(scalar.Sql + " AS " + Quote(column));
                return new ColumnShape(column);
            }
            var record = (RecordVal)value;
            var shape = new RecordShape();
            foreach (var field in record.Fields)
                shape.Fields.Add(new KeyValuePair<string, Shape>(field.Key, Flatten(field.Value, field.Key, columns, names)));
            return shape;
        }

        private static string Unique(string name, HashSet<string> names)
        {
            var candidate = name;
            for (var i = 1; !names.Add(candidate); i++)
                candidate = name + i;
            return candidate;
        }

        private Val FromShape(string alias, Shape shape)
        {
            if (shape is ColumnShape column)
                return new ScalarVal(Quote(alias) + "." + Quote(column.Column));
            var record = new RecordVal();
            foreach (var field in ((RecordShape)shape).Fields)
                record.Fields.Add(new KeyValuePair<string, Val>(field.Key, FromShape(alias, field.Value)));
            return record;
        }

        private string NewAlias(string hint)
        {
            var alias = hint;
            while (!aliases.Add(alias))
                alias = hint + "_" + (++aliasCounter);
            return alias;
        }

        /// <summary>A subquery in an expression: its single column.</summary>
        private string SubQuery(DbExpression e) => "(" + Render(ToSelect(e), out _) + ")";

        #endregion

        #region Scalar expressions

        private string Scalar(DbExpression e)
        {
            var value = Eval(e);
            if (value is ScalarVal scalar)
                return scalar.Sql;
            throw new NotSupportedException("A row value of " + e.ExpressionKind + " cannot be used as a scalar by the PostgreSQL provider.");
        }

        private Val Eval(DbExpression e)
        {
            switch (e)
            {
                case DbVariableReferenceExpression variable:
                    return variables[variable.VariableName];
                case DbPropertyExpression property:
                {
                    var instance = Eval(property.Instance);
                    if (instance is RecordVal record)
                        return record[property.Property.Name];
                    throw new NotSupportedException("Property " + property.Property.Name + " of a scalar value is not supported by the PostgreSQL provider.");
                }
                case DbNewInstanceExpression newInstance when !(newInstance.ResultType.EdmType is CollectionType):
                {
                    var record = new RecordVal();
                    var members = ((StructuralType)newInstance.ResultType.EdmType).Members;
                    for (var i = 0; i < newInstance.Arguments.Count; i++)
                        record.Fields.Add(new KeyValuePair<string, Val>(members[i].Name, Eval(newInstance.Arguments[i])));
                    return record;
                }
                case DbConstantExpression constant:
                    return new ScalarVal(Constant(constant));
                case DbNullExpression nullExpression:
                    return new ScalarVal("CAST(NULL AS " + StoreTypeName(nullExpression.ResultType) + ")");
                case DbParameterReferenceExpression parameter:
                    return new ScalarVal("@" + parameter.ParameterName);
                case DbComparisonExpression comparison:
                    return new ScalarVal("(" + Scalar(comparison.Left) + " " + ComparisonOperator(comparison.ExpressionKind) + " " + Scalar(comparison.Right) + ")");
                case DbAndExpression and:
                    return new ScalarVal("(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")");
                case DbOrExpression or:
                    return new ScalarVal("(" + Scalar(or.Left) + " OR " + Scalar(or.Right) + ")");
                case DbNotExpression not when not.Argument is DbIsEmptyExpression isEmpty:
                    return new ScalarVal("EXISTS " + SubQuery(isEmpty.Argument));
                case DbNotExpression not:
                    return new ScalarVal("(NOT " + Scalar(not.Argument) + ")");
                case DbIsNullExpression isNull:
                    return new ScalarVal("(" + Scalar(isNull.Argument) + " IS NULL)");
                case DbArithmeticExpression arithmetic:
                    return new ScalarVal(Arithmetic(arithmetic));
                case DbCaseExpression caseExpression:
                {
                    var sql = new StringBuilder("CASE");
                    for (var i = 0; i < caseExpression.When.Count; i++)
                        sql.Append(" WHEN ").Append(Scalar(caseExpression.When[i])).Append(" THEN ").Append(Scalar(caseExpression.Then[i]));
                    if (caseExpression.Else != null)
                        sql.Append(" ELSE ").Append(Scalar(caseExpression.Else));
                    return new ScalarVal(sql.Append(" END").ToString());
                }
                case DbCastExpression cast:
                    return new ScalarVal("CAST(" + Scalar(cast.Argument) + " AS " + StoreTypeName(cast.ResultType) + ")");
                case DbLikeExpression like:
                {
                    // PostgreSQL's LIKE compares with case, while SQL Server's default collations
                    // ignore case, so the same pattern can match fewer rows here than there.
                    var sql = "(" + Scalar(like.Argument) + " LIKE " + Scalar(like.Pattern);
                    if (like.Escape != null && !(like.Escape is DbNullExpression))
                        sql += " ESCAPE " + Scalar(like.Escape);
                    return new ScalarVal(sql + ")");
                }
                case DbInExpression inExpression:
                    return new ScalarVal(inExpression.List.Count == 0
                        ? "FALSE"
                        : "(" + Scalar(inExpression.Item) + " IN (" + string.Join(", ", inExpression.List.Select(Scalar)) + "))");
                case DbFunctionExpression function:
                    return new ScalarVal(Function(function));
                case DbElementExpression element:
                    return new ScalarVal(SubQuery(element.Argument));
                case DbIsEmptyExpression isEmpty:
                    return new ScalarVal("(NOT EXISTS " + SubQuery(isEmpty.Argument) + ")");
                case DbQuantifierExpression quantifier:
                {
                    var s = InputSelect(quantifier.Input, x => x.IsPlain);
                    var predicate = Scalar(quantifier.Predicate);
                    s.Where.Add(quantifier.ExpressionKind == DbExpressionKind.Any ? predicate : "NOT (" + predicate + ") OR (" + predicate + ") IS NULL");
                    s.Row = new ScalarVal("1");
                    var sql = "EXISTS (" + Render(s, out _) + ")";
                    return new ScalarVal(quantifier.ExpressionKind == DbExpressionKind.Any ? sql : "(NOT " + sql + ")");
                }
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported by the PostgreSQL provider.");
            }
        }

        private static string ComparisonOperator(DbExpressionKind kind)
        {
            switch (kind)
            {
                case DbExpressionKind.Equals: return "=";
                case DbExpressionKind.NotEquals: return "<>";
                case DbExpressionKind.LessThan: return "<";
                case DbExpressionKind.LessThanOrEquals: return "<=";
                case DbExpressionKind.GreaterThan: return ">";
                case DbExpressionKind.GreaterThanOrEquals: return ">=";
                default: throw new NotSupportedException(kind.ToString());
            }
        }

        private string Arithmetic(DbArithmeticExpression e)
        {
            if (e.ExpressionKind == DbExpressionKind.UnaryMinus)
                return "(-" + Scalar(e.Arguments[0]) + ")";
            string op;
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Plus: op = "+"; break;
                case DbExpressionKind.Minus: op = "-"; break;
                case DbExpressionKind.Multiply: op = "*"; break;
                case DbExpressionKind.Divide: op = "/"; break;
                case DbExpressionKind.Modulo: op = "%"; break;
                default: throw new NotSupportedException(e.ExpressionKind.ToString());
            }
            return "(" + Scalar(e.Arguments[0]) + " " + op + " " + Scalar(e.Arguments[1]) + ")";
        }

        private string Aggregate(DbFunctionAggregate aggregate)
        {
            var argument = (aggregate.Distinct ? "DISTINCT " : "") + string.Join(", ", aggregate.Arguments.Select(Scalar));
            var resultType = StoreTypeName(aggregate.ResultType);
            switch (aggregate.Function.Name)
            {
                case "Count": return "CAST(COUNT(" + argument + ") AS int4)";
                case "BigCount": return "COUNT(" + argument + ")";
                case "Sum": return "CAST(SUM(" + argument + ") AS " + resultType + ")";
                case "Avg": return "CAST(AVG(" + argument + ") AS " + resultType + ")";
                case "Min": return "MIN(" + argument + ")";
                case "Max": return "MAX(" + argument + ")";
                case "StDev": return "STDDEV_SAMP(" + argument + ")";
                case "StDevP": return "STDDEV_POP(" + argument + ")";
                case "Var": return "VAR_SAMP(" + argument + ")";
                case "VarP": return "VAR_POP(" + argument + ")";
                default: throw new NotSupportedException("Aggregate " + aggregate.Function.FullName + " is not supported by the PostgreSQL provider.");
            }
        }

        private string Function(DbFunctionExpression e)
        {
            var f = e.Function;
            var a = e.Arguments.Select(Scalar).ToList();
            if (f.NamespaceName != "Edm")
                return FunctionName(f) + "(" + string.Join(", ", a) + ")";

            switch (f.Name)
            {
                // strings
                case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                // strpos, and the right() equality for EndsWith, also compare with case. So
                // Contains, StartsWith and EndsWith can match fewer rows than SQL Server does
                // under a collation that ignores case.
                case "Contains": return "(strpos(" + a[0] + ", " + a[1] + ") > 0)";
                case "StartsWith": return "(strpos(" + a[0] + ", " + a[1] + ") = 1)";
                case "EndsWith": return "(right(" + a[0] + ", length(" + a[1] + ")) = " + a[1] + ")";
                case "IndexOf": return "strpos(" + a[1] + ", " + a[0] + ")";
                case "Length": return "length(" + a[0] + ")";
                case "Left": return "left(" + a[0] + ", " + a[1] + ")";
                case "Right": return "right(" + a[0] + ", " + a[1] + ")";
                case "Substring": return "substr(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "ToUpper": return "upper(" + a[0] + ")";
                case "ToLower": return "lower(" + a[0] + ")";
                case "Trim": return "btrim(" + a[0] + ")";
                case "LTrim": return "ltrim(" + a[0] + ")";
                case "RTrim": return "rtrim(" + a[0] + ")";
                case "Replace": return "replace(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Reverse": return "reverse(" + a[0] + ")";
                // dates
                case "Year": return DatePart("year", a[0]);
                case "Month": return DatePart("month", a[0]);
                case "Day": return DatePart("day", a[0]);
                case "Hour": return DatePart("hour", a[0]);
                case "Minute": return DatePart("minute", a[0]);
                case "Second": return "CAST(floor(date_part('second', " + a[0] + ")) AS int4)";
                case "Millisecond": return "CAST(floor(date_part('milliseconds', " + a[0] + ")) AS int4) % 1000";
                case "DayOfYear": return DatePart("doy", a[0]);
                // LOCALTIMESTAMP and now() both give the start time of the current PostgreSQL
                // transaction, so every read inside one transaction returns the same value. SQL
                // Server's provider maps these three functions to SYSDATETIME, SYSUTCDATETIME and
                // SYSDATETIMEOFFSET, which read the clock when they are evaluated.
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "CurrentUtcDateTime": return "(now() AT TIME ZONE 'UTC')";
                case "CurrentDateTimeOffset": return "now()";
                case "TruncateTime": return "date_trunc('day', " + a[0] + ")";
                case "CreateDateTime": return "make_timestamp(" + string.Join(", ", a.Take(5)) + ", CAST(" + a[5] + " AS float8))";
                case "AddYears": return AddInterval(a, "years");
                case "AddMonths": return AddInterval(a, "months");
                case "AddDays": return AddInterval(a, "days");
                case "AddHours": return AddInterval(a, "hours");
                case "AddMinutes": return AddInterval(a, "mins");
                case "AddSeconds": return AddInterval(a, "secs");
                case "AddMilliseconds": return "(" + a[0] + " + make_interval(secs => CAST(" + a[1] + " AS float8) / 1000))";
                case "DiffYears": return "CAST(date_part('year', " + a[1] + ") - date_part('year', " + a[0] + ") AS int4)";
                case "DiffMonths":
                    return "CAST((date_part('year', " + a[1] + ") - date_part('year', " + a[0] + ")) * 12 + date_part('month', " + a[1] + ") - date_part('month', " + a[0] + ") AS int4)";
                case "DiffDays": return "CAST(date_part('day', date_trunc('day', " + a[1] + ") - date_trunc('day', " + a[0] + ")) AS int4)";
                case "DiffHours": return DiffSeconds("hour", a, 3600);
                case "DiffMinutes": return DiffSeconds("minute", a, 60);
                case "DiffSeconds": return DiffSeconds("second", a, 1);
                // numbers
                case "Abs": return "abs(" + a[0] + ")";
                case "Ceiling": return "ceil(" + a[0] + ")";
                case "Floor": return "floor(" + a[0] + ")";
                case "Round":
                    // With one argument, round keeps the argument's type. For a float8 argument,
                    // PostgreSQL breaks ties in a platform-dependent way and usually rounds halves
                    // to even. The two-argument form goes through numeric, which rounds halves
                    // away from zero, as SQL Server's ROUND does.
                    return a.Count == 1 ? "round(" + a[0] + ")"
                        : "CAST(round(CAST(" + a[0] + " AS numeric), " + a[1] + ") AS " + StoreTypeName(e.ResultType) + ")";
                case "Truncate": return "CAST(trunc(CAST(" + a[0] + " AS numeric), " + a[1] + ") AS " + StoreTypeName(e.ResultType) + ")";
                case "Power": return "power(" + a[0] + ", " + a[1] + ")";
                case "BitwiseAnd": return "(" + a[0] + " & " + a[1] + ")";
                case "BitwiseOr": return "(" + a[0] + " | " + a[1] + ")";
                case "BitwiseXor": return "(" + a[0] + " # " + a[1] + ")";
                case "BitwiseNot": return "(~" + a[0] + ")";
                case "NewGuid": return "gen_random_uuid()";
                default:
                    throw new NotSupportedException("Function " + f.FullName + " is not supported by the PostgreSQL provider.");
            }
        }

        private static string DatePart(string part, string argument) => "CAST(date_part('" + part + "', " + argument + ") AS int4)";

        private static string AddInterval(IList<string> a, string unit) =>
            "(" + a[0] + " + make_interval(" + unit + " => " + (unit == "secs" ? "CAST(" + a[1] + " AS float8)" : a[1]) + "))";

        private static string DiffSeconds(string unit, IList<string> a, int seconds) =>
            "CAST(floor(date_part('epoch', date_trunc('" + unit + "', " + a[1] + ") - date_trunc('" + unit + "', " + a[0] + ")) / " + seconds + ") AS int4)";

        private string Constant(DbConstantExpression constant)
        {
            var value = constant.Value;
            if (constantsAsParameters)
            {
                var parameter = CreateParameter("p" + Parameters.Count, constant.ResultType, value);
                Parameters.Add(parameter);
                return "@" + parameter.ParameterName;
            }
            return Literal(value);
        }

        internal static string Literal(object value)
        {
            switch (value)
            {
                case null:
                    return "NULL";
                case bool b:
                    return b ? "TRUE" : "FALSE";
                case string s:
                    return "'" + s.Replace("'", "''") + "'";
                case DateTime d:
                    // Only six fractional digits are written, so the seventh tick digit of a
                    // DateTime is dropped: 12:00:00.1234567 becomes 12:00:00.123456. SQL Server's
                    // provider writes all seven digits for a datetime2 literal.
                    return "TIMESTAMP '" + d.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
                case DateTimeOffset o:
                    return "TIMESTAMPTZ '" + o.ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", CultureInfo.InvariantCulture) + "'";
                case TimeSpan t:
                    return "INTERVAL '" + (t.Ticks / 10) + " microseconds'";
                case Guid g:
                    return "CAST('" + g + "' AS uuid)";
                case byte[] bytes:
                    return "CAST('\\x" + string.Concat(bytes.Select(x => x.ToString("x2"))) + "' AS bytea)";
                case float f:
                    return "CAST('" + f.ToString("R", CultureInfo.InvariantCulture) + "' AS float4)";
                case double d:
                    return "CAST('" + d.ToString("R", CultureInfo.InvariantCulture) + "' AS float8)";
                case decimal m:
                    return "CAST(" + m.ToString(CultureInfo.InvariantCulture) + " AS numeric)";
                case short _:
                case byte _:
                case sbyte _:
                    return "CAST(" + Convert.ToString(value, CultureInfo.InvariantCulture) + " AS int2)";
                case long l:
                    return "CAST(" + l.ToString(CultureInfo.InvariantCulture) + " AS int8)";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        #endregion

        #region Names and types

        internal static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        internal static string TableName(EntitySetBase set)
        {
            if (set.MetadataProperties.TryGetValue("DefiningQuery", false, out var definingQuery) && definingQuery.Value != null)
                return "(" + definingQuery.Value + ")";
            var schema = set.Schema ?? set.EntityContainer.Name;
            return Quote(schema) + "." + Quote(set.Table ?? set.Name);
        }

        private static string FunctionName(EdmFunction function)
        {
            var name = function.StoreFunctionNameAttribute ?? function.Name;
            if (function.BuiltInAttribute)
                return name;
            return function.Schema != null ? Quote(function.Schema) + "." + Quote(name) : Quote(name);
        }

        private string StoreTypeName(TypeUsage type)
        {
            var storeType = manifest.GetStoreType(type);
            switch (storeType.EdmType.Name)
            {
                case "varchar":
                case "bpchar":
                    return "text";
                default:
                    return storeType.EdmType.Name;
            }
        }

        internal static NpgsqlParameter CreateParameter(string name, TypeUsage type, object value)
        {
            var parameter = new NpgsqlParameter { ParameterName = name, Value = value ?? DBNull.Value };
            if (type.EdmType is PrimitiveType primitive && TryGetDbType(primitive.PrimitiveTypeKind, out var dbType))
                parameter.NpgsqlDbType = dbType;
            return parameter;
        }

        internal static bool TryGetDbType(PrimitiveTypeKind kind, out NpgsqlDbType dbType)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: dbType = NpgsqlDbType.Boolean; return true;
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: dbType = NpgsqlDbType.Smallint; return true;
                case PrimitiveTypeKind.Int32: dbType = NpgsqlDbType.Integer; return true;
                case PrimitiveTypeKind.Int64: dbType = NpgsqlDbType.Bigint; return true;
                case PrimitiveTypeKind.Single: dbType = NpgsqlDbType.Real; return true;
                case PrimitiveTypeKind.Double: dbType = NpgsqlDbType.Double; return true;
                case PrimitiveTypeKind.Decimal: dbType = NpgsqlDbType.Numeric; return true;
                case PrimitiveTypeKind.String: dbType = NpgsqlDbType.Text; return true;
                case PrimitiveTypeKind.Binary: dbType = NpgsqlDbType.Bytea; return true;
                case PrimitiveTypeKind.DateTime: dbType = NpgsqlDbType.Timestamp; return true;
                case PrimitiveTypeKind.DateTimeOffset: dbType = NpgsqlDbType.TimestampTz; return true;
                case PrimitiveTypeKind.Time: dbType = NpgsqlDbType.Interval; return true;
                case PrimitiveTypeKind.Guid: dbType = NpgsqlDbType.Uuid; return true;
                default: dbType = NpgsqlDbType.Unknown; return false;
            }
        }

        #endregion
    }
}
