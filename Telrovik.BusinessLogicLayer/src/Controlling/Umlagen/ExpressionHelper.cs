/*
 * Lets a LINQ query contain calls to PeriodePlaceholder whose meaning is supplied later. Replace
 * walks the query's expression tree, swaps each such call for the body of a given lambda, and
 * builds a new query on the same provider.
 */
using System;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
	using Telrovik.Utils.Linq;
	using System.Linq;
	using System.Linq.Expressions;

	static class ExpressionHelper
	{
		/// <summary>
		/// Serves only as a marker inside expression trees; calling it directly throws, so a query
		/// using it must go through Replace before it is enumerated.
		/// </summary>
		public static DateTime? PeriodePlaceholder<T>(this T buchung) => throw new NotImplementedException();

		public static IQueryable<T> Replace<T>(this IQueryable<T> query, LambdaExpression periodeReplacement)
		{
			var expression = new Visitor(periodeReplacement).Visit(query.Expression);
			return query.Provider.CreateQuery<T>(expression);
		}

		class Visitor : ExpressionVisitor
		{
			private readonly LambdaExpression periodeReplacement;

			public Visitor(LambdaExpression periodeReplacement)
			{
				this.periodeReplacement = periodeReplacement;
			}

			protected override Expression VisitMethodCall(MethodCallExpression node)
			{
				if (node.Method.IsGenericMethod && node.Method.GetGenericMethodDefinition() == typeof(ExpressionHelper).GetMethod(nameof(PeriodePlaceholder)))
					// replace PeriodePlaceholder<SomeType>(someParameter) with body of "Buchung => Periode.Datum"
					// (or with whatever lambda expression was passed to ExpressionHelper.Replace)
					return new ParameterReplacerVisitor(periodeReplacement.Parameters[0], node.Arguments[0])
						.Visit(periodeReplacement.Body);

				// Other method calls are kept, but their arguments are still visited, so nested
				// marker calls are replaced too.
				return base.VisitMethodCall(node);
			}
		}
	}
}
