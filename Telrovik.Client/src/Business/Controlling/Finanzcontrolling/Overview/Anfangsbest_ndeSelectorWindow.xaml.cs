/*
 * Code-behind for the window of the AnfangsbeständeSelector dialog; its constructor only loads the
 * XAML-defined content through InitializeComponent.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{

    using Telrovik.Client.Presentation;
    /// <summary>
    /// Interaction logic for AnfangsbeständeSelectorWindow.xaml
    /// </summary>
    public partial class AnfangsbeständeSelectorWindow : DialogWindow
    {
        public AnfangsbeständeSelectorWindow()
        {
            this.InitializeComponent();
        }
    }
}
