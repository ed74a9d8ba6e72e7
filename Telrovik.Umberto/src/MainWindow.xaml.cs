/*
 * Main window whose XAML bindings use a new MainWindowViewModel, set as DataContext after
 * InitializeComponent.
 */
using System.Windows;

namespace Telrovik.Umberto
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel();
        }
    }
}
