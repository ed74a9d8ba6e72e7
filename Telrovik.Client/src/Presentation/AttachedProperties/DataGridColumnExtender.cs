/*
 * Declares attached properties that store per-column state on DataGridColumn objects. The class
 * only stores and returns these values and reacts to none of them.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.AttachedProperties
{
    internal class DataGridColumnExtender
    {
        /// <summary>
        /// Each registered name is the getter name without its "Get" prefix, here SortIndex, so
        /// renaming a getter also renames the property that XAML must use. With no metadata given,
        /// the default is null.
        /// </summary>
        public static readonly DependencyProperty SortIndexProperty = DependencyProperty.RegisterAttached(nameof(GetSortIndex).Substring(3), typeof(int?), typeof(DataGridColumnExtender));

        public static int? GetSortIndex(DataGridColumn obj)
        {
            return (int?)obj.GetValue(SortIndexProperty);
        }

        public static void SetSortIndex(DataGridColumn obj, int? value)
        {
            obj.SetValue(SortIndexProperty, value);
        }

        /// <summary>
        /// Defaults to true. DataGridExtender writes this flag when columns are hidden or shown,
        /// while ColumnItem.IsChecked reads Column.Visibility, not this flag.
        /// </summary>
        public static readonly DependencyProperty IsColumnVisibleByDataGridLayoutInfoProperty = DependencyProperty.RegisterAttached(nameof(GetIsColumnVisibleByDataGridLayoutInfo).Substring(3), typeof(bool), typeof(DataGridColumnExtender), new PropertyMetadata(true));

        public static bool GetIsColumnVisibleByDataGridLayoutInfo(DataGridColumn obj)
        {
            return (bool)obj.GetValue(IsColumnVisibleByDataGridLayoutInfoProperty);
        }

        public static void SetIsColumnVisibleByDataGridLayoutInfo(DataGridColumn obj, bool value)
        {
            obj.SetValue(IsColumnVisibleByDataGridLayoutInfoProperty, value);
        }

        /// <summary>
        /// Defaults to true. DataGridExtender.ShowColumnSelector offers only columns where this is
        /// true, so false keeps a column out of the selector dialog while it still appears in the
        /// header menu.
        /// </summary>
        public static readonly DependencyProperty IsColumnAvailableProperty = DependencyProperty.RegisterAttached(nameof(GetIsColumnAvailable).Substring(3), typeof(bool), typeof(DataGridColumnExtender), new PropertyMetadata(true));

        public static bool GetIsColumnAvailable(DataGridColumn obj)
        {
            return (bool)obj.GetValue(IsColumnAvailableProperty);
        }

        public static void SetIsColumnAvailable(DataGridColumn obj, bool value)
        {
            obj.SetValue(IsColumnAvailableProperty, value);
        }

        /// <summary>
        /// Nullable value with a default of null; the explicit null callback means a change runs no
        /// handler.
        /// </summary>
        public static readonly DependencyProperty ReservedSpaceForDataGridProperty = DependencyProperty.RegisterAttached(nameof(GetReservedSpaceForDataGrid).Substring(3), typeof(double?), typeof(DataGridColumnExtender), new PropertyMetadata((PropertyChangedCallback)null));

        public static double? GetReservedSpaceForDataGrid(DataGridColumn obj)
        {
            return (double?)obj.GetValue(ReservedSpaceForDataGridProperty);
        }

        public static void SetReservedSpaceForDataGrid(DataGridColumn obj, double? value)
        {
            obj.SetValue(ReservedSpaceForDataGridProperty, value);
        }
    }
}
