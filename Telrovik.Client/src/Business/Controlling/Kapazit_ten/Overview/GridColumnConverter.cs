/*
 * Gives the index of the grid column whose DataContext equals the first value, reading the columns
 * from the second value, so an element can be placed in the column built for its data.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    internal class GridColumnConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[1] is ColumnDefinitionCollection columns)
            {
                var column = columns.FirstOrDefault(e => e.DataContext.Equals(values[0]));
                var index = columns.IndexOf(column);
                // No match gives a null column, whose IndexOf is -1, and that is mapped to column
                // 0.
                return index >= 0 ? index : 0;
            }
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
