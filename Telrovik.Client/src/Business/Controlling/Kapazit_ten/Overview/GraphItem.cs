/*
 * Holds a graph item's share, value divided by total: 3 and 12 give 0.25; zero total throws.
 */
namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    public class GraphItem
    {
        public GraphItem() { }

        public GraphItem(decimal value, decimal total)
        {
            Percentage = value / total;
        }

        public decimal Percentage { get; set; }

        public int Tag { get; set; }
    }
}
