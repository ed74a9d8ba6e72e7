/*
 * Window shown for the column-restricted creditor change dialog; it only loads its markup.
 */
using System.Windows;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Rechnung
{
    public partial class KreditorSetterDialog : DialogWindow
    {
        public KreditorSetterDialog()
        {
            this.InitializeComponent();
        }
    }
}
