/*
 * Code-behind for the editor dialog window; its constructor only loads the content defined in
 * XAML.
 */
using System.ComponentModel;
using System.Windows;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Presentation.Editor
{
    public partial class EditorDialog : DialogWindow
    {
        public EditorDialog() => InitializeComponent();
    }
}
