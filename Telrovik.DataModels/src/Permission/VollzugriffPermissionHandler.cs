using System;
using System.Linq.Expressions;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Entities tied to a Kostenart that only persons with Vollzugriff on that Kostenart may write.
    /// </summary>
    public class VollzugriffPermissionHandler<T> : EntityPermissionHandler<T> where T : IHasKostenart
    {
        public override bool CanCreate(Person person)
        {
            return true;
        }

        public override Expression<Func<T, bool>> GetPredicate(Person person)
        {
            return null;
        }

        public override Expression<Func<T, bool>> GetRequiredPredicate(Person person)
        {
            return null;
        }

        public override bool IsWritable(T entity, Person person)
        {
            return PermissionChecker.HasKostenartVollzugriff(entity, person);
        }
    }
}
