/*
 * Code-behind for the person editor control: the constructor loads the XAML, and one wheel handler
 * turns vertical mouse-wheel input into horizontal scrolling of a scroll viewer.
 */
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation.Editor;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Interaction logic for PersonEditor.xaml
    /// </summary>
    public partial class PersonEditor : UserControl
    {
        public PersonEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The sender must be a ScrollViewer or the cast throws; each wheel event moves four lines,
        /// left for a positive Delta and right otherwise, so a zero Delta also scrolls right.
        /// </summary>
        private void Teilzeitblöcke_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            for(int i = 0; i < 4; i++)
            {
                if(e.Delta > 0)
                    scrollViewer.LineLeft();
                else
                    scrollViewer.LineRight();
            }
        }
    }
}
