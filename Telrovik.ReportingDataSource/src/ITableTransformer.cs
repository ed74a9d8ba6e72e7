/*
 * Declares an in-place rewrite of a DataTable driven by report parameters.
 */
namespace Telrovik.ReportingDataSource
{
    using System.Collections.Generic;
    using System.Data;

    public interface ITableTransformer
    {
        void Transform(DataTable dataTable, IDictionary<string, object> reportParameters);
    }
}
