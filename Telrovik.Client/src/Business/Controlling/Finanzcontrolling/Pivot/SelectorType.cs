/*
 * Names the two pivot sides; Row is the default value, Column the other.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Pivot
{
    internal enum SelectorType
    {
        Row,
        Column
    }
}
