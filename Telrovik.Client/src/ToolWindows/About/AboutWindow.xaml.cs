/*
 * Code-behind for the window type named by About's CorrespondingView attribute; it only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.ToolWindows.About
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : DialogWindow
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
        
    }
}
