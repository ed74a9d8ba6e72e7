/*
 * Code-behind for the window type named by ExceptionViewer's CorrespondingView attribute; it only
 * loads its XAML layout.
 */
using System.Windows;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.ToolWindows.About
{
    /// <summary>
    /// Interaction logic for ExceptionViewerWindow.xaml
    /// </summary>
    public partial class ExceptionViewerWindow : DialogWindow
    {
        public ExceptionViewerWindow()
        {
            InitializeComponent();
        }
    }
}
