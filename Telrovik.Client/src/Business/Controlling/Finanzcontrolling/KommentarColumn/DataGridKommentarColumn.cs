/*
 * A WPF DataGrid text column for comments. Each cell's Tag and ToolTip are bound to the column's
 * bindings. Two wrapper commands take a Row as their parameter and forward an array of that row
 * and its value at ColumnDefinitionIndex to the externally set SetKommentarCommand or
 * RemoveKommentarCommand. The wrappers read those properties on every call, so the inner commands
 * can be assigned after construction.
 */
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;

using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Behaviors;
using Telrovik.Client.Presentation.WpfHelpers;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn
{
    class DataGridKommentarColumn : DataGridTextColumn, IHasColumnDefinition
    {
        public DataGridKommentarColumn()
        {
            // The lambdas look up SetKommentarCommand and RemoveKommentarCommand when they run,
            // not when they are created, so a command assigned or replaced later still takes
            // effect through the get-only wrappers.
            SetKommentarCommandWrapper = new RelayCommand(p => OnExecuteWrappedKommentarCommand(SetKommentarCommand, p),
                                                          p=>OnCanExecuteWrappedKommentarCommand(SetKommentarCommand, p));
            RemoveKommentarCommandWrapper = new RelayCommand(p => OnExecuteWrappedKommentarCommand(RemoveKommentarCommand, p),
                                                             p=>OnCanExecuteWrappedKommentarCommand(RemoveKommentarCommand, p));
        }

        public Overview.ColumnDefinition ColumnDefinitionViewModel { get; set; }
        public int ColumnDefinitionIndex { get; set; }
        public Binding KommentarBinding { get; set; }
        public Binding TagBinding { get; set; }
        public bool ShowContextMenu { get; set; }
        public ICommand SetKommentarCommand { get; set; }
        public ICommand SetKommentarCommandWrapper { get; }
        public ICommand RemoveKommentarCommand { get; set; }
        public ICommand RemoveKommentarCommandWrapper { get; }

        private void OnExecuteWrappedKommentarCommand(ICommand command, object parameter)
        {
            Row row = parameter as Row;
            if (row != null && command != null)
            {
                // The inner command receives an object array holding the row itself and the row's
                // column value at ColumnDefinitionIndex. A null command or a non-Row parameter
                // does nothing.
                command.Execute(new object[]{parameter, row.ColumnValues[ColumnDefinitionIndex]});
            }
        }
        private bool OnCanExecuteWrappedKommentarCommand(ICommand command, object parameter)
        {
            Row row = parameter as Row;
            // An index at or beyond the row's value count disables the command instead of indexing
            // out of range.
            if (row != null && ColumnDefinitionIndex < row.ColumnValues.Count())
            {

                // With no inner command assigned, the wrapper reports false.
                return command?.CanExecute(new object[] { parameter, row.ColumnValues[ColumnDefinitionIndex] }) ?? false;
            }
            return false;
        }


        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // The bindings are set on the cell, not on the generated text element, so the tooltip
            // shows when hovering anywhere over the cell.
            cell.SetBinding(FrameworkElement.TagProperty, TagBinding);
            cell.SetBinding(FrameworkElement.ToolTipProperty, KommentarBinding);
            return base.GenerateElement(cell, dataItem);
        }
    }
}
