/*
 * Wraps a Rechnung with a HasPaymentData flag, false by default.
 */
namespace Telrovik.Archives.Common
{
    using Telrovik.DataModels.Rechnung;

    public class ImportRechnung
    {
        public Rechnung Rechnung { get; set; }

        public bool HasPaymentData { get; set; } = false;
    }
}
