/*
 * Document view model that shows a PDF file, choosing between an embedded Acrobat view, an
 * embedded WebView2 view, or no view model when the file should open externally. The choice
 * combines a saved setting with what the machine supports. GetViewer first reuses an open viewer
 * with the same non-empty context, updating its title and source. Otherwise it builds the view
 * model type that matches the active viewer type; the nested subclass exists so that its attribute
 * maps it to the WebView2 control. Equality is based on the context, so viewers with the same
 * context count as the same document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WebView;

namespace Telrovik.Client.Common.PdfViewer
{
    [CorrespondingView(typeof(PdfViewerControl))]
    internal class PdfViewer : DocumentViewModel
    {
        /// <summary>
        /// A null or empty context disables reuse and makes equality fall back to reference
        /// identity.
        /// </summary>
        private readonly string context;
        private string title;
        private Uri source;

        public static PdfViewerType SelectedType
        {
            // The setting stores the enum as an int; the setter saves the settings immediately.
            get => (PdfViewerType)Properties.Settings.Default.PdfViewer;
            set
            {
                Properties.Settings.Default.PdfViewer = (int)value;
                Properties.Settings.Default.Save();
            }
        }

        public static PdfViewerType ActiveViewerType
        {
            get
            {
                // The selected viewer is kept if it is usable, otherwise the other embedded viewer
                // is used, otherwise External; for example, Acrobat selected but not installed
                // with WebView2 supported gives WebView2, and neither available gives External.
                switch (SelectedType)
                {
                    case PdfViewerType.Acrobat when IsAcrobatInstalled:
                    case PdfViewerType.WebView2 when WebView2Control.IsWebView2Supported:
                    case PdfViewerType.External:
                        return SelectedType;
                    case PdfViewerType.Acrobat when !IsAcrobatInstalled && WebView2Control.IsWebView2Supported:
                        return PdfViewerType.WebView2;
                    case PdfViewerType.WebView2 when !WebView2Control.IsWebView2Supported && IsAcrobatInstalled:
                        return PdfViewerType.Acrobat;
                    default:
                        return PdfViewerType.External;
                }
            }
        }

        private PdfViewer(string context, string title, string path)
        {
            if (string.IsNullOrEmpty(title)) throw new ArgumentException("\"title\" darf nicht NULL oder leer sein.", nameof(title));
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("\"path\" darf nicht NULL oder leer sein.", nameof(path));
            
            this.context = context;
            this.title = title;
            // new Uri throws a UriFormatException for a relative path, so callers must pass an
            // absolute path.
            Source = new Uri(path);
        }

        public static PdfViewer GetViewer(string context, string title, string path)
        {
            if (!string.IsNullOrEmpty(context))
            {
                var viewer =
                    DockingManagerViewModel.Instance.Documents.OfType<PdfViewer>().FirstOrDefault(d => d.context == context);
                if (viewer != null)
                {
                    viewer.title = title;
                    viewer.Source = new Uri(path);
                    // Title has no raising setter, so the change is announced manually.
                    viewer.OnPropertyChanged(nameof(Title));
                    return viewer;
                }
            }

            switch (ActiveViewerType)
            {
                case PdfViewerType.Acrobat:
                    return new PdfViewer(context, title, path);
                case PdfViewerType.WebView2:
                    return new WebView2PdfViewer(context, title, path);
                case PdfViewerType.External:
                default:
                    // A null result tells the caller to open the file outside the application.
                    return null;
            }
        }

        public override bool Equals(object obj)
        {
            // Viewers are equal when they share a non-empty context or are the same instance.
            return obj is PdfViewer other && 
                   ((!string.IsNullOrEmpty(context) && context == other.context) || ReferenceEquals(this, other));
        }

        public override int GetHashCode()
        {
            // The hash depends only on the context, which keeps it consistent with Equals.
            return 249886028 + EqualityComparer<string>.Default.GetHashCode(context);
        }

        public override string Title => title;

        public override string Subtitle => "PDF-Dokument";

        public override object Icon => "TIF";

        public Uri Source
        {
            get => source;
            private set
            {
                // Uri equality compares values, so setting an equal Uri raises no notification.
                if (source == value)
                    return;
                source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        /// <summary>
        /// A file shorter than five bytes returns false; a missing file throws from the FileStream
        /// constructor.
        /// </summary>
        public static bool HasPdfHeader(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            using (var br = new BinaryReader(fs))
            {
                var signature = br.ReadBytes(5);
                return signature.Length == 5 &&
                       signature[0] == '%' && signature[1] == 'P' && signature[2] == 'D' && signature[3] == 'F' && signature[4] == '-';
            }
        }


        /// <summary>
        /// Evaluated once at type initialization; Registry.GetValue returns null only when the key
        /// is absent, so the key's mere existence counts as installed.
        /// </summary>
        public static bool IsAcrobatInstalled { get; } = 
            Microsoft.Win32.Registry.GetValue(@"HKEY_CLASSES_ROOT\Software\Adobe\Acrobat\Exe", string.Empty, string.Empty) != null;

        [CorrespondingView(typeof(WebView2PdfViewerControl))]
        private class WebView2PdfViewer : PdfViewer
        {
            public WebView2PdfViewer(string context, string title, string path) : base(context, title, path)
            {
            }
        }
    }
}
