/*
 * Builds one star-sized column in a Grid for each group of the bound CollectionView, so the groups
 * share the width in proportion to the summed Value of their KapazitätEntry rows. Columns are
 * rebuilt when the behavior attaches, when View changes and whenever the view raises
 * CollectionChanged. ColumnCount reports how many columns exist after each rebuild. Each column's
 * DataContext is its group, and the width binding reads that group's Items through the nested
 * Converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    internal class LineGraphGridBehavior : Behavior<Grid>
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View),
            typeof(CollectionView),
            typeof(LineGraphGridBehavior),
            new PropertyMetadata(null, OnViewChanged));

        public CollectionView View
        {
            get => (CollectionView)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is LineGraphGridBehavior behavior)
            {
                // The old view is unhooked before the rebuild and the new one hooked after, so
                // only the current view drives the columns. Before attach, UpdateColumns returns
                // early and OnAttached builds the columns.
                if(e.OldValue is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= behavior.OnCollectionChanged;
                }

                behavior.UpdateColumns();

                if(e.NewValue is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += behavior.OnCollectionChanged;
                }
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateColumns();
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            UpdateColumns();
        }

        protected override void OnDetaching()
        {
            AssociatedObject?.ColumnDefinitions.Clear();
            base.OnDetaching();
        }

        public static readonly DependencyProperty ColumnCountProperty = DependencyProperty.Register(
            nameof(ColumnCount),
            typeof(int),
            typeof(LineGraphGridBehavior));

        public int ColumnCount
        {
            get => (int)GetValue(ColumnCountProperty);
            set => SetValue(ColumnCountProperty, value);
        }

        private void UpdateColumns()
        {
            if(AssociatedObject == null)
                return;

            AssociatedObject.ColumnDefinitions.Clear();

            // Items is null when View is null or the view has no grouping, which leaves the grid
            // with no columns.
            if (Items?.OfType<object>() is var items && items != null)
            {
                // Columns are only created for two or more groups. With one group the grid keeps
                // no definitions and ColumnCount is 0.
                if(items.Skip(1).Any())
                {
                    var binding = ColumnWidthBinding;
                    foreach (var entry in items)
                    {
                        var definition = new ColumnDefinition
                        {
                            DataContext = entry
                        };
                        definition.SetBinding(ColumnDefinition.WidthProperty, binding);
                        AssociatedObject.ColumnDefinitions.Add(definition);
                    }
                }
            }

            ColumnCount = AssociatedObject.ColumnDefinitions.Count;
        }

        protected virtual IEnumerable Items => View?.Groups;

        private static readonly Converter converter = new Converter();

        protected virtual Binding ColumnWidthBinding => new Binding("Items")
        {
            Converter = converter
        };

        private class Converter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Example: a group with rows of Value 30 and 10 gives 40*, and one with 20 gives
                // 20*, so the first column is twice as wide. Rows that are not KapazitätEntry add
                // nothing.
                if(value is IEnumerable<object> rows)
                {
                    return new GridLength((double)rows.OfType<KapazitätEntry>().Sum(e => e.Value), GridUnitType.Star);
                }
                return null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
