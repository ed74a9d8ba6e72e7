namespace Telrovik.Client.Presentation.Windows
{
    /// <summary>
    /// Base control of the document views; its data context is the document's view model.
    /// </summary>
    public class UserControl : System.Windows.Controls.UserControl
    {
    }
}
