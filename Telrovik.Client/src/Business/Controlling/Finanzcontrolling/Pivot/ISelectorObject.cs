/*
 * Marks an object as belonging to the row or the column side.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    internal interface ISelectorObject
    {
        SelectorType Selector { get; }
    }
}
