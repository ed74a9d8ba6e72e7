/*
 * A header view model for the comment column that adds nothing to ColumnHeaderViewModel.
 */
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn
{
    public class KommentarColumnHeaderViewModel : ColumnHeaderViewModel
    {
    }
}
