/*
 * Code-behind for the dialog window that the comment column selector names as its view. It only
 * loads the XAML.
 */
using Telrovik.Client.Presentation.Behaviors;
using Telrovik.Client.Presentation.Windows;
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.KommentarColumn
{
    /// <summary>
    /// Interaction logic for KommentarColumnSelectorWindow.xaml
    /// </summary>
    public partial class KommentarColumnSelectorWindow : Presentation.Windows.DialogWindow
    {
        public KommentarColumnSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
