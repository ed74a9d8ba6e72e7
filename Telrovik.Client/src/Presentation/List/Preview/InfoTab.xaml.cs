/*
 * Partial view class whose constructor just builds its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.List.Preview
{
    public partial class InfoTab
    {
        public InfoTab()
        {
            InitializeComponent();
        }
    }
}
