/*
 * Extracts from an Entity Framework DbQuery what is needed to reuse its generated SQL: the command
 * text, the result column aliases, store-specific parameters and the column order of mapped
 * properties. The constructor computes all of these once, reaching the underlying ObjectQuery
 * through the non-public InternalQuery property. GetWhereCondition later re-parses the stored SQL
 * to move its WHERE clause onto another table name.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Telrovik.DataAccessLayer.Helpers
{
	internal class QueryAnalyzer
	{
		private readonly IQueryable query;
		private readonly Type type;
		private readonly ObjectQuery objQuery;
		/// <summary>
		/// Group 1 captures the select list between SELECT and a FROM that does not touch a double
		/// quote, matched case-insensitively and across lines.
		/// </summary>
		private static readonly Regex fieldNamesRegex = new Regex(@"(?is)SELECT(.*?)(?<!\w*\"")FROM(?!\w*?\"")(.*?)(?=WHERE|ORDER|$)");
		/// <summary>
		/// Each match yields the identifier after an AS, optionally in brackets or quotes, that is
		/// followed by a comma or the end; since . does not cross line breaks, a match stays within
		/// one line.
		/// </summary>
		private static readonly Regex fieldNameRegex = new Regex(@"(.*AS [\[""]?(\w+)[\]""]?(\,|$))");
		/// <summary>
		/// Groups: 1 is the FROM source, 3 its alias after AS, and 4 the condition up to ORDER or
		/// the end of the text.
		/// </summary>
		private static readonly Regex whereRegex = new Regex(@"(?is)SELECT.*?(?<!\w*\"")FROM(?!\w*?\"")(.*?)(\s+AS\s+(.*?))\s+(?!\w*?\"")WHERE(?!\w*?\"")\s+(.*?)(?=ORDER|$)");

		public QueryAnalyzer(IQueryable query)
		{
			this.query = query;
			// The element type comes from the IQueryable<T> interface and is needed to close
			// DbQuery<> for the reflective lookups.
			type = query.GetType().GetInterface("IQueryable`1").GenericTypeArguments[0];

			var internalQuery = typeof(DbQuery<>).MakeGenericType(this.type).GetProperty("InternalQuery", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(query);
			objQuery = (ObjectQuery)internalQuery.GetType().GetProperty("ObjectQuery").GetValue(internalQuery);

			SQL = GetSQL();
			FieldNames = GetFieldNames(SQL);
			var command = ((EntityConnection)objQuery.Context.Connection).StoreConnection.CreateCommand();
			// Parameters are created from the store connection's command so they suit its
			// provider, and null values are sent as DBNull. The Select is lazy, so each
			// enumeration creates fresh parameter objects.
			Parameters = objQuery.Parameters.Select(p => { var parameter = command.CreateParameter(); parameter.ParameterName = p.Name; parameter.Value = p.Value ?? System.DBNull.Value; return parameter; });
			PropertyOrder = ColumnOrderResolver.GetColumnOrder(objQuery).OrderBy(c => c.Value).ToArray();
		}

		public string SQL { get; }
		public IEnumerable<string> FieldNames { get; }

		private string GetSQL()
		{
			return (string)typeof(DbQuery<>).MakeGenericType(type).GetProperty("Sql").GetValue(query);
		}

		public IEnumerable<DbParameter> Parameters { get; }
		public IEnumerable<KeyValuePair<string, int>> PropertyOrder { get; }

		private static IEnumerable<string> GetFieldNames(string sqlQuery)
		{
			var selectMatch = fieldNamesRegex.Match(sqlQuery);

			var selectList = selectMatch.Groups[1].Value.Trim();
			var matches = fieldNameRegex.Matches(selectList);

			return matches.OfType<Match>().Select(m => m.Groups[2].Value);
		}

		public string GetWhereCondition(string baseTableName)
		{
			var whereMatch = whereRegex.Match(SQL);

			if (whereMatch == null || !whereMatch.Success)
			{
				return null;
			}

			var originalTableAlias = whereMatch.Groups[3].Value;
			var condition = whereMatch.Groups[4].Value;

			// Example: alias [Extent1] and condition "[Extent1].[Age] > 3" with baseTableName
			// Person give "[Person].[Age] > 3".
			return condition.Replace(originalTableAlias + ".", "[" + baseTableName + "].");
		}
	}
}
