namespace Telrovik.Client.Business.Controlling.Umlagen
{
    /// <summary>
    /// The list of the allocations with the choice of their basis above it.
    /// </summary>
    public partial class UmlagenListView : Presentation.Windows.UserControl
    {
        public UmlagenListView()
        {
            InitializeComponent();
        }
    }
}
