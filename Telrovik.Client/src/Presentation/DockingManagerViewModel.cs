using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// The open documents and tool windows of the docking shell and the active document.
    /// </summary>
    internal class DockingManagerViewModel : ViewModel
    {
        private static readonly Lazy<DockingManagerViewModel> instance = new Lazy<DockingManagerViewModel>(() => new DockingManagerViewModel());
        private DocumentViewModel activeDocument;

        public static DockingManagerViewModel Instance => instance.Value;

        public ObservableCollection<DocumentViewModel> Documents { get; } = new ObservableCollection<DocumentViewModel>();

        /// <summary>
        /// Documents shown in the right-hand pane beside the main documents.
        /// </summary>
        public ObservableCollection<DocumentViewModel> RightDocuments { get; } = new ObservableCollection<DocumentViewModel>();

        public ObservableCollection<ToolViewModel> Tools { get; } = new ObservableCollection<ToolViewModel>();

        public DocumentViewModel ActiveDocument
        {
            get => activeDocument;
            set
            {
                if (ReferenceEquals(activeDocument, value))
                    return;
                activeDocument = value;
                OnPropertyChanged(nameof(ActiveDocument));
            }
        }

        /// <summary>
        /// Activates the open document equal to the given one; loads and opens the given one when
        /// there is none. Returns true when an open document was activated.
        /// </summary>
        public async Task<bool> OpenExistingDocument(DocumentViewModel document)
        {
            DocumentViewModel existing = Documents.Concat(RightDocuments).FirstOrDefault(d => d.Equals(document));
            if (existing != null)
            {
                ActiveDocument = existing;
                return true;
            }
            await document.Load();
            Documents.Add(document);
            ActiveDocument = document;
            return false;
        }

        /// <summary>
        /// Activates the first open document of the given type.
        /// </summary>
        public void BringToFront(Type documentType)
        {
            DocumentViewModel document = Documents.Concat(RightDocuments).FirstOrDefault(d => d.GetType() == documentType);
            if (document != null)
                ActiveDocument = document;
        }

        /// <summary>
        /// Moves the active document into the right-hand pane.
        /// </summary>
        public void MoveCurrentToRight()
        {
            DocumentViewModel document = ActiveDocument;
            if (document == null || !Documents.Remove(document))
                return;
            RightDocuments.Add(document);
            ActiveDocument = document;
        }

        public void Close(DocumentViewModel document)
        {
            if (Documents.Remove(document) || RightDocuments.Remove(document))
            {
                if (ReferenceEquals(ActiveDocument, document))
                    ActiveDocument = Documents.LastOrDefault() ?? RightDocuments.LastOrDefault();
                document.OnClosed();
            }
        }
    }
}
