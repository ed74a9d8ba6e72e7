#nullable disable

using BO = Telrovik.BusinessObjects;
using System;
using System.Globalization;
using System.Windows.Data;
using Telrovik.Client.Presentation.Converter;

namespace Telrovik.Client.Business.Controlling
{
	/**
	 * <p>Dieser Konverter wandelt die übergebene decimal-Zahl in einen formatierten String um.
	 * Hinzu kommt eine bei der Konvertierung angegebene Kapazitätseinheit.</p>
	 * 
	 * <p>Dieser Konverter kann über XAML direkt verwendet werden. Über Parameter kann die
	 * gewünschte Einheit angegeben werden.</p>
	 * 
	 * <p>Als MultiValueConverter erwartet er die Werte:
	 * · Kapazität
	 * · Stunden einer Vollzeitstelle
	 * · Maßeinheit, falls kein Parameter angegeben ist</p>
	 */
	class KapazitätValueConverter : IValueConverter, IMultiValueConverter
	{
		/// <summary>
		/// Stays 0 with the parameterless constructor, so single-value hour conversion then yields
		/// 0.
		/// </summary>
		private readonly decimal hours;

		public KapazitätValueConverter() { }

		public KapazitätValueConverter(decimal hours)
		{
			this.hours = hours;
		}

		/// <summary>
		/// Konvertiert die übermittelte Kapazität in einen string.
		/// </summary>
		/// <param name="value">
		/// Die Summe der Vollzeitstellenkapazität.
		/// </param>
		/// <param name="parameter">
		/// Hier gewünschte Kapazitätseinheit KapazitätUnit
		/// </param>
		/// <returns>Kapazität der gebuchten Stelle ausgegeben als string </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetValue(value, hours, (KapazitätUnit)parameter);
		}

		private static string GetValue(object value, decimal hours, KapazitätUnit kapazitätUnit)
		{
			var unit = GetUnit(kapazitätUnit);
			if (value is decimal kapSumme)
			{
				// Only hour output is scaled: 1.5 full-time at 40 hours gives 60.00h.
				if (kapazitätUnit == KapazitätUnit.Stunde)
					kapSumme *= hours;
				// Rounds half away from zero before formatting, so 2.345 shows as 2.35.
				var roundedKapSumme = Math.Round(kapSumme, 2, MidpointRounding.AwayFromZero);
				return $"{roundedKapSumme:N2}{unit}";
			}
			else
				return $"–{unit}";
		}

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var hours = (values[1] as decimal?) ?? 1m;
			// An explicit parameter unit wins over the third bound value.
			return GetValue(values[0], hours, (KapazitätUnit?)parameter ?? (KapazitätUnit)values[2]);

		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();

		public static string GetUnit(KapazitätUnit unit)
		{
			switch (unit)
			{
				case KapazitätUnit.Arbeitswert:
					return " AW";
				case KapazitätUnit.Stunde:
					return "h";
				// Any unit other than Arbeitswert or Stunde shows as VZÄ.
				default:
					return " VZÄ";
			}
		}
	}
}
