using System.Collections.Generic;
using System.Windows.Controls;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    /// <summary>
    /// Prints the pivot table under the title of the analysis.
    /// </summary>
    internal class PivotFlowDocumentProvider : ControllingBaseFlowDocumentProvider
    {
        public PivotFlowDocumentProvider(PivotAnalysis pivotAnalysis, IEnumerable<DataGridColumn> columns, object itemsSource)
            : base(columns, itemsSource, pivotAnalysis.Title)
        {
        }
    }
}
