using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Base
{
    public partial class ParentSelectorWindow : DialogWindow
    {
        /// <summary>
        /// Plain view; all logic sits in ParentSelector.
        /// </summary>
        public ParentSelectorWindow()
        {
            InitializeComponent();
        }
    }
}
