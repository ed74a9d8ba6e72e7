/*
 * A Border subclass that adds no members of its own.
 */
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.List
{
    internal class ListHeader : Border
    {
    }
}
