/*
 * Expression visitor that records every parameter named with the "@rp" prefix, keyed by the name
 * after the prefix and mapped to the parameter's type; a name seen twice keeps the last type
 * visited.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.AccessControl;

namespace Telrovik.ReportingDataSource.Helpers
{
	internal class ReportParameterVisitor : ExpressionVisitor
	{
		readonly IDictionary<string, Type> parameters = new Dictionary<string, Type>();
		/// <summary>
		/// A fresh read-only view over the live dictionary on each get, so it reflects later
		/// visits.
		/// </summary>
		public IDictionary<string, Type> Parameters => new System.Collections.ObjectModel.ReadOnlyDictionary<string, Type>(parameters);
		readonly int prefixLength = "@rp".Length;

		protected override Expression VisitParameter(ParameterExpression node)
		{
			if (node.Name?.StartsWith("@rp") ?? false)
			{
				var paramName = node.Name.Substring(prefixLength);
				parameters[paramName] = node.Type;
			}

			return base.VisitParameter(node);
		}
	}
}
