using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Telrovik.DataAccessLayer.Helpers
{
	/// <summary>
	/// Rewrites DateTime arithmetic and DateTime construction inside a query expression into
	/// DbFunctions calls that Entity Framework can translate to SQL.
	/// </summary>
	public class DbFunctionsVisitor : ExpressionVisitor
	{
		private readonly Lazy<System.Data.Entity.Infrastructure.IObjectContextAdapter> objectContext;
		private static readonly MethodInfo createDateTimeMethod = typeof(DbFunctions).GetMethod("CreateDateTime", BindingFlags.Public | BindingFlags.Static);
		private static readonly MethodInfo addDaysMethod = typeof(DbFunctions).GetMethod("AddDays", new[] { typeof(DateTime?), typeof(int?) });
		private static readonly MethodInfo addMonthsMethod = typeof(DbFunctions).GetMethod("AddMonths", new[] { typeof(DateTime?), typeof(int?) });
		private static readonly MethodInfo addYearsMethod = typeof(DbFunctions).GetMethod("AddYears", new[] { typeof(DateTime?), typeof(int?) });

		/// <summary>
		/// The static converters build a visitor without an object context, so a type test reaching
		/// VisitTypeBinary through them would fail on the null Lazy.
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
			Expression GetExpression(MethodInfo method)
			{
				// DbFunctions works on nullable values, so the receiver and the count are cast to
				// DateTime? and int?, and the result is cast back to DateTime so the surrounding
				// expression keeps its type.
				return Expression.Convert(Expression.Call(null, method, Expression.Convert(Visit(node.Object), typeof(DateTime?)), Expression.Convert(node.Arguments[0], typeof(int?))), typeof(DateTime));
			}

			// Methods on both DateTime and DateTime? are rewritten, so either form of receiver is
			// handled.
			if ((Nullable.GetUnderlyingType(node.Method.ReflectedType) ?? node.Method.ReflectedType) == typeof(DateTime))
			{
				switch (node.Method.Name)
				{
					case nameof(DateTime.AddDays):
						return GetExpression(addDaysMethod);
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
			if (node.Type == typeof(DateTime))
			{
				// Only the first three constructor arguments (year, month, day) are used; hour,
				// minute and second are always set to zero.
				var arguments = new Expression[]
				{
					Expression.Convert(node.Arguments[0],typeof(int?)),
					Expression.Convert(node.Arguments[1],typeof(int?)),
					Expression.Convert(node.Arguments[2],typeof(int?)),
					Expression.Constant(0,typeof(int?)),
					Expression.Constant(0,typeof(int?)),
					Expression.Constant(0.0,typeof(double?))
				};

				return Expression.Convert(Expression.Call(null, createDateTimeMethod, arguments), typeof(DateTime));
			}
			return base.VisitNew(node);
		}

		protected override Expression VisitTypeBinary(TypeBinaryExpression node)
		{
			// The proxy type is mapped back to its entity type first, so the name matches the
			// conceptual model.
			var typeName = System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(node.TypeOperand).Name;

			// A type test against a type that is not in the conceptual model cannot be translated,
			// so it becomes a constant false.
			if (!objectContext.Value.ObjectContext.MetadataWorkspace.GetItems<System.Data.Entity.Core.Metadata.Edm.EntityType>(System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace).Any(e => e.Name == typeName))
			{
				return Expression.Constant(false);
			}
			return base.VisitTypeBinary(node);
		}
	}
}
