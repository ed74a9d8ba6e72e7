/*
 * Window shown for the plain creditor search dialog; it only loads its markup.
 */
using System.Windows;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Rechnung
{
    public partial class SimpleKreditorSetterDialog : DialogWindow
    {
        public SimpleKreditorSetterDialog()
        {
            this.InitializeComponent();
        }
    }
}
