/*
 * Rewrites an expression tree so that each access to KapazitätDto's Kostenträger or Projekt
 * property becomes a null constant, and hands all other nodes to the base visitor; callers use the
 * static Eliminate, which reuses one shared instance.
 */
using System;
using System.Linq.Expressions;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
	/// <summary>
	/// Schließt uns gegenseitig referenzierende Properties aus
	/// </summary>
	class KStMemberEliminator: ExpressionVisitor
	{
		private static readonly System.Reflection.PropertyInfo kostenträgerMember = typeof(KapazitätDto).GetProperty(nameof(KapazitätDto.Kostenträger));
		private static readonly System.Reflection.PropertyInfo projektMember = typeof(KapazitätDto).GetProperty(nameof(KapazitätDto.Projekt));


		private static readonly ExpressionVisitor instance = new KStMemberEliminator();

		protected override Expression VisitMember(MemberExpression node)
		{
			if (IsSameMember(node.Member, kostenträgerMember))
			{
				// The constant keeps node.Type, so the enclosing node still type-checks; the
				// replaced access's inner expression is dropped and never visited.
				return Expression.Constant(null, node.Type);
			}

			if (IsSameMember(node.Member, projektMember))
			{
				return Expression.Constant(null, node.Type);
			}

			return base.VisitMember(node);
		}

		private static bool IsSameMember(System.Reflection.MemberInfo a, System.Reflection.MemberInfo b)
		{
			// Matching on declaring type plus metadata token still succeeds when the property was
			// reached through a derived type, where the MemberInfo instances differ.
			return a.DeclaringType == b.DeclaringType && a.MetadataToken == b.MetadataToken;
		}


		public static Expression<T> Eliminate<T>(Expression<T> expression)
		{
			// The cast is needed because Visit returns Expression; the lambda's type is unchanged
			// because replacements keep each node's type.
			return (Expression<T>)instance.Visit(expression);
		}
	}
}
