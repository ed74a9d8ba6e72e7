using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn
{
    /// <summary>
    /// Column that sums the values of a row; a unit marks it as a sum of capacities.
    /// </summary>
    [DisplayName("Zeilensumme")]
    [DefaultHeader("Summe")]
    public class ColumnDefinition : IOverviewColumn
    {
        public Guid Id { get; set; }
        public string Header { get; set; }
        public KapazitätUnit? Unit { get; set; }

        public string GetFormattedHeader(int systemYear, IDictionary<string, object> additionalData) => Header;
    }

    internal class DataGridRowSumColumn : DataGridTextColumn
    {
        public ColumnDefinition Definition { get; set; }
    }
}
