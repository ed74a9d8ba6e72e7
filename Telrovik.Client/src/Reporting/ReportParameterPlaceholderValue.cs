/*
 * Report parameter value with an untyped Value, used as the converter's placeholder entry.
 */
using Telrovik.BusinessObjects.Reporting;

namespace Telrovik.Client.Reporting
{
    internal class ReportParameterPlaceholderValue : ReportParameterValueDto
    {
        public object Value { get; set; }
    }
}
