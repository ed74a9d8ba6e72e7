/*
 * Replaces the report entries of the reports group with one entry per report the server currently
 * returns, all run through SafeExecutor.Execute.
 */
using System.Linq;
using Telrovik.Client.Common;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// Adds the reports the server offers to the main menu, in the group "Berichte".
    /// </summary>
    internal class ReportItemInjector
    {
        public const string ReportGroupName = "Berichte";

        private readonly TreeMenuViewModel treeMenu;

        public ReportItemInjector(TreeMenuViewModel treeMenu)
        {
            this.treeMenu = treeMenu;
        }

        public void InjectReports()
        {
            SafeExecutor.Execute(() =>
            {
                // Reports are fetched before the group is touched; a null result leaves the group
                // with no report entries.
                var reports = Service.Instance.Client.GetStandaloneReports()?.ToArray();
                TreeMenuGroup group = treeMenu.GetParentElementFromPath(treeMenu.Items, new[] { ReportGroupName });
                // ToArray copies the old report entries first, because removing from the
                // collection while enumerating it would throw; other entries in the group stay.
                foreach (TreeMenuReportItem old in group.OfType<TreeMenuReportItem>().ToArray())
                    group.Remove(old);
                foreach (var report in reports ?? new BusinessObjects.Reporting.ReportDto[0])
                    group.Add(new TreeMenuReportItem(report));
                // A group left empty is removed from the top level of the menu.
                if (group.Count == 0)
                    treeMenu.Items.Remove(group);
            });
        }
    }
}
