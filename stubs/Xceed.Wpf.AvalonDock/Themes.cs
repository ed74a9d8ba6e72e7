// Stand-in for AvalonDock's themes (Xceed.Wpf.AvalonDock.Themes): a theme names a resource
// dictionary that the docking manager merges into its resources.
using System;

namespace Xceed.Wpf.AvalonDock.Themes
{
    public abstract class Theme
    {
        public abstract Uri GetResourceUri();
    }

    public class GenericTheme : Theme
    {
        public override Uri GetResourceUri() => new Uri("/Xceed.Wpf.AvalonDock;component/Themes/generic.xaml", UriKind.Relative);
    }
}
