
/*
 * Marks an item that carries a settable integer color index.
 */
namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    internal interface IColorIndexed
    {
        int ColorIndex { get; set; }
    }
}
