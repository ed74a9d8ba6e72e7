using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Controlling.Bilanz.Finanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	internal static class IsIgnoredBuchungCheck
	{
		/// <summary>
		/// Returns true when the booking must be left out of the sum of a financial position with
		/// the given assignment; a null assignment only excludes nothing.
		/// </summary>
		public static bool IsBuchungIgnoredInSum(BuchungDto buchung, FinanzpositionszuordnungDto.ZuordnungInhalt? finanzpositionsZuordnungInhalt)
		{
			// Any assigned position, whatever its kind, excludes neutral bookings.
			if (finanzpositionsZuordnungInhalt.HasValue &&
			    buchung.NBFinanz == NBFinanz.Neutral)
				//finanzneutrale Buchungen werden nur in einzelnen Finanzpositionen berücksichtigt
				return true;

			switch (finanzpositionsZuordnungInhalt)
			{
				case FinanzpositionszuordnungDto.ZuordnungInhalt.Aufwand:
					// Example: an expense booking of +100 or an income booking of −100 is ignored
					// in an expense position.
					if ((buchung.Betrag > 0 && buchung.NBFinanz == NBFinanz.Aufwand) ||
					    (buchung.Betrag < 0 && buchung.NBFinanz == NBFinanz.Ertrag))
						//Auflösung/Bildung oder Storno von Ertrag kann nicht in Aufwandsfinanzposition gelten
						return true;
					break;
				case FinanzpositionszuordnungDto.ZuordnungInhalt.Ertrag:
					// Mirror of the expense case: an expense booking of −100 or an income booking
					// of +100 is ignored in an income position.
					if ((buchung.Betrag < 0 && buchung.NBFinanz == NBFinanz.Aufwand) ||
					    (buchung.Betrag > 0 && buchung.NBFinanz == NBFinanz.Ertrag))
						//Auflösung/Bildung oder Storno von Aufwand kann nicht in Ertragsfinanzposition gelten
						return true;
					break;
				// Neutral positions and unassigned rows keep every booking that passed the first
				// check.
				case FinanzpositionszuordnungDto.ZuordnungInhalt.Neutral:
				case null:
				default:
					break;
			}

			return false;
		}
	}
}
