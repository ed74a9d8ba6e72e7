using System;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn
{
    /// <summary>
    /// Column that sums the values of a row; a unit marks it as a sum of capacities.
    /// </summary>
    public class ColumnDefinition
    {
        public Guid Id { get; set; }
        public string Header { get; set; }
        public KapazitätUnit? Unit { get; set; }
    }

    internal class DataGridRowSumColumn : DataGridTextColumn
    {
        public ColumnDefinition Definition { get; set; }
    }
}
