/*
 * Couples a ColumnDefinition view model with its settable column index.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal interface IHasColumnDefinition
    {
        ColumnDefinition ColumnDefinitionViewModel { get; set; }
        int ColumnDefinitionIndex { get; set; }
    }
}
