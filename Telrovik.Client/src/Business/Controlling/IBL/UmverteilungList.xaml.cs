/*
 * Code-behind of the reallocation list view; the constructor only loads its XAML content through
 * InitializeComponent.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.IBL
{
    /// <summary>
    /// View of <see cref="UmverteilungListViewModel"/>.
    /// </summary>
    public partial class UmverteilungList : UserControl
    {
        public UmverteilungList()
        {
            InitializeComponent();
        }
    }
}
