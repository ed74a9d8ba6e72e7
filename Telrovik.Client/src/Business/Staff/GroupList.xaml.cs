/*
 * Code-behind for a user control that only loads its XAML-defined content in the constructor and
 * adds no logic.
 */
using System.Windows;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Staff
{
    /// <summary>
    /// Interaction logic for GroupList.xaml
    /// </summary>
    public partial class GroupList : UserControl
    {
        public GroupList()
        {
            InitializeComponent();
        }
    }
}
