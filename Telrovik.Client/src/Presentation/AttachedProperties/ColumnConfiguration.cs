namespace Telrovik.Client.Presentation.AttachedProperties
{
    /// <summary>
    /// Settings of a data grid column, kept by the column's name in
    /// <see cref="DataGridExtender.GetColumnConfigurations"/>.
    /// </summary>
    public class ColumnConfiguration
    {
    }
}
