using System.Globalization;
using System.Linq;

namespace Telrovik.BusinessObjects.Rechnung
{
    /// <summary>
    /// A currency by its ISO code (e.g. "EUR"); its text is the currency symbol (e.g. "€").
    /// </summary>
    public class CurrencyInfo
    {
        private CurrencyInfo(string isoCode, string symbol)
        {
            IsoCode = isoCode;
            Symbol = symbol;
        }

        public string IsoCode { get; }

        public string Symbol { get; }

        /// <summary>
        /// The currency of the given ISO code, or null if no known region uses it.
        /// </summary>
        public static CurrencyInfo GetCurrency(string isoCode)
        {
            var region = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(c => new RegionInfo(c.Name))
                .FirstOrDefault(r => r.ISOCurrencySymbol == isoCode);
            return region == null ? null : new CurrencyInfo(isoCode, region.CurrencySymbol);
        }

        public override string ToString() => Symbol;
    }
}
