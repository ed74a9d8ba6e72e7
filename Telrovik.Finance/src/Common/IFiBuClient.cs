/*
 * Contract for an accounting client. It reports field length limits, posts or rejects invoices,
 * and looks up creditors and their accounts by IdentNr.
 */
using Telrovik.DataModels.Rechnung;
using System.Collections.Generic;

namespace Telrovik.Finance.Common
{
	public interface IFiBuClient
	{
		int? BuchungstextMaxLength { get; }

		int? RechnungsnummerMaxLength { get; }

		void WriteRechnung(Rechnung rechnung, decimal? exchangeRate);

		void RejectRechnung(Rechnung rechnung);

		Kreditor GetKreditor(int identNr);

		IEnumerable<Kreditor> FindKreditors(IEnumerable<string> searchTerms, KreditorSearchField searchFields);

		IEnumerable<Konto> FindKontos(int identNr);

		/// <summary>
		/// Try pattern: the return value tells whether value was found.
		/// </summary>
		bool TryGetInternalPaymentSetting(int identNr, out bool value);
	}
}
