/*
 * Code-behind for the list editor dialog. It only builds the layout defined in the XAML.
 */
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Presentation.Editor
{
   /// <summary>
   /// Interaction logic for MinimalListEditorWindow.xaml
   /// </summary>
   public partial class MinimalListEditorWindow : DialogWindow
   {
      public MinimalListEditorWindow()
      {
         this.InitializeComponent();
      }
   }
}
