using Telrovik.DataModels.Rechnung;
using System;
using System.Collections.Generic;

namespace Telrovik.Finance.Common
{
	/// <summary>
	/// Base of the accounting clients; T is the configuration type the client is created from.
	/// </summary>
	public abstract class FiBuClient<T> : IFiBuClient where T : FiBuConfiguration
	{
		protected T Configuration { get; }

		protected FiBuClient(T configuration)
		{
			Configuration = configuration;
		}

		/// <summary>
		/// Null means the accounting system sets no limit.
		/// </summary>
		public virtual int? BuchungstextMaxLength => null;

		public virtual int? RechnungsnummerMaxLength => null;

		public virtual void WriteRechnung(Rechnung rechnung, decimal? exchangeRate)
		{
			throw new NotSupportedException($"{GetType().Name} kann keine Rechnungen an die FiBu übermitteln.");
		}

		/// <summary>
		/// Clients that post nothing they could take back leave a rejected invoice alone.
		/// </summary>
		public virtual void RejectRechnung(Rechnung rechnung)
		{ }

		public abstract Kreditor GetKreditor(int identNr);

		public abstract IEnumerable<Kreditor> FindKreditors(IEnumerable<string> searchTerms, KreditorSearchField searchFields);

		public abstract IEnumerable<Konto> FindKontos(int identNr);

		public abstract bool TryGetInternalPaymentSetting(int identNr, out bool value);
	}
}
