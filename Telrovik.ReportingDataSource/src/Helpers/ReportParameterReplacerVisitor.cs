/*
 * Expression visitor that rewrites each parameter named with the "@rp" prefix into a member read
 * on a constant wrapping the parameter object, so "@rpFrom" becomes a read of From.
 */
using System;
using System.Linq.Expressions;

namespace Telrovik.ReportingDataSource.Helpers
{
	internal class ReportParameterReplacerVisitor : ExpressionVisitor
	{
		readonly ConstantExpression paramObject;
		readonly int prefixLength = "@rp".Length;
		public ReportParameterReplacerVisitor(object paramObject)
		{
			this.paramObject = Expression.Constant(paramObject, paramObject.GetType());
		}

		protected override Expression VisitParameter(ParameterExpression node)
		{
			if (paramObject != null)
			{
				if (node.Name?.StartsWith("@rp") ?? false)
				{
					var paramName = node.Name.Substring(prefixLength);
					// PropertyOrField throws if the object has no member of that name.
					return Expression.PropertyOrField(paramObject, paramName);
				}
			}

			return base.VisitParameter(node);
		}
	}
}
