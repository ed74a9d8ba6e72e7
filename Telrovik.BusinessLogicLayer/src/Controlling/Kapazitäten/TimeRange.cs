using System;
using System.Linq;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten {
	#region BATCH SERVICE







	/// <summary>
	/// Equality and the hash code use Beginn, Ende and Quartal, so the properties must not change
	/// while an instance is a key in a hashed collection.
	/// </summary>
	public class TimeRange {
		#region PROPERTIES







		/// <summary>
		/// Der Startpunkt.
		/// </summary>
		public DateTime Beginn {get;set;}






		/// <summary>
		/// Der Endpunkt. Wenn <c>Null</c> dann wird der zu verwendende Zeitraum nicht eingegrenzt.
		/// </summary>
		public DateTime? Ende {get;set;}






		public Int32? Quartal {get;set;}
		#endregion

		








		#region METHODS







		/// <summary>
		/// Ermittelt den zu berücksichtigenden Anfang des Zeitraums.
		/// </summary>
		/// <param name="startDate">Anfang des Gesamtzeitraums.</param>
		/// <returns>Der Zeitpunkt, an dem mit der Berücksichtigung zu beginnen ist.</returns>
		private DateTime GetRelevantStart(DateTime startDate) {
			var startPeriod = Beginn < startDate ? startDate : Beginn;
			if (Quartal.HasValue) {
				// Clamps to the first day of the quarter: Quartal 3 gives month 7, so July 1.
				// Quartal must be 1 to 4, or the DateTime constructor throws.
				var minStart = new DateTime(startPeriod.Year, ((Quartal.Value - 1) * 3) + 1, 1);
				if (startPeriod < minStart) {
					startPeriod = minStart;
				}
			}
			return startPeriod;
		}






		/// <summary>
		/// Ermittelt den zu berücksichtigenden Ende des Zeitraums.
		/// </summary>
		/// <param name="endDate">Ende des Gesamtzeitraums.</param>
		/// <returns>Der Zeitpunkt, zu dem mit der Berücksichtigung zu enden ist.</returns>
		private DateTime GetRelevantEnd(DateTime endDate) {
			// Ende is exclusive: an Ende on or before endDate ends the period the day before.
			// Otherwise endDate is used inclusively.
			var endPeriodRaw = Ende.HasValue && Ende.Value <= endDate ? Ende.Value.AddDays(-1) : endDate;
			var endPeriod = endPeriodRaw;
			if (Quartal.HasValue) {
				// Clamps to the last day of the quarter: Quartal 2 gives June 1, plus one month,
				// minus one day, which is June 30. The year comes from the already trimmed end
				// date.
				var maxEnd = new DateTime(endPeriod.Year, Quartal.Value * 3, 1).AddMonths(1).AddDays(-1);
				if (endPeriod > maxEnd) {
					endPeriod = maxEnd;
				}
			}
			return endPeriod;
		}






		/// <summary>
		/// Zeitfaktor für ein Jahr/Zeitraum.
		/// </summary>
		/// <param name="startDate">Anfang des Gesamtzeitraums.</param>
		/// <param name="endDate">Ende des Gesamtzeitraums.</param>
		/// <param name="totalMonths">Der betrachtete Zeitraum in Monaten.</param>
		public Decimal GetFactor(DateTime startDate, DateTime endDate, Decimal totalMonths) {
			if (startDate.Year != endDate.Year) {
				throw new ArgumentException("Die beiden angegebenen Zeitpunkte müssen sich im gleichen Jahr befinden.");
			}
			var startPeriod = GetRelevantStart(startDate);
			var endPeriod = GetRelevantEnd(endDate);

			/*
			 * Bei bestimmten Null_Track_Daten kann der Startzeitpunkt für den Abschlust.Ende.Datum.Neu nach dem Endzeitpunkt liegen
			 * 
			 * <NullTrack Von="1552" Bis="1645" />"
			 */
			if (startPeriod > endPeriod) { return 0; }

			// The result is divided by totalMonths, so a zero totalMonths throws a
			// DivideByZeroException.
			return PersonalkapazitätManager.GetTimeFactor(startPeriod, endPeriod, (Int16) startDate.Year) / totalMonths;
		}






		/// <summary>
		/// Beginn-Datum für das DTO ermitteln.
		/// </summary>
		public DateTime? GetBeginnForDto(DateTime startDate, DateTime endDate) {
			var startPeriod = GetRelevantStart(startDate);
			var endPeriod = GetRelevantEnd(endDate);
			// Returns null when the period covers the whole span unchanged, so only restricted
			// periods carry a date.
			return startPeriod == startDate && endPeriod == endDate ? null : startPeriod;
		}






		/// <summary>
		/// Ende-Datum für das DTO ermitteln.
		/// </summary>
		public DateTime? GetEndeForDto(DateTime startDate, DateTime endDate) {
			var startPeriod = GetRelevantStart(startDate);
			var endPeriod = GetRelevantEnd(endDate);
			return startPeriod == startDate && endPeriod == endDate ? null : endPeriod;
		}






		/// <summary>
		/// Ermittelt die Monate an einem Zeitraum anteilig. Ein Tag ist ein Dreißigstel eines Monats.
		/// </summary>
		/// <param name="from">Von</param>
		/// <param name="until">Bis</param>
		public static Fraction GetMonths(DateTime from, DateTime until) {
			if (from.Year != until.Year) {
				throw new ArgumentException("Die beiden angegebenen Zeitpunkte müssen sich im gleichen Jahr befinden.");
			}
			// Counts only the full months strictly between the two months, and never goes below
			// zero.
			var result = new Fraction(Math.Max(0m, until.Month - from.Month - 1));
			if (from.Month == until.Month) {
				// Both ends are inclusive: from the 3rd to the 5th of a 30-day month gives 3/30.
				result += new Fraction(
					until.Day + 1 - from.Day,
					DateTime.DaysInMonth(from.Year, from.Month)
				);
			} else {
				var daysInMonth = DateTime.DaysInMonth(from.Year, from.Month);
				// The first month counts from from.Day to its last day; the last month counts up
				// to until.Day, so January 20 to March 10 is 12/31 + 1 + 10/31.
				result += new Fraction(daysInMonth + 1 - from.Day, daysInMonth);
				result += new Fraction(
					until.Day,
					DateTime.DaysInMonth(until.Year, until.Month)
				);
			}
			return result;
		}






		/// <inheritdoc />
		public override bool Equals(object obj) {
			var range = obj as TimeRange;
			return range != null
				&& Beginn == range.Beginn && Ende == range.Ende && Quartal == range.Quartal;
		}






		/// <inheritdoc />
		public override int GetHashCode() {
			var hashCode = 326611986;
			hashCode = hashCode * -1521134295 + this.Beginn.GetHashCode();
			hashCode = hashCode * -1521134295 + this.Ende.GetHashCode();
			hashCode = hashCode * -1521134295 + this.Quartal.GetHashCode();
			return hashCode;
		}
		#endregion
	}
	#endregion
}
