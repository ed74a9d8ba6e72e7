using System;

namespace Telrovik.ReportingDataSource.Attributes
{
    /// <summary>
    /// Filter and sorting of a report data source. The property names are the keys the data-source
    /// definition and its tables use for these settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DataSourceParameterAttribute : Attribute
    {
        /// <summary>
        /// The filter, a serialized expression over the table's base type.
        /// </summary>
        public string Query { get; set; }

        /// <summary>
        /// Space-separated property names; a leading "!" sorts descending.
        /// </summary>
        public string Sort { get; set; }
    }
}
