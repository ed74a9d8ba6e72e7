using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    public interface IEntityPermissionHandler
    {
        bool CanCreate(Person person);

        bool IsWritable(object entity, Person person);
    }

    /// <summary>
    /// GetPredicate widens what a person may read (ORed with the other grants); GetRequiredPredicate
    /// is ANDed into every query. Either may return null for no filter.
    /// </summary>
    public interface IEntityPermissionHandler<T> : IEntityPermissionHandler
    {
        Expression<Func<T, bool>> GetPredicate(Person person);

        Expression<Func<T, bool>> GetRequiredPredicate(Person person);

        bool IsWritable(T entity, Person person);
    }

    /// <summary>
    /// Handler whose checks apply to administrators as well.
    /// </summary>
    public interface IAlwaysEntityPermissionHandler<T> : IEntityPermissionHandler<T>
    {
    }
}
