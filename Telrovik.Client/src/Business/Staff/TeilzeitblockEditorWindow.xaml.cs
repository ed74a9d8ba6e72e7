/*
 * Code-behind for the editor window: its click handler copies the WPF validation errors on the
 * hours text box, including conversion failures that never reach HoursPerWeek, into the editor's
 * AdditionalErrors.
 */
using Telrovik.Client.Presentation.Windows;
using System.Linq;
using System.Windows;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Interaction logic for TeilzeitblockEditorWindow.xaml
    /// </summary>
    public partial class TeilzeitblockEditorWindow : DialogWindow
    {
        public TeilzeitblockEditorWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (HoursPerWeekTB.DataContext is TeilzeitblockEditor editor)
            {
                editor.AdditionalErrors = System.Windows.Controls.Validation.GetErrors(HoursPerWeekTB).Select(error => error.ErrorContent.ToString());
            }
        }
    }
}
