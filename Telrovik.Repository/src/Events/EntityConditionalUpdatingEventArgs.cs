/*
 * Carries a condition-based update to event handlers: the filter selecting the rows and the
 * expression that maps each matched entity to its new values. Both are required, and a null for
 * either throws ArgumentNullException.
 */
namespace Telrovik.Repository.Events
{
    using DataModels.Base;
    using System;
    using System.Linq.Expressions;

    public class EntityConditionalUpdatingEventArgs<T> : EventArgs where T : Minimal
    {
        internal EntityConditionalUpdatingEventArgs(Expression<Func<T, bool>> condition, Expression<Func<T, T>> updateFactory)
        {
            this.Condition = condition ?? throw new ArgumentNullException(nameof(condition));
            this.UpdateFactory = updateFactory ?? throw new ArgumentNullException(nameof(updateFactory));
        }

        public Expression<Func<T, bool>> Condition { get; }

        public Expression<Func<T, T>> UpdateFactory { get; }
    }
}
