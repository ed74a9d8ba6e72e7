/*
 * Carries the filter expression of a condition-based delete to event handlers; the internal
 * constructor rejects a null condition, so handlers can rely on it.
 */
namespace Telrovik.Repository.Events
{
    using DataModels.Base;
    using System;
    using System.Linq.Expressions;

    public class EntityConditionalDeletingEventArgs<T> : EventArgs where T : Minimal
    {
        internal EntityConditionalDeletingEventArgs(Expression<Func<T, bool>> condition)
        {
            this.Condition = condition ?? throw new ArgumentNullException(nameof(condition));
        }

        public Expression<Func<T, bool>> Condition { get; }
    }
}
