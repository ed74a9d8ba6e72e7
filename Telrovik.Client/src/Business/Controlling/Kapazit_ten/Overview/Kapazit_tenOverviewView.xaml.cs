namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
    /// <summary>
    /// The Kostenstellen with their capacities beside the people covering the selected one.
    /// </summary>
    public partial class KapazitätenOverviewView : Presentation.Windows.UserControl
    {
        public KapazitätenOverviewView()
        {
            InitializeComponent();
        }
    }
}
