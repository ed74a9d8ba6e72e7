/*
 * Hands an IDataGridAccessor to an object through a settable property.
 */
namespace Telrovik.Client.Presentation.Controls
{
    public interface IHasDataGridAccessor
    {
        IDataGridAccessor DataGridAccessor { get; set; }
    }
}
