using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
	/// <summary>
	/// The Kostenarten a Bilanzgruppe filter lets through, by the group of their Bilanzposition:
	/// Bilanz the Aktiva and Passiva, GuV the results (GuV, Aufwand, Ertrag, Neutral); the other
	/// filters all of them.
	/// </summary>
	internal static class BilanzgruppeFilterExtensions
	{
		public static bool Includes(this BusinessBaseControllingBilanzgruppeFilter filter, BilanzpositionListBaseDto.Bilanzgruppe? gruppe)
		{
			var isBilanz = gruppe == BilanzpositionListBaseDto.Bilanzgruppe.Aktiva || gruppe == BilanzpositionListBaseDto.Bilanzgruppe.Passiva;
			switch (filter)
			{
				case BusinessBaseControllingBilanzgruppeFilter.Bilanz:
					return isBilanz;
				case BusinessBaseControllingBilanzgruppeFilter.GuV:
					return !isBilanz && gruppe != null && gruppe != BilanzpositionListBaseDto.Bilanzgruppe.Umlage;
				default:
					return true;
			}
		}

		/// <summary>
		/// The sums (Kostenart on the A axis) of the Kostenarten the filter lets through; gruppen
		/// maps each Kostenart id to its group.
		/// </summary>
		public static ControllingValueCollection Apply(this BusinessBaseControllingBilanzgruppeFilter filter, ControllingValueCollection sums, IDictionary<int, BilanzpositionListBaseDto.Bilanzgruppe?> gruppen)
		{
			return new ControllingValueCollection
			{
				AGroupObjects = sums.AGroupObjects,
				BGroupObjects = sums.BGroupObjects,
				IsFrozenData = sums.IsFrozenData,
				Values = sums.Values.Where(v => filter.Includes(v.AGroupId is int id && gruppen.TryGetValue(id, out var gruppe) ? gruppe : null)).ToArray()
			};
		}
	}
}
