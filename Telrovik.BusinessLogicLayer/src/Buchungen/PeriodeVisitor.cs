using System;
using System.Linq.Expressions;
using System.Reflection;

using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    /// <summary>
    /// Wandelt Bedingungen für isEntireYear im Periode um.
    /// </summary>
    internal class PeriodeVisitor : ExpressionVisitor
    {
        /// <summary>
        /// Dieser Visitor.
        /// </summary>
        private static readonly ExpressionVisitor instance = new PeriodeVisitor();

        /// <summary>
        /// MemberInfo für den MemberExpressionVal statement Periode
        /// </summary>
        private static readonly PropertyInfo periodeMember = typeof(Buchung).GetProperty("Periode");

        /// <summary>
        /// MemberInfo für den MemberExpressionVal statement IsEntireYear
        /// </summary>
        private static readonly PropertyInfo isEntireYearMember = typeof(Planungsbuchung).GetProperty("IsEntireYear");

        /// <summary>
        /// Wandelt die Expression um.
        /// </summary>
        /// <typeparam name="T">Der Lambda-Typ.</typeparam>
        /// <param name="expression">Die Expression.</param>
        /// <returns>Die umgewandelte Expression.</returns>
        public static Expression<T> Replace<T>(Expression<T> expression)
        {
            // One shared instance is used; the visitor holds no per-call state.
            return (Expression<T>)instance.Visit(expression);
        }

        /// <summary>
        /// Visitiert BinaryExpressions.
        /// 
        /// Wenn es sich um eine Periode im GE oder LT-Vergleich mit eine vollen Jahr handelt, dann prüfe zusätzlich, ob es sich um eine Jahrbuchung handelt.
        /// 
        /// </summary>
        /// <param name="node">Die BinaryExpression.</param>
        /// <returns>Wenn die BinaryExpression für Periode ist, der umgewandelte Ausdruck, sonst der unveränderte Ausdruck.</returns>
        protected override Expression VisitBinary(System.Linq.Expressions.BinaryExpression node)
        {
            Expression param;
            Expression replacementExpression;

            // Either operand side may hold Periode; the other side is passed as the compared
            // value.
            if ((IsMember(node.Left, periodeMember, out param) && TryGetReplacement(node, param, node.Right, out replacementExpression)) ||
                IsMember(node.Right, periodeMember, out param) && TryGetReplacement(Flip(node), param, node.Left, out replacementExpression))
            {
                return replacementExpression;
            }
            else
            {
                return base.VisitBinary(node);
            }
        }

        /// <summary>
        /// Liefert einen Ersatz für eine Expression, wenn es sich um eine Periode im GE oder LT-Vergleich mit eine vollen Jahr handelt.
        /// </summary>
        /// <param name="node">Die betroffene BinaryExpression.</param>
        /// <param name="param">Die behandelte Expression (sollte die Periode sein).</param>
        /// <param name="valueNode">Die andere Expression im Vergleich (sollte ein volles Jahr sein, also entweder ein DateTime im Jahr 1 Januar 1 oder ein (int, int, int)-Konstruktor mit Monat = 1 und Tag = 1).</param>
        /// <param name="replacement">Der Ersatz, der genommen werden soll, falls der msogut wie alles andere auf true evaluiert wird.</param>
        /// <returns>Ob wirklich ein Ersatz gefunden wurde.</returns>
        private static bool TryGetReplacement(BinaryExpression node, Expression param, Expression valueNode, out Expression replacement)
        {
            Expression firstPlanungsmonatsstart;
            Expression lastPlanungsmonatsstart;
            bool startOfFirstPlanungsmonth;
            bool startOfLastPlanungsmonth;

            // Only planning bookings have IsEntireYear, so other bookings keep the comparison
            // unchanged.
            if (typeof(Planungsbuchung).IsAssignableFrom(param.Type))
            {
                NewExpression newExpression = valueNode as NewExpression;
                // Matches new DateTime(year, month, day); the year argument is reused so the
                // rewrite works with non-constant years.
                if (newExpression != null && newExpression.Constructor == typeof(DateTime).GetConstructor(new[] { typeof(int), typeof(int), typeof(int) }))
                {
                    firstPlanungsmonatsstart = Expression.New(newExpression.Constructor, newExpression.Arguments[0], Expression.Constant(1), Expression.Constant(1));
                    lastPlanungsmonatsstart = Expression.New(newExpression.Constructor, newExpression.Arguments[0], Expression.Constant(12), Expression.Constant(1));
                    // Month is only recognised when it is a constant; a computed month never
                    // counts as a year start.
                    startOfFirstPlanungsmonth = node.NodeType == ExpressionType.GreaterThanOrEqual &&
                        (newExpression.Arguments[1] as ConstantExpression)?.Value.Equals(1) == true;
                    startOfLastPlanungsmonth = node.NodeType == ExpressionType.LessThan &&
                        (newExpression.Arguments[1] as ConstantExpression)?.Value.Equals(1) == true;
                }
                else if ((valueNode as ConstantExpression)?.Type == typeof(DateTime))
                {
                    DateTime date = (DateTime)((ConstantExpression)valueNode).Value;
                    // Example: a constant 2023-05-01 gives bounds 2023-01-01 and 2023-12-01.
                    firstPlanungsmonatsstart = Expression.Constant(new DateTime(date.Year, 1, 1));
                    lastPlanungsmonatsstart = Expression.Constant(new DateTime(date.Year, 12, 1));
                    // For ">= Jan 1" a full-year booking already satisfies the original test, so
                    // no rewrite is needed.
                    startOfFirstPlanungsmonth = node.NodeType == ExpressionType.GreaterThanOrEqual && date.Month == 1;
                    // For "< Jan 1" a full-year booking of that year correctly fails, so no
                    // rewrite is needed.
                    startOfLastPlanungsmonth = node.NodeType == ExpressionType.LessThan && date.Month == 1;

                }
                else
                {
                    replacement = null;
                    return false;
                }
            }
            else
            {
                replacement = null;
                return false;
            }

            MemberExpression periodeExpression = Expression.Property(param, periodeMember);
            MemberExpression isEntireYearExpression = Expression.Property(param, isEntireYearMember);
            BinaryExpression andAlso;
            switch (node.NodeType)
            {
                case ExpressionType.Equal:
                    // A full-year booking equals any month of its year: Periode must lie between
                    // Jan 1 and Dec 1.
                    andAlso = Expression.AndAlso(Expression.GreaterThanOrEqual(periodeExpression, firstPlanungsmonatsstart),
                                                 Expression.LessThanOrEqual(periodeExpression, lastPlanungsmonatsstart));
                    replacement = Expression.Condition(isEntireYearExpression, andAlso, node);
                    return true;
                case ExpressionType.NotEqual:
                    // A full-year booking is never treated as equal to a single month, so it
                    // always passes NotEqual.
                    replacement = Expression.OrElse(isEntireYearExpression, node);
                    return true;
                // A full-year booking counts as matching if its year reaches the bound, e.g. ">=
                // May 2023" keeps a 2023 year booking.
                case ExpressionType.GreaterThanOrEqual when !startOfFirstPlanungsmonth:
                case ExpressionType.GreaterThan:
                    {
                        BinaryExpression greaterThanOrEqual = Expression.GreaterThanOrEqual(periodeExpression, firstPlanungsmonatsstart);
                        replacement = Expression.Condition(isEntireYearExpression, greaterThanOrEqual, node);
                        return true;
                    }
                case ExpressionType.LessThan when !startOfLastPlanungsmonth:
                // A full-year booking matches while its year starts no later than Dec 1 of the
                // bound's year.
                case ExpressionType.LessThanOrEqual:
                    {
                        BinaryExpression lessThan = Expression.LessThanOrEqual(periodeExpression, lastPlanungsmonatsstart);
                        replacement = Expression.Condition(isEntireYearExpression, lessThan, node);
                        return true;
                    }
                }

            // Other node types leave the comparison unchanged.
            replacement = null;
            return false;
        }

        /// <summary>
        /// Vertauscht die Operanden eines Größenvergleichs und dreht dabei den Operator um.
        /// </summary>
        /// <param name="node">Die BinaryExpression.</param>
        /// <returns>Der gleichwertige Vergleich mit vertauschten Seiten, sonst der unveränderte Ausdruck.</returns>
        private static BinaryExpression Flip(BinaryExpression node)
        {
            ExpressionType flipped;
            switch (node.NodeType)
            {
                case ExpressionType.GreaterThan: flipped = ExpressionType.LessThan; break;
                case ExpressionType.GreaterThanOrEqual: flipped = ExpressionType.LessThanOrEqual; break;
                case ExpressionType.LessThan: flipped = ExpressionType.GreaterThan; break;
                case ExpressionType.LessThanOrEqual: flipped = ExpressionType.GreaterThanOrEqual; break;
                default: return node;
            }
            return Expression.MakeBinary(flipped, node.Right, node.Left, node.IsLiftedToNull, null);
        }

        /// <summary>
        /// Prüft, ob die beiden MemberInfos auf dieselbe Eigenschaft verweisen.
        /// </summary>
        /// <param name="a">MemberInfo a.</param>
        /// <param name="b">Memberinfo b.</param>
        /// <returns>Ob die MemberInfos auf dieselbe Eigenschaft verweisen.</returns>
        private static bool IsSameMember(MemberInfo a, MemberInfo b)
        {
            // The declaring type and metadata token match even when the property is reached
            // through a derived type's reflection object.
            return a.DeclaringType == b.DeclaringType && a.MetadataToken == b.MetadataToken;
        }

        /// <summary>
        /// Prüft, ob eine Expression eine Membereigenschaft repräsentiert.
        /// </summary>
        /// <param name="expr">Die Expression.</param>
        /// <param name="member">Die Eigenschaft.</param>
        /// <param name="obj">Das Objekt.</param>
        /// <returns>Ob die Expression eine Membereigenschaft repräsentiert.</returns>
        private static bool IsMember(Expression expr, MemberInfo member, out Expression obj)
        {
            MemberExpression mexpr = expr as MemberExpression;
            if (mexpr != null)
            {
                obj = mexpr.Expression;
                return IsSameMember(mexpr.Member, member);
            }
            obj = null;
            return false;
        }
    }
}
