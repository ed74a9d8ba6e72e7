/*
 * Code-behind that only loads the window's XAML-defined content when it is constructed.
 */
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.Controls;

public partial class AddItemsWindow
{
    public AddItemsWindow()
    {
        InitializeComponent();
    }
}
