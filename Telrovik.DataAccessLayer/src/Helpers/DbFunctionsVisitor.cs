/*
 * Rewrites LINQ expression trees so that DateTime arithmetic and DateTime construction become
 * calls to the DbFunctions methods that Entity Framework maps to canonical functions. It also
 * turns type tests against types with no conceptual-model entity into the constant false. The
 * static Convert methods run it without an object context. DbFunctionsVisitorExtensions.AsDbQuery
 * passes a lazily created context, so the model metadata is read only when a type test is actually
 * visited.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.DataAccessLayer.Helpers
{
	public class DbFunctionsVisitor : ExpressionVisitor
	{
		/// <summary>
		/// Set only through the constructor; when it is null, VisitTypeBinary leaves every type
		/// test untouched.
		/// </summary>
		private readonly Lazy<System.Data.Entity.Infrastructure.IObjectContextAdapter> objectContext;
		/// <summary>
		/// Looked up by name alone, while the fields below are matched by their (DateTime?, int?)
		/// signature; addSecondsMethod serves only to carry the fractional part of AddDays.
		/// </summary>
		private static readonly MethodInfo createDateTimeMethod = typeof(DbFunctions).GetMethod("CreateDateTime", BindingFlags.Public | BindingFlags.Static);
		private static readonly MethodInfo addDaysMethod = typeof(DbFunctions).GetMethod("AddDays", new[] { typeof(DateTime?), typeof(int?) });
		private static readonly MethodInfo addMonthsMethod = typeof(DbFunctions).GetMethod("AddMonths", new[] { typeof(DateTime?), typeof(int?) });
		private static readonly MethodInfo addYearsMethod = typeof(DbFunctions).GetMethod("AddYears", new[] { typeof(DateTime?), typeof(int?) });
		private static readonly MethodInfo addSecondsMethod = typeof(DbFunctions).GetMethod("AddSeconds", new[] { typeof(DateTime?), typeof(int?) });

		/// <summary>
		/// The static converters build a visitor without an object context, so a type test reaching
		/// VisitTypeBinary through them is left as it is.
		/// </summary>
		public static Expression<T> Convert<T>(Expression<T> expression)
		{
			return (Expression<T>)new DbFunctionsVisitor().Visit(expression);
		}

		public static Expression Convert(Expression expression)
		{
			return new DbFunctionsVisitor().Visit(expression);
		}

		public DbFunctionsVisitor(Lazy<System.Data.Entity.Infrastructure.IObjectContextAdapter> objectContext = null)
		{
			this.objectContext = objectContext;
		}

		protected override Expression VisitMethodCall(MethodCallExpression node)
		{
			// Builds DbFunctions.X(instance, argument), with the visited instance lifted to
			// DateTime? and the argument to int?. It then converts the nullable result back to
			// DateTime, so the node keeps its original type.
			Expression GetExpression(MethodInfo method)
			{
				return Expression.Convert(Expression.Call(null, method, Expression.Convert(Visit(node.Object), typeof(DateTime?)), Expression.Convert(node.Arguments[0], typeof(int?))), typeof(DateTime));
			}

			// Matches methods reflected on DateTime or DateTime?; any other call, and any DateTime
			// method not listed, falls through to the base visitor.
			if ((Nullable.GetUnderlyingType(node.Method.ReflectedType) ?? node.Method.ReflectedType) == typeof(DateTime))
			{
				switch (node.Method.Name)
				{
					case nameof(DateTime.AddDays):
						// Whole days go through AddDays and the fractional part is added as seconds.
						var fraction = Expression.Subtract(node.Arguments[0], Expression.Convert(Expression.Convert(node.Arguments[0], typeof(int)), typeof(double)));
						return Expression.Convert(Expression.Call(null, addSecondsMethod, Expression.Convert(GetExpression(addDaysMethod), typeof(DateTime?)), Expression.Convert(Expression.Multiply(fraction, Expression.Constant(86400.0)), typeof(int?))), typeof(DateTime));
					case nameof(DateTime.AddMonths):
						return GetExpression(addMonthsMethod);
					case nameof(DateTime.AddYears):
						return GetExpression(addYearsMethod);
				}
			}
			return base.VisitMethodCall(node);
		}

		protected override Expression VisitNew(NewExpression node)
		{
			// Replaces the constructor with DbFunctions.CreateDateTime. Forms with six or more
			// arguments contribute only their first six, and seconds are lifted to double? to fit
			// CreateDateTime's parameter.
			if (node.Type == typeof(DateTime))
			{
				// Year, month and day are always used; hour, minute and second are used when the
				// constructor supplies them and are set to zero otherwise.
				var arguments = new Expression[]
				{
					Expression.Convert(node.Arguments[0],typeof(int?)),
					Expression.Convert(node.Arguments[1],typeof(int?)),
					Expression.Convert(node.Arguments[2],typeof(int?)),
					node.Arguments.Count >= 6 ? Expression.Convert(node.Arguments[3],typeof(int?)) : (Expression)Expression.Constant(0,typeof(int?)),
					node.Arguments.Count >= 6 ? Expression.Convert(node.Arguments[4],typeof(int?)) : (Expression)Expression.Constant(0,typeof(int?)),
					node.Arguments.Count >= 6 ? Expression.Convert(node.Arguments[5],typeof(double?)) : (Expression)Expression.Constant(0.0,typeof(double?))
				};

				return Expression.Convert(Expression.Call(null, createDateTimeMethod, arguments), typeof(DateTime));
			}
			return base.VisitNew(node);
		}

		protected override Expression VisitTypeBinary(TypeBinaryExpression node)
		{
			if (objectContext == null)
			{
				return base.VisitTypeBinary(node);
			}
			// GetObjectType maps a proxy type to its entity type, so the name compared below is
			// the mapped class name.
			var typeName = System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(node.TypeOperand).Name;

			// Reading Value creates the context on first use. If no conceptual-model entity type
			// has that name, the test is replaced by false instead of being translated; a matching
			// name keeps the test.
			if (!objectContext.Value.ObjectContext.MetadataWorkspace.GetItems<System.Data.Entity.Core.Metadata.Edm.EntityType>(System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace).Any(e => e.Name == typeName))
			{
				return Expression.Constant(false);
			}
			return base.VisitTypeBinary(node);
		}
	}
}
