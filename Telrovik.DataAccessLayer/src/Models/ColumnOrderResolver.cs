using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Reflection;

namespace Models
{
	/// <summary>
	/// Reads from Entity Framework's execution plan at which position of the SQL result each
	/// property of a query's element type is read.
	/// </summary>
	internal static class ColumnOrderResolver
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Property name and column position; members of a complex property are named
		/// "Property_Member".
		/// </summary>
		public static IDictionary<string, int> GetColumnOrder(ObjectQuery query)
		{
			var queryState = GetProperty(query, "QueryState");
			var plan = queryState.GetType().GetMethod("GetExecutionPlan", Flags).Invoke(queryState, new object[] { null });
			var commandDefinition = plan.GetType().GetField("CommandDefinition", Flags).GetValue(plan);
			var generator = ((Array)commandDefinition.GetType().GetField("_columnMapGenerators", Flags).GetValue(commandDefinition)).GetValue(0);
			var columnMap = generator.GetType().GetField("_columnMap", Flags).GetValue(generator);

			var order = new Dictionary<string, int>();
			AddColumns(order, GetProperty(columnMap, "Element"), "");
			return order;
		}

		private static void AddColumns(IDictionary<string, int> order, object columnMap, string prefix)
		{
			foreach (var property in (Array)GetProperty(columnMap, "Properties"))
			{
				var name = prefix + (string)GetProperty(property, "Name");
				var position = property.GetType().GetProperty("ColumnPos", Flags);
				if (position != null)
					order[name] = (int)position.GetValue(property);
				else if (property.GetType().GetProperty("Properties", Flags) != null)
					AddColumns(order, property, name + "_");
			}
		}

		private static object GetProperty(object obj, string name)
		{
			return obj.GetType().GetProperty(name, Flags).GetValue(obj);
		}
	}
}
