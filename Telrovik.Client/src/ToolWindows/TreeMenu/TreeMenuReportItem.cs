/*
 * Menu entry for one report. Its header is the report title, its identifier is the report name,
 * and opening it with a true parameter opens the report document.
 */
namespace Telrovik.Client.ToolWindows.TreeMenu
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Telrovik.BusinessObjects.Reporting;
    using Telrovik.Client.Common;
    using Telrovik.Client.Presentation;
    using Telrovik.Client.Reporting;

    internal class TreeMenuReportItem : TreeMenuItem, IFavouritesDragAndDropItem
    {
        private readonly ReportDto report;

        public TreeMenuReportItem(ReportDto report)
        {
            // A null report is refused at once, since the header and the identifier are read from
            // it.
            this.report = report ?? throw new ArgumentNullException(nameof(report));
            this.Header = this.report.Title;
            this.Command = new RelayCommand(this.Open);
        }

        private void Open(object obj)
        {
            // Unlike TreeMenuObject, the string must equal True exactly, so a lowercase true does
            // not open the report.
            if (obj as bool? == true || obj as string == bool.TrueString)
            {
                SafeExecutor.Execute(() =>
                {
                    ReportDocumentViewModel.Open(this.report);
                });
            }
        }

        public Task OpenAsync(object parameter)
        {
            this.Open(parameter);
            return Task.CompletedTask;
        }

        public override string Identifier => this.report.Name;

        public override bool SupportsAutostart => false;

        public ICommand Command { get; }

        /// <summary>
        /// Returns the item's own runtime type, not the type of a view model.
        /// </summary>
        public Type Type => this.GetType();
    }
}
