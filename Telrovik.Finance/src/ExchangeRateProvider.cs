using System.Configuration;
using System.Globalization;
using System.Net;
using System.Xml;

namespace Telrovik.Finance
{
	public static class ExchangeRateProvider
	{
		/// <summary>The ECB's daily feed, used when appSettings has no "ExchangeRateUrl" (e.g. a file:// URI of a local copy).</summary>
		private const string URL = "https://www.ecb.europa.eu/stats/eurofxref/eurofxref-daily.xml";

		/// <summary>
		/// Tries to retrieve the current exchange rate for the given currency.
		/// </summary>
		/// <param name="currency">The currency for which the exchange rate should be determined</param>
		/// <param name="value">
		/// When this method returns, contains the current exchange rate for the given currency as <see langword="decimal" />,
		/// if a rate for the given currency was found. This parameter may be treated as if it was uninitialized.
		/// </param>
		/// <returns>
		/// <see langword="true" /> if an exchange rate for the given currency was found; otherwise, <see langword="false" />.
		/// </returns>
		public static bool TryGetExchangeRate(string currency, out decimal value)
		{
			string xml;
			using (WebClient wc = new WebClient())
			{
				xml = wc.DownloadString(ConfigurationManager.AppSettings["ExchangeRateUrl"] ?? URL);
			}

			XmlDocument xd = new XmlDocument();
			xd.LoadXml(xml);

			var nsMgr = new XmlNamespaceManager(xd.NameTable);
			nsMgr.AddNamespace("gesmes", "http://www.gesmes.org/xml/2002-08-01");
			nsMgr.AddNamespace("d", "http://www.ecb.int/vocabulary/2002-08-01/eurofxref");

			// The XPath below is built by string interpolation inside single quotes, so a code
			// containing a quote is rejected here rather than passed into the query; this check
			// runs only after the feed has been downloaded.
			string currencyCode = currency.ToUpper();
			if (currencyCode.Contains("'"))
			{
				value = 0;
				return false;
			}

			// Matches only the three-level Cube nesting of the feed, so a code absent from it,
			// including "EUR" itself, yields false.
			var node = xd.DocumentElement.SelectSingleNode($"/gesmes:Envelope/d:Cube/d:Cube/d:Cube[@currency='{currencyCode}']", nsMgr);

			if (node == null)
			{
				value = 0;
				return false;
			}

			// The feed writes rates with a dot, hence the invariant culture; the rate is units of
			// the currency per one euro.
			value = decimal.Parse(node.Attributes["rate"].Value, CultureInfo.InvariantCulture);
			return true;
		}
	}
}
