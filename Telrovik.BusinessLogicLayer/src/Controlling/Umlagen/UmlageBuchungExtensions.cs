/*
 * Sets IsEntireYear only on a Planungsbuchung; any other Buchung passes through unchanged, and the
 * same instance is returned for chaining.
 */
using Telrovik.DataModels.Controlling.Finanzcontrolling;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
	internal static class UmlageBuchungExtensions
	{
		public static T WithIsEntireYear<T>(this T buchung, bool isEntireYear) where T : Buchung, new()
		{
			if (buchung is Planungsbuchung planungsbuchung)
				planungsbuchung.IsEntireYear = isEntireYear;

			return buchung;
		}
	}
}
