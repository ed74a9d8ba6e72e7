/*
 * Stores a settable DataGridLayoutInfo for a grid.
 */
namespace Telrovik.Client.Presentation.Controls
{
    internal interface IDataGridLayoutStore
    {
        DataGridLayoutInfo DataGridLayoutInfo { get; set; }
    }
}
