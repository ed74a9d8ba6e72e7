/*
 * View for the Relocator dialog; the constructor only loads its XAML.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Base
{
    public partial class RelocatorWindow : DialogWindow
    {
        public RelocatorWindow()
        {
            InitializeComponent();
        }
    }
}
