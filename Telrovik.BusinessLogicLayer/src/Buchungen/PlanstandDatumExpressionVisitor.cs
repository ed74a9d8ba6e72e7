/*
 * Maps conditions on a DTO's PlanstandDatum onto the Planstand property of the lambda's first
 * parameter. A PlanstandDatum access is replaced by a DateTime? placeholder variable that is
 * recognised by its name. Placeholder forms are then translated: a comparison with null and
 * HasValue, negated or not, become Planstand null checks, and any other placeholder becomes
 * Planstand == null ? null : Planstand.Datum. Convert builds a new visitor for each call because
 * every Planstand access is bound to that expression's parameter.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal class PlanstandDatumExpressionVisitor : ExpressionVisitor
    {
        /// <summary>
        /// This field is used only for its DeclaringType and Name, which IsPlanstandDatumMember
        /// compares.
        /// </summary>
        private static readonly PropertyInfo planstandDatumMember = typeof(PlanungsbuchungDto).GetProperty(nameof(PlanungsbuchungDto.PlanstandDatum));
        private static readonly PropertyInfo planstandMember = typeof(Planungsbuchung).GetProperty(nameof(Planungsbuchung.Planstand));
        private static readonly PropertyInfo dateTimeHasValue = typeof(DateTime?).GetProperty(nameof(Nullable<DateTime>.HasValue));

        /// <summary>
        /// Typed as Planstand so the null checks compare operands of the same type.
        /// </summary>
        private static readonly ConstantExpression nullPlanstand = Expression.Constant(null, typeof(Planstand));
        /// <summary>
        /// Any ParameterExpression named PlaceholderName counts as this placeholder, because every
        /// check compares by name, not by reference.
        /// </summary>
        private static readonly Expression placeholder = Expression.Variable(typeof(DateTime?), PlaceholderName);
        /// <summary>
        /// A const, so the static placeholder initializer above may use it even though it is
        /// declared later.
        /// </summary>
        private const string PlaceholderName = "PlanstandDatum_Placeholder";

        /// <summary>
        /// Holds the first parameter of the lambda given to Convert and stays null when no lambda
        /// is passed. Every Planstand access is built on it.
        /// </summary>
        private readonly ParameterExpression baseParameter;

        /// <summary>
        /// Matching by declaring type and name also accepts PropertyInfo objects reflected through
        /// a derived DTO type, which are not the same instance as the stored one.
        /// </summary>
        private static bool IsPlanstandDatumMember(MemberInfo member) => member.DeclaringType == planstandDatumMember.DeclaringType && member.Name == planstandDatumMember.Name;

        private static bool IsPlaceholderHasValue(MemberExpression node) =>
            node.Expression is ParameterExpression e && node.Member == dateTimeHasValue && e.Name == PlaceholderName;

        private PlanstandDatumExpressionVisitor(Expression baseExpression = null)
        {
            if (baseExpression is LambdaExpression lambdaExpression)
            {
                // First() throws for a lambda without parameters. The parameter must be a
                // Planungsbuchung type for the Planstand getter to bind.
                this.baseParameter = lambdaExpression.Parameters.First();
            }
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            if (IsPlanstandDatumMember(node.Member))
            {
                return placeholder;
            }
            else if (IsPlaceholderHasValue(node))
            {
                // placeholder.HasValue holds exactly when a Planstand is set.
                return Expression.NotEqual(this.PlanstandGetExpression, nullPlanstand);
            }

            return base.VisitMember(node);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            if (node.Name == PlaceholderName)
            {
                // A bare placeholder becomes Planstand == null ? null :
                // (DateTime?)Planstand.Datum, which keeps the DateTime? type of PlanstandDatum.
                return this.GetPlanstandExpression(this.baseParameter);
            }

            return base.VisitParameter(node);
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            // Accepts the placeholder on either side of a comparison with a null constant, for
            // example placeholder == null or null != placeholder.
            if (node.Left is ParameterExpression pl && node.Right is ConstantExpression cr && pl.Name == PlaceholderName && cr.Value == null
                || node.Left is ConstantExpression cl && node.Right is ParameterExpression pr && pr.Name == PlaceholderName && cl.Value == null)
            {
                Expression planstandExpression = this.PlanstandGetExpression;
                switch (node.NodeType)
                {
                    case ExpressionType.Equal:
                        return Expression.Equal(planstandExpression, nullPlanstand);
                    case ExpressionType.NotEqual:
                        return Expression.NotEqual(planstandExpression, nullPlanstand);
                }
            }

            // Other operators, such as placeholder > date, go to the base visitor, which replaces
            // the placeholder operand through VisitParameter.
            return base.VisitBinary(node);
        }

        protected override Expression VisitUnary(UnaryExpression node)
        {
            if (node.NodeType == ExpressionType.Not && node.Operand is MemberExpression mem && IsPlaceholderHasValue(mem))
            {
                // This is handled before the operand is visited, so !HasValue becomes Planstand ==
                // null directly rather than a negated != check.
                return Expression.Equal(this.PlanstandGetExpression, nullPlanstand);
            }
            return base.VisitUnary(node);
        }

        private Expression GetPlanstandExpression(ParameterExpression parameter)
        {
            Expression planstand = this.PlanstandGetExpression;
            BinaryExpression equal = Expression.Equal(planstand, nullPlanstand);
            MemberExpression datumMember = Expression.Property(planstand, nameof(Planstand.Datum));
            // Converting Datum to DateTime? gives both branches the same type, which
            // Expression.Condition requires.
            return Expression.Condition(equal,
                Expression.Constant(null, typeof(DateTime?)),
                Expression.Convert(datumMember, typeof(DateTime?)));
        }

        /// <summary>
        /// Builds a new MemberExpression on each use from the Planstand getter.
        /// </summary>
        private Expression PlanstandGetExpression => Expression.Property(this.baseParameter, planstandMember.GetMethod);

        public static Expression<T> Convert<T>(Expression<T> expression)
        {
            // Creates a fresh visitor for each call, since baseParameter belongs to this
            // expression.
            var converter = new PlanstandDatumExpressionVisitor(expression);

            return (Expression<T>)converter.Visit(expression);
        }
    }
}
