/*
 * A one-way WPF converter that puts a placeholder choice in front of a list of report parameter
 * values. Because ProvideValue returns the converter itself, it can be used directly in XAML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using Telrovik.BusinessObjects.Reporting;

namespace Telrovik.Client.Reporting
{
    internal class ReportParameterValuesWithPlaceholderConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not such a list throws InvalidCastException; null yields null.
            IList<ReportParameterValueDto> parameterValues = (IList<ReportParameterValueDto>)value;
            if (parameterValues == null)
                return null;
            List<ReportParameterValueDto> result = new List<ReportParameterValueDto>();

            // The first item's exact type decides the placeholder: date lists get
            // DateTime.MinValue described as "(Kein)", while other lists, including an empty one,
            // get a placeholder with nothing set.
            if (parameterValues.FirstOrDefault()?.GetType() == typeof(ReportParameterDateValueDto))
                result.Add(new ReportParameterPlaceholderValue() { Value = DateTime.MinValue, Description = "(Kein)" });
            else
                result.Add(new ReportParameterPlaceholderValue());

            result.AddRange(parameterValues);
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
