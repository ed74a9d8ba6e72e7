/*
 * Compares two month values by content. Equals and GetHashCode both use only From and Until, so
 * equal periods hash alike and can serve as keys in hash-based collections.
 */
namespace Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen
{
    public class MonthPeriod
    {
        public int From { get; set; }
        public int Until { get; set; }

        public override bool Equals(object obj)
        {
            // Null or an object of another type yields false.
            var period = obj as MonthPeriod;
            return period != null &&
                   From == period.From &&
                   Until == period.Until;
        }

        public override int GetHashCode()
        {
            var hashCode = -1781160927;
            hashCode = hashCode * -1521134295 + From.GetHashCode();
            hashCode = hashCode * -1521134295 + Until.GetHashCode();
            return hashCode;
        }
    }
}
