/*
 * Builds the cells of a grid column by taking the base column's element and disabling it for rows
 * whose Kostenart is marked deleted.
 */
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn
{
    class DataGridSteigerungColumn : DataGridControllingBaseColumn
    {
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var element = base.GenerateElement(cell, dataItem);
            // Rows of any other type, or whose Kostenart is not deleted, keep the base element
            // unchanged.
            if (dataItem is KostenartRow kostenartRow && kostenartRow.Kostenart.IsDeleted )
                element.IsEnabled = false;
            return element;
        }
    }
}
