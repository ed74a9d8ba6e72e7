/*
 * Sides a connector can face; None is the default value.
 */
using System.Windows;

namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    public enum ConnectorOrientation
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }
}
