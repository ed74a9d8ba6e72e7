/*
 * Code-behind for the permissioned objects window.
 */
using System.Windows;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Staff.PermissionedObjects
{
    public partial class PermissionedObjects
    {
        public PermissionedObjects()
        {
            InitializeComponent();
        }

        private void DeleteButton_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the event handled stops it reaching an enclosing ScrollViewer, so focusing
            // the delete button does not scroll the view.
            e.Handled = true;
        }
    }
}
