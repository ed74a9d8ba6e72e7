using System.Windows.Controls;

namespace Telrovik.Client.Presentation.AttachedProperties
{
    internal static class DataGridColumnExtensions
    {
        /// <summary>
        /// Whether the column may be shown at all (<see cref="DataGridColumnExtender.IsColumnAvailableProperty"/>).
        /// </summary>
        public static bool GetIsColumnAvailable(this DataGridColumn column) => DataGridColumnExtender.GetIsColumnAvailable(column);
    }
}
