/*
 * Holds the bindable settings of a date editor: month-and-year mode, an optional minimum and
 * maximum date, and a watermark. It also writes a German sentence describing how the date differs
 * from the original value. Each setter raises OnPropertyChanged only when the value really
 * changes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	internal class DatePickerItem : ControlItem
	{
		public DatePickerItem(object sourceObject, string property, DisplayAttribute displayAttribute, DisplayFormatAttribute displayFormatAttribute)
			: base(sourceObject, property, displayAttribute, displayFormatAttribute)
		{
		}


		private bool monthYearOnly;
		public bool MonthYearOnly
		{
			get { return monthYearOnly; }
			set
			{
				if (monthYearOnly == value) return;
				monthYearOnly = value;
				OnPropertyChanged(nameof(MonthYearOnly));
			}
		}

		/// <summary>
		/// Null leaves the date unbounded on that side; the same holds for MaxDate.
		/// </summary>
		private DateTime? minDate;
		public DateTime? MinDate
		{
			get { return minDate; }
			set
			{
				if (minDate == value) return;
				minDate = value;
				OnPropertyChanged(nameof(MinDate));
			}
		}


		private DateTime? maxDate;
		public DateTime? MaxDate
		{
			get { return maxDate; }
			set
			{
				if (maxDate == value) return;
				maxDate = value;
				OnPropertyChanged(nameof(MaxDate));
			}
		}

		/// <summary>
		/// Read-only and taken from the base class's short format field, so it cannot be changed on
		/// this item.
		/// </summary>
		public string StringFormat
		{
			get
			{
				return shortStringFormat;
			}
		}

		/// <summary>
		/// Used as the watermark until another value is assigned.
		/// </summary>
		protected const string defaultWatermark = "(Kein)";

		private string watermark = defaultWatermark;
		public string Watermark
		{
			get { return watermark; }
			set
			{
				if (watermark == value) return;
				watermark = value;
				OnPropertyChanged(nameof(Watermark));
			}
		}

        /// <summary>
        /// Returns null when both values are null or the value is unchanged, and otherwise a
        /// sentence naming the caption and the new value.
        /// </summary>
        public override string GetChanges(object value)
        {
            if (originalValue == null && value == null)
            {
                return null;
            }

            DisplayFormatAttribute displayFormatAttribute = PropertyInfo.GetCustomAttribute<DisplayFormatAttribute>();

            // With a display format the description uses that format when the value differs from
            // the original.
            if (displayFormatAttribute != null && !Equals(originalValue, value))
            {
                // The attribute's format string is placed inside a composite format item, so
                // "MM.yyyy" would become "{0:MM.yyyy}".
                return Caption + " wurde geändert auf " + string.Format("{0:" + displayFormatAttribute.DataFormatString + "}", value) + ".";
            }

            // Null first, because the early return and this check leave only non-null originals to
            // reach Equals. The fallback sentence uses the culture's short date pattern "d".
            if ((originalValue == null && value != null) || (!originalValue.Equals(value)))
            {
                return string.Format("{0} wurde geändert auf {1:d}", Caption, value);
            }
            return null;
        }
	}
}
