/*
 * View model of the delta column dialog. It offers the available columns by id and header, holds
 * the chosen pair of columns, the kind of difference and the limits, and writes them into a
 * DeltaColumnDefinition. One constructor starts a new column from the first two offered columns,
 * and the other loads an existing definition. ApplyColumnDefinition later copies the edited values
 * back, after the base class has applied its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn
{
    /// <summary>
    /// Dialog of a delta column: the two compared columns, the kind of difference and the limits
    /// outside which a difference is marked.
    /// </summary>
    [CorrespondingView(typeof(DeltaColumnSelectorWindow))]
    internal class DeltaColumnSelector : ColumnSelector<DeltaColumnDefinition>
    {
        private Guid fromColumnDefinitionId;
        private Guid toColumnDefinitionId;
        private DeltaType deltaType;
        private decimal? minimum;
        private decimal? maximum;

        /// <param name="columns">The columns that can be compared: id and shown header.</param>
        public DeltaColumnSelector(int systemYear, IEnumerable<KeyValuePair<Guid, string>> columns) : base(systemYear)
        {
            // Copying to an array means the source is enumerated only once. It must hold at least
            // two columns, or the second First throws InvalidOperationException.
            Columns = columns.ToArray();
            // Preselects two different columns, so the dialog starts in a state that CanExecute
            // accepts.
            FromColumnDefinitionId = Columns.First().Key;
            ToColumnDefinitionId = Columns.Skip(1).First().Key;
        }

        public DeltaColumnSelector(int systemYear, IEnumerable<KeyValuePair<Guid, string>> columns, DeltaColumnDefinition columnDefinition) : base(systemYear, columnDefinition)
        {
            Columns = columns.ToArray();
            // The stored ids are taken as they are; nothing here checks that they still appear in
            // Columns.
            FromColumnDefinitionId = columnDefinition.FromColumnDefinitionId;
            ToColumnDefinitionId = columnDefinition.ToColumnDefinitionId;
            DeltaType = columnDefinition.DeltaType;
            Minimum = columnDefinition.Minimum;
            Maximum = columnDefinition.Maximum;
        }

        public IEnumerable<KeyValuePair<Guid, string>> Columns { get; }

        public Guid FromColumnDefinitionId
        {
            get => fromColumnDefinitionId;
            set
            {
                // Each setter returns early on an equal value, so PropertyChanged fires only on
                // real changes.
                if (fromColumnDefinitionId == value)
                    return;
                fromColumnDefinitionId = value;
                OnPropertyChanged(nameof(FromColumnDefinitionId));
            }
        }

        public Guid ToColumnDefinitionId
        {
            get => toColumnDefinitionId;
            set
            {
                if (toColumnDefinitionId == value)
                    return;
                toColumnDefinitionId = value;
                OnPropertyChanged(nameof(ToColumnDefinitionId));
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
                OnPropertyChanged(nameof(DeltaType));
            }
        }

        public decimal? Minimum
        {
            get => minimum;
            set
            {
                // Null means there is no limit on that side, which is how InRangeConverter reads
                // it.
                if (minimum == value)
                    return;
                minimum = value;
                OnPropertyChanged(nameof(Minimum));
            }
        }

        public decimal? Maximum
        {
            get => maximum;
            set
            {
                if (maximum == value)
                    return;
                maximum = value;
                OnPropertyChanged(nameof(Maximum));
            }
        }

        /// <summary>
        /// A column is not compared with itself.
        /// </summary>
        protected override bool CanExecute(object parameter) => base.CanExecute(parameter) && FromColumnDefinitionId != ToColumnDefinitionId;

        public override void ApplyColumnDefinition(DeltaColumnDefinition columnDefinition)
        {
            // The base applies its part first, then the delta settings are written;
            // FromColumnDefinition is left untouched.
            base.ApplyColumnDefinition(columnDefinition);
            columnDefinition.FromColumnDefinitionId = FromColumnDefinitionId;
            columnDefinition.ToColumnDefinitionId = ToColumnDefinitionId;
            columnDefinition.DeltaType = DeltaType;
            columnDefinition.Minimum = Minimum;
            columnDefinition.Maximum = Maximum;
        }
    }
}
