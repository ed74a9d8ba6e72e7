/*
 * Exports either a DataTable or a Table model to Excel while a task dialog shows progress and
 * offers a Cancel button. Both public overloads build an ExcelExport under a wait cursor and then
 * share one private routine. That routine starts the async export, shows the dialog tied to the
 * task and its cancellation source, awaits the task, and shows the result only when no
 * cancellation was raised. Table holds titles, columns, rows and row groups, and FormulaColumn
 * adds a formula plus the columns it refers to.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation.Export
{
    static class ExcelExportHelper
    {
        #region Methods

        public static async Task ExportWithProgress(DataTable table)
        {
            ExcelExport export;
            // The wait cursor covers only the construction of the export and is disposed before
            // the progress dialog appears.
            using (new WaitCursor())
            {
                export = new ExcelExport(table);
            }
            await ExportWithProgress(export);
        }

        public static async Task ExportWithProgress(Table table)
        {
            ExcelExport export;
            using (new WaitCursor())
            {
                export = new ExcelExport(table);
            }
            await ExportWithProgress(export);
        }

        private static async Task ExportWithProgress(ExcelExport export)
        {
            var progressBar = new TaskDialogProgressBar
            {
                Minimum = 0, Maximum = 101, State = TaskDialogProgressBarState.Normal, Value = 0
            };
            // Progress<int> captures the synchronization context it is created on, so reports
            // update the bar there; a negative report such as -1 fills the bar to Maximum, 101.
            var percentage = new Progress<int>(p => progressBar.Value = p < 0 ? progressBar.Maximum : p);
            try
            {
                //We want to let the user cancel the export.  So create a cancellation token and pass
                //it to the Excel Export service.
                var taskCancellationTokenSource = new CancellationTokenSource();
                // The export starts before the dialog is shown, and the dialog gets the same token
                // source so its Cancel button can stop this task.
                Task task = export.ExportToExcelAsync(taskCancellationTokenSource.Token, percentage);
                new TaskDialog
                {
                    Caption = "Excel-Export",
                    InstructionText = "Die Daten werden nach Excel übertragen",
                    Text = "Dieser Vorgang kann je nach Datenmenge einige Augenblicke dauern.",
                    ProgressBar = progressBar,
                    StandardButtons = TaskDialogStandardButtons.Cancel
                }.ShowWithTask(task, taskCancellationTokenSource);

                // Awaiting rethrows a cancellation as OperationCanceledException, which is caught
                // below.
                await task;
            }
            catch (OperationCanceledException)
            {
                // A cancelled export returns without showing a result, while any other exception
                // propagates to the caller.
                return;
            }
            using (new WaitCursor())
            {
                export.DisplayResult();
            }
        }
        #endregion
    }

    class FormulaColumn : Column
    {
        public FormulaColumn(string caption, string formula, params Column[] referenceColumns)
            : base(caption)
        {
            Formula = formula;
            // Called with no reference columns, params supplies an empty array, so this is not
            // null in that case.
            ReferenceColumns = referenceColumns;
        }

        #region Properties

        public string Formula
        {
            get;
        }

        public Column[] ReferenceColumns
        {
            get;
        }
        #endregion
    }

    class Table
    {
        /// <summary>
        /// The name is required at construction, and a null name throws ArgumentNullException.
        /// </summary>
        public Table(string name) => Name = name ?? throw new ArgumentNullException(nameof(name));

        public string Name { get; set; }
        public string Title { get; set; }
        public string Surtitle { get; set; }
        public string Subtitle { get; set; }
        public Row HeaderRow { get; set; }
        public System.Collections.Generic.IList<Column> Columns { get; } = new System.Collections.Generic.List<Column>();
        public System.Collections.Generic.IList<Row> Rows { get; } = new System.Collections.Generic.List<Row>();
        public System.Collections.Generic.ICollection<GroupDefinition> Groups { get; } = new System.Collections.Generic.List<GroupDefinition>();

        #region Methods

        /// <summary>
        /// Acts only when context implements IHeaderedViewModel, and blank header values keep the
        /// current Title or Surtitle; the header subtitle goes to Surtitle, not Subtitle.
        /// </summary>
        public void SetTitle(object context)
        {
            if (context is IHeaderedViewModel headerAware)
            {
                if (!String.IsNullOrWhiteSpace(headerAware.HeaderTitle))
                {
                    Title = headerAware.HeaderTitle;
                }
                if (!String.IsNullOrWhiteSpace(headerAware.HeaderSubtitle))
                {
                    Surtitle = headerAware.HeaderSubtitle;
                }
            }
        }
        #endregion

        /// <summary>
        /// Describes a block of rows by its first row and its row count, as a value type.
        /// </summary>
        public struct GroupDefinition
        {
            #region Ctors

            public GroupDefinition(int startRow, int size)
            {
                StartRow = startRow;
                Size = size;
            }
            #endregion

            #region Properties

            public int StartRow
            {
                get;
            }

            public int Size
            {
                get;
            }
            #endregion
        }

        public class Row
        {
            #region Ctors

            /// <summary>
            /// The cells array is stored as passed, so a caller passing an explicit array shares it
            /// with the row.
            /// </summary>
            public Row(params Cell[] cellValues)
            {
                CellValues = cellValues;
                IsHidden = false;
            }
            #endregion

            #region Properties

            public Cell[] CellValues
            {
                get;
            }

            public bool IsHidden { get; set; }
            public bool IsDeleted { get; set; }
            #endregion
        }
    }
}
