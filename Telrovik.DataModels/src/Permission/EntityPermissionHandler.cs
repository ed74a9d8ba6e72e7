using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Base for per-entity permission rules. Subclasses implement the typed checks, and the object
    /// overload lets callers that lack the type parameter reach them.
    /// </summary>
    public abstract class EntityPermissionHandler<T> : IEntityPermissionHandler<T>
    {
        public abstract bool CanCreate(Person person);

        public abstract Expression<Func<T, bool>> GetPredicate(Person person);

        public abstract Expression<Func<T, bool>> GetRequiredPredicate(Person person);

        public abstract bool IsWritable(T entity, Person person);

        /// <summary>
        /// Casts to T, so an entity of another type throws InvalidCastException.
        /// </summary>
        public bool IsWritable(object entity, Person person)
        {
            return IsWritable((T)entity, person);
        }
    }
}
