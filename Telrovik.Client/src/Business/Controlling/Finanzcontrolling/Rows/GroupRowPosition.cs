/*
 * Places a group row at a group's header or its footer.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows
{
    internal enum GroupRowPosition
    {
        Header,
        Footer
    }
}
