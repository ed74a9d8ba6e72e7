namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// View model of a tool window docked beside the documents of the shell.
    /// </summary>
    internal abstract class ToolViewModel : ViewModel
    {
        private bool isVisible = true;

        public abstract string Title { get; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible == value)
                    return;
                isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
    }
}
