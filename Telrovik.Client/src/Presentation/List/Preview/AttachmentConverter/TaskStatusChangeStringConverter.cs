/*
 * Builds a sentence for a task status change from three bound values in order: user name, status
 * and status display name. A Created status yields the creation sentence and ignores the name.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Telrovik.BusinessObjects.Attachments;

namespace Telrovik.Client.Presentation.List.Preview.AttachmentConverter {
    internal class TaskStatusChangeStringConverter : MarkupExtension, IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // Each value must already have its cast type; a null or non-TaskStatus second value
            // throws when unboxed.
            string     userName = (string)values[0];
            TaskStatus value    = (TaskStatus)values[1];
            string     name     = (string)values[2];
            if (value == TaskStatus.Created) {
                return $"{userName} hat die Aufgabe erstellt.";
            }

            return $"{userName} hat den Status auf \"{name}\" geändert.";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }
}
