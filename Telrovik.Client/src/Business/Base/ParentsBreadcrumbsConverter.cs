/*
 * Turns a list of parent BusinessBaseObjectListDto entries and a brush into a breadcrumb
 * TextBlock. Each entry becomes an upper-cased Run, and a styled Path separator goes between
 * entries. Because it is its own MarkupExtension, it can be declared inline in XAML with its three
 * styles set there. Conversion runs one way only.
 */
using Telrovik.BusinessObjects.Business;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Telrovik.Client.Business.Base
{
    public class ParentsBreadcrumbsConverter : MarkupExtension, IMultiValueConverter
    {
        public Style TextBlockStyle { get; set; }
        public Style RunStyle { get; set; }
        public Style PathStyle { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding must supply the parent list first and the brush second. That brush
            // colours both the text and the separators.
            var p = (List<BusinessBaseObjectListDto>)values[0];
            var b = (Brush)values[1];
            var tb = new TextBlock { Style = TextBlockStyle, Foreground = b };
            var last = p.LastOrDefault();
            foreach (var item in p)
            {
                var run = new Run { Style = RunStyle, Text = item.ToString().ToUpper() };
                tb.Inlines.Add(run);
                // A separator is added after every entry except the last, so parents A, B and C
                // produce Run, Path, Run, Path, Run.
                if (!Equals(item, last))
                {
                    var path = new Path { Style = PathStyle, Fill = b };
                    tb.Inlines.Add(path);
                }
            }
            return tb;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns itself, so the instance declared in XAML with its styles is the converter
            // the binding uses.
            return this;
        }
    }
}
