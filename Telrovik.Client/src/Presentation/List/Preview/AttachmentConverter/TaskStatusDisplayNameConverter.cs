/*
 * Maps a TaskStatus value to the Name of the DisplayAttribute on its enum member, falling back to
 * the member name when there is no attribute or name; null stays null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using Telrovik.BusinessObjects.Attachments;

namespace Telrovik.Client.Presentation.List.Preview.AttachmentConverter {
    internal class TaskStatusDisplayNameConverter : MarkupExtension, IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value == null) {
                return null;
            }

            // The field is looked up by the value's ToString, so the value must be a single named
            // TaskStatus member for GetField to find it.
            return typeof(TaskStatus).GetField(value.ToString()).GetCustomAttribute<DisplayAttribute>()?.Name ?? value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }
}
