/*
 * A payment term given in days whose text shows the day count, or nothing before "Tage" when none
 * is set.
 */
using System;

namespace Telrovik.Client.Business.Rechnung
{
	internal class ZahlungsfristItemViewModel : ZahlungsbedingungBaseItemViewModel
	{
		public ZahlungsfristItemViewModel(DateTime rechnungCreatedAt, byte? tage) : base(rechnungCreatedAt, tage)
		{
		}

		public override string ToString() => $"Zahlungsfrist: {Tage} Tage";
	}
}
