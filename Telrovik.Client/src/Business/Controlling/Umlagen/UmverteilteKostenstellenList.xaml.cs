/*
 * Code-behind of the unallocated cost centres view; the constructor only loads its XAML content
 * through InitializeComponent.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// View of <see cref="UmverteilteKostenstellenListViewModel"/>.
    /// </summary>
    public partial class UmverteilteKostenstellenList : UserControl
    {
        public UmverteilteKostenstellenList()
        {
            InitializeComponent();
        }
    }
}
