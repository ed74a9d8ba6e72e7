/*
 * Declares a generic source of queryable report rows of type T, built from table metadata, a
 * repository provider and report items.
 */
namespace Telrovik.ReportingDataSource
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    public interface IProvidesReportData<T>
    {
        IQueryable<T> GetDataForReport(IDictionary<object, object> tableMetadata, Telrovik.Repository.RepositoryProvider repositoryProvider, IDictionary<string, object> reportItems);
        /// <summary>
        /// Overload that also takes a predicate on T for filtering the rows.
        /// </summary>
        IQueryable<T> GetDataForReport(Expression<Func<T, bool>> whereExpression, IDictionary<object, object> tableMetadata, Telrovik.Repository.RepositoryProvider repositoryProvider, IDictionary<string, object> reportItems);
    }
}
