using System.Threading.Tasks;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// View model of a document shown as a tab of the docking shell. Opening loads it and shows it,
    /// or activates an equal document that is already open. The saved views of a document that
    /// has settings are offered under its menu entry.
    /// </summary>
    [SettingsTreeMenuItemsProvider]
    internal abstract class DocumentViewModel : ViewModel, IOpenable
    {
        public virtual string Title => GetType().Name;

        public virtual string Subtitle => null;

        /// <summary>
        /// Icon of the tab: a resource key or an image.
        /// </summary>
        public virtual object Icon => null;

        public virtual bool CanSave => false;

        public UICommand SaveCommand { get; protected set; }

        public UICommand RefreshCommand { get; protected set; }

        /// <summary>
        /// Moves the focus into the document's quick search.
        /// </summary>
        public UICommand SearchCommand { get; protected set; }

        /// <summary>
        /// Closes the document's tab.
        /// </summary>
        public void Close() => DockingManagerViewModel.Instance.Close(this);

        /// <summary>
        /// Loads the document's data before it is shown.
        /// </summary>
        public virtual Task Load() => Task.CompletedTask;

        public virtual async Task Open()
        {
            await DockingManagerViewModel.Instance.OpenExistingDocument(this);
        }

        /// <summary>
        /// Called when the document's tab has been closed.
        /// </summary>
        public virtual void OnClosed()
        {
        }

        /// <summary>
        /// Two documents are equal when they show the same thing; the default is the same instance.
        /// </summary>
        public virtual bool Equals(DocumentViewModel other) => ReferenceEquals(this, other);

        /// <summary>
        /// True when the other document shows the data of the same query, so one load can serve
        /// both.
        /// </summary>
        public virtual bool AreCriteriaEqual(DocumentViewModel other) => Equals(other);
    }
}
