/*
 * A configurable overview column that shows the difference between two other columns, together
 * with the grid column that carries it, header view models that hold the two column sums, and a
 * converter that decides whether a difference lies within limits. The definition stores only the
 * ids of the compared columns; FromColumnDefinition is resolved for the open view. A multi-binding
 * passes the converter the definition, the from value and the to value, and it yields true unless
 * the difference falls outside Minimum or Maximum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Serialization;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Common;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn
{
    /// <summary>
    /// Column comparing two other columns by their ids; a difference outside Minimum..Maximum is
    /// marked.
    /// </summary>
    [DisplayName("Deltaspalte")]
    [DefaultHeader("Delta")]
    public class DeltaColumnDefinition : IOverviewColumn
    {
        public Guid Id { get; set; }
        public string Header { get; set; }
        public Guid FromColumnDefinitionId { get; set; }
        public Guid ToColumnDefinitionId { get; set; }
        public DeltaType DeltaType { get; set; }
        public decimal? Minimum { get; set; }
        public decimal? Maximum { get; set; }

        /// <summary>
        /// The compared column of the open view; not saved.
        /// </summary>
        [XmlIgnore]
        internal Overview.ColumnDefinition FromColumnDefinition { get; set; }

        /// <summary>
        /// System year and additional data are ignored, so a delta column always shows its stored
        /// Header.
        /// </summary>
        public string GetFormattedHeader(int systemYear, IDictionary<string, object> additionalData) => Header;

        /// <summary>
        /// Equals compares every saved property, while GetHashCode uses only Id, the two column ids
        /// and DeltaType. Equal definitions therefore always share a hash, and changing Header or a
        /// limit leaves the hash unchanged.
        /// </summary>
        public override bool Equals(object obj) => obj is DeltaColumnDefinition other && Id == other.Id && Header == other.Header
                                                   && FromColumnDefinitionId == other.FromColumnDefinitionId && ToColumnDefinitionId == other.ToColumnDefinitionId
                                                   && DeltaType == other.DeltaType && Minimum == other.Minimum && Maximum == other.Maximum;

        public override int GetHashCode()
        {
            var hashCode = -1364538247;
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            hashCode = hashCode * -1521134295 + FromColumnDefinitionId.GetHashCode();
            hashCode = hashCode * -1521134295 + ToColumnDefinitionId.GetHashCode();
            hashCode = hashCode * -1521134295 + DeltaType.GetHashCode();
            return hashCode;
        }
    }

    /// <summary>
    /// A text column that keeps its delta definition, so the grid can tell which settings belong to
    /// the column.
    /// </summary>
    internal class DataGridDeltaColumn : DataGridTextColumn
    {
        public DeltaColumnDefinition Definition { get; set; }
    }

    public class DeltaColumnHeaderViewModel : ColumnHeaderViewModel
    {
        private decimal? fromSum;
        private decimal? toSum;
        private DeltaType deltaType;

        public decimal? FromSum
        {
            get => fromSum;
            set
            {
                // Each setter returns early on an unchanged value, so bindings are notified only
                // on real changes.
                if (fromSum == value)
                    return;
                fromSum = value;
                OnPropertyChanged();
            }
        }

        public decimal? ToSum
        {
            get => toSum;
            set
            {
                if (toSum == value)
                    return;
                toSum = value;
                OnPropertyChanged();
            }
        }

        public DeltaType DeltaType
        {
            get => deltaType;
            set
            {
                if (deltaType == value)
                    return;
                deltaType = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Delta of two capacity columns; sums in different units cannot be compared.
    /// </summary>
    public class KapazitätDeltaColumnHeaderViewModel : DeltaColumnHeaderViewModel
    {
        /// <summary>
        /// Plain auto properties: unlike the sums above, changing them raises no change
        /// notification.
        /// </summary>
        public bool HasDivergentUnits { get; set; }
        public KapazitätUnit Unit { get; set; }
    }

    /// <summary>
    /// Takes the definition, the from value and the to value; false when the difference (in
    /// percent for percentage columns) lies outside the definition's limits.
    /// </summary>
    internal class InRangeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a definition there are no limits, so the value counts as in range and stays
            // unmarked.
            if (!(values[0] is DeltaColumnDefinition definition))
                return true;

            // A null or non-decimal value counts as 0.
            var from = values[1] as decimal? ?? 0;
            var to = values[2] as decimal? ?? 0;
            decimal delta;
            if (definition.DeltaType == DeltaType.Percentage)
            {
                // A percentage of a zero base has no meaning, so it counts as in range instead of
                // dividing by zero.
                if (from == 0)
                    return true;
                // Example: from 200 and to 150 give (150 - 200) / 200 * 100 = -25; with Minimum
                // -10 the result is false, and with no Minimum it is true.
                delta = (to - from) / from * 100;
            }
            else
            {
                delta = to - from;
            }

            // A missing limit leaves that side open; where a limit is set, it is inclusive.
            return (!definition.Minimum.HasValue || delta >= definition.Minimum) && (!definition.Maximum.HasValue || delta <= definition.Maximum);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
