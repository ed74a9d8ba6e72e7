/*
 * Exposes a read-only default header text for implementers.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal interface IProvidesDefaultHeader
    {
        string DefaultHeader { get; }
    }
}
