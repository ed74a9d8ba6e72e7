// Stand-in for the Extended WPF Toolkit's DateTimePicker (Xceed.Wpf.Toolkit): a plain WPF DatePicker
// whose Value (DateTime?) follows the selected date, with the properties the client's XAML sets.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class DateTimePicker : DatePicker
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).SelectedDate = (DateTime?)e.NewValue));

        /// <summary>
        /// ShowTimeSelector, ShowDateFormatPlaceholder and Watermark are only stored, because
        /// nothing here reads them. No time selector, placeholder or watermark appears, unlike the
        /// toolkit's control, which offers a time picker when ShowTimeSelector is true.
        /// </summary>
        public static readonly DependencyProperty ShowTimeSelectorProperty = DependencyProperty.Register(
            nameof(ShowTimeSelector), typeof(bool), typeof(DateTimePicker), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowDateFormatPlaceholderProperty = DependencyProperty.Register(
            nameof(ShowDateFormatPlaceholder), typeof(bool), typeof(DateTimePicker), new PropertyMetadata(true));

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            nameof(Watermark), typeof(object), typeof(DateTimePicker));

        public static readonly DependencyProperty AllowNullInputProperty = DependencyProperty.Register(
            nameof(AllowNullInput), typeof(bool), typeof(DateTimePicker), new PropertyMetadata(false));

        public static readonly DependencyProperty DisplayDateMinProperty = DependencyProperty.Register(
            nameof(DisplayDateMin), typeof(DateTime?), typeof(DateTimePicker),
            new PropertyMetadata(null, (d, e) => ((DateTimePicker)d).DisplayDateStart = (DateTime?)e.NewValue));

        public static readonly DependencyProperty DisplayDateMaxProperty = DependencyProperty.Register(
            nameof(DisplayDateMax), typeof(DateTime?), typeof(DateTimePicker),
            new PropertyMetadata(null, (d, e) => ((DateTimePicker)d).DisplayDateEnd = (DateTime?)e.NewValue));

        public DateTimePicker()
        {
            SelectedDateChanged += (s, e) =>
            {
                if (SelectedDate == null && !AllowNullInput && Value != null)
                {
                    SelectedDate = Value;
                    return;
                }
                Value = SelectedDate;
            };
        }

        public DateTime? Value
        {
            get => (DateTime?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public DateTime? DisplayDateMin
        {
            get => (DateTime?)GetValue(DisplayDateMinProperty);
            set => SetValue(DisplayDateMinProperty, value);
        }

        public DateTime? DisplayDateMax
        {
            get => (DateTime?)GetValue(DisplayDateMaxProperty);
            set => SetValue(DisplayDateMaxProperty, value);
        }

        public bool ShowTimeSelector
        {
            get => (bool)GetValue(ShowTimeSelectorProperty);
            set => SetValue(ShowTimeSelectorProperty, value);
        }

        public bool ShowDateFormatPlaceholder
        {
            get => (bool)GetValue(ShowDateFormatPlaceholderProperty);
            set => SetValue(ShowDateFormatPlaceholderProperty, value);
        }

        public object Watermark
        {
            get => GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public bool AllowNullInput
        {
            get => (bool)GetValue(AllowNullInputProperty);
            set => SetValue(AllowNullInputProperty, value);
        }
    }
}
