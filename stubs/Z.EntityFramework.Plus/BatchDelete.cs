// Stand-in for Z.EntityFramework.Plus (EF6): batch delete of the rows a LINQ to Entities query selects.
using System;
using System.Linq;

namespace Z.EntityFramework.Plus
{
    /// <summary>
    /// Options of a batch delete. All matching rows go in one statement, as with a batch size
    /// larger than the number of rows.
    /// </summary>
    public class BatchDelete
    {
        public int BatchSize { get; set; } = 4000;
    }

    public static class BatchDeleteExtensions
    {
        /// <summary>
        /// Deletes the rows the query selects with one SQL statement, bypassing the change tracker.
        /// Returns the number of rows deleted.
        /// </summary>
        public static int Delete<T>(this IQueryable<T> query) where T : class
            => Delete(query, null);

        public static int Delete<T>(this IQueryable<T> query, Action<BatchDelete> batchDeleteBuilder) where T : class
        {
            var options = new BatchDelete();
            batchDeleteBuilder?.Invoke(options);

            var batch = new BatchQuery(query, typeof(T));
            // Once the first table's rows are gone the query selects nothing more, so a type whose
            // rows span several tables (table per type) can't be deleted this way.
            var table = batch.Tables.Single();
            return batch.Execute("DELETE FROM " + table.Name + " WHERE " + batch.MatchCondition(table));
        }
    }
}
