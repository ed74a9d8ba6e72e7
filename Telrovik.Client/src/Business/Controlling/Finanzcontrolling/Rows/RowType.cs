/*
 * Tells group rows apart from Kostenart rows; GroupRow is the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows
{
    public enum RowType
    {
        GroupRow,
        KostenartRow,
    }
}
