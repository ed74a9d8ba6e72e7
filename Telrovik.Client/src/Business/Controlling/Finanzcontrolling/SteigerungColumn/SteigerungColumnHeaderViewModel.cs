/*
 * Empty subclass of ColumnHeaderViewModel that adds no members or behaviour.
 */
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SteigerungColumn
{
    public class SteigerungColumnHeaderViewModel : ColumnHeaderViewModel
    {
    }
}
