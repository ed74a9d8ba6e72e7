/*
 * Keeps a Grid's column and row definitions at counts given through bindable properties. Attaching
 * the behavior, or changing ColumnCount or RowCount, calls UpdateRowsAndColumns. That method
 * appends missing definitions and trims surplus ones from the front of each collection.
 * ColumnWidth and SharedSizeGroupRows only shape the definitions it adds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telrovik.Client.Presentation.Behaviors
{
    internal class GridBehavior : Behavior<Grid>
    {
        /// <summary>
        /// NaN means no fixed width, so new columns keep the ColumnDefinition default.
        /// </summary>
        public static readonly DependencyProperty ColumnWidthProperty = DependencyProperty.Register("ColumnWidth", typeof(double), typeof(GridBehavior), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty ColumnCountProperty = DependencyProperty.Register("ColumnCount", typeof(int), typeof(GridBehavior), new PropertyMetadata(0, OnColumnCountChanged));
        public static readonly DependencyProperty RowCountProperty = DependencyProperty.Register("RowCount", typeof(int), typeof(GridBehavior), new PropertyMetadata(0, OnRowCountChanged));

        public double ColumnWidth
        {
            get { return (double)GetValue(ColumnWidthProperty); }
            set { SetValue(ColumnWidthProperty, value); }
        }

        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set { SetValue(ColumnCountProperty, value); }
        }

        private static void OnColumnCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gb = d as GridBehavior;
            if (gb != null)
                gb.UpdateRowsAndColumns();
        }

        public int RowCount
        {
            get { return (int)GetValue(RowCountProperty); }
            set { SetValue(RowCountProperty, value); }
        }

        private static void OnRowCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var gb = d as GridBehavior;
            if (gb != null)
                gb.UpdateRowsAndColumns();
        }

        /// <summary>
        /// Read only when rows are added, so changing it later leaves existing rows as they are.
        /// </summary>
        public static readonly DependencyProperty SharedSizeGroupRowsProperty = DependencyProperty.Register("SharedSizeGroupRows", typeof(bool), typeof(GridBehavior), new PropertyMetadata(false));
        public bool SharedSizeGroupRows
        {
            get { return (bool)GetValue(SharedSizeGroupRowsProperty); }
            set { SetValue(SharedSizeGroupRowsProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.UpdateRowsAndColumns();
        }

        /// <summary>
        /// Removes every column definition on detach; row definitions are left in place.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject?.ColumnDefinitions.Clear();
            base.OnDetaching();
        }

        void UpdateRowsAndColumns()
        {
            // Property callbacks can fire before the behavior is attached. OnAttached then runs
            // this method again to catch up.
            if (AssociatedObject == null) return;

            while (AssociatedObject.ColumnDefinitions.Count < ColumnCount)
            {
                var columnDefinition = new ColumnDefinition();
                // A later change to ColumnWidth does not resize columns that already exist.
                if (!double.IsNaN(ColumnWidth))
                    columnDefinition.Width = new GridLength(ColumnWidth);
                AssociatedObject.ColumnDefinitions.Add(columnDefinition);
            }

            while (AssociatedObject.RowDefinitions.Count < RowCount)
            {
                var rowDefinition = new RowDefinition();
                if (SharedSizeGroupRows)
                    rowDefinition.SharedSizeGroup = $"Row{AssociatedObject.RowDefinitions.Count}";
                AssociatedObject.RowDefinitions.Add(rowDefinition);
            }

            // Surplus is removed from the start. With 5 columns and ColumnCount 3, columns 0 and 1
            // go and the last three stay.
            if (AssociatedObject.ColumnDefinitions.Count > ColumnCount)
                AssociatedObject.ColumnDefinitions.RemoveRange(0, AssociatedObject.ColumnDefinitions.Count - ColumnCount);

            if (AssociatedObject.RowDefinitions.Count > RowCount)
                AssociatedObject.RowDefinitions.RemoveRange(0, AssociatedObject.RowDefinitions.Count - RowCount);
        }
    }
}
