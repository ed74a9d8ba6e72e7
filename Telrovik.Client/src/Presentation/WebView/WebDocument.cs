/*
 * A document view model for a web page that holds the page address, an optional title and icon,
 * and whether the toolbar shows. It raises change notifications for the views bound to it.
 * Equality rests on the address alone, so two documents for the same page compare equal whatever
 * their title or icon.
 */
using System;

namespace Telrovik.Client.Presentation.WebView
{
    /// <summary>
    /// Document showing a web page inside the application.
    /// </summary>
    [CorrespondingView(typeof(WebDocumentControl))]
    internal class WebDocument : DocumentViewModel
    {
        private readonly object icon;
        private readonly string title;
        private Uri source;
        private bool isToolbarVisible = true;

        private WebDocument(object icon, Uri source, string title)
        {
            this.icon = icon;
            this.source = source;
            this.title = title;
        }

        public static WebDocument New(object icon, Uri source, string title = null) => new WebDocument(icon, source, title);

        /// <summary>
        /// Without an explicit title, the host of Source stands in; with neither a title nor a
        /// source, Title is null.
        /// </summary>
        public override string Title => title ?? Source?.Host;

        public override string Subtitle => Source?.ToString();

        public override object Icon => icon;

        public Uri Source
        {
            get => source;
            set
            {
                // Setting an equal address returns early and raises nothing.
                if (source == value)
                    return;
                source = value;
                OnPropertyChanged(nameof(Source));
                // Subtitle is derived from Source, so its bindings must be notified as well.
                OnPropertyChanged(nameof(Subtitle));
            }
        }

        /// <summary>
        /// Whether the navigation bar above the page is shown.
        /// </summary>
        public bool IsToolbarVisible
        {
            get => isToolbarVisible;
            set
            {
                if (isToolbarVisible == value)
                    return;
                isToolbarVisible = value;
                OnPropertyChanged(nameof(IsToolbarVisible));
            }
        }

        /// <summary>
        /// The same page is opened only once.
        /// </summary>
        public override bool Equals(DocumentViewModel other) => other is WebDocument web && web.Source == Source;
    }
}
