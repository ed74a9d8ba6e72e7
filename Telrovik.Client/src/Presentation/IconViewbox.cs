using System.Windows.Controls;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// An icon of the application's resources: a vector drawing scaled to the space it gets.
    /// </summary>
    public class IconViewbox : Viewbox
    {
    }
}
