using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Z.EntityFramework.Plus;

namespace Telrovik.Repository
{
    internal static class ContextExtensions
    {
        /// <summary>
        /// Delete all records in the context which match the expression
        /// </summary>
        /// <typeparam name="T">The type of the object to delete</typeparam>
        /// <param name="context">The context to delete the records from</param>
        /// <param name="expression">The expression which determines the deletable records</param>
        /// <param name="baseQuery">The basic query to start with (before filtering). Useful for getting the right namespace</param>
        /// <returns>The number of affected db entries</returns>
        public static int DeleteWhere<T>(this DbContext context, Expression<Func<T, bool>> expression, IQueryable<T> baseQuery = null) where
            T : class
        {
            // Delete runs as one SQL statement that bypasses the change tracker.
            var set = baseQuery ?? context.Set<T>();
            int affectedRows = set.Where(expression).Delete();

            // Tracked entities matching the filter are detached so a later SaveChanges does not
            // try to update rows that no longer exist; the compiled filter must be evaluable in
            // memory.
            Func<T, bool> method = expression.Compile();
            var clearables = context.ChangeTracker.Entries<T>().Where(e => method.Invoke(e.Entity));

            foreach (var item in clearables)
            {
                item.State = EntityState.Detached;
            }

            return affectedRows;
        }

        /// <summary>
        /// Runs as a single SQL update; tracked entities are not refreshed and keep their old
        /// values.
        /// </summary>
        public static int UpdateWhere<T>(this DbContext context, Expression<Func<T, bool>> expression, Expression<Func<T, T>> updateFactory, IQueryable<T> baseQuery = null)
            where T : class
        {
            var set = baseQuery ?? context.Set<T>();
            return set.Where(expression).Update(updateFactory);
        }
    }
}
