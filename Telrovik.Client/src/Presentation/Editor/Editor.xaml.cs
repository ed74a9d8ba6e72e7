/*
 * A user control that exposes a header element, a collection of toolbar items, preview content and
 * a preview visibility flag as dependency properties, so that they can be set or bound from XAML.
 * Each CLR property only wraps GetValue and SetValue on its registered property. The constructor
 * loads the XAML content and then gives the instance its own toolbar collection.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Presentation.Editor
{
    /// <summary>
    ///     Interaction logic for Editor.xaml
    /// </summary>
    public partial class Editor : UserControl
    {
        /// <summary>
        /// Registered without metadata, so Header is null until it is set.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header),
            typeof(UIElement),
            typeof(Editor));

        /// <summary>
        /// The collection passed in this metadata is one instance that serves as the default value
        /// for every Editor that does not set its own.
        /// </summary>
        public static readonly DependencyProperty ToolBarItemsProperty = DependencyProperty.Register(
            nameof(ToolBarItems),
            typeof(ObservableCollection<FrameworkElement>),
            typeof(Editor),
            new FrameworkPropertyMetadata(new ObservableCollection<FrameworkElement>(),
                FrameworkPropertyMetadataOptions.None)
            {
                DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            }
        );

        public static readonly DependencyProperty PreviewContentProperty = DependencyProperty.Register(
            nameof(PreviewContent),
            typeof(object),
            typeof(Editor),
            new FrameworkPropertyMetadata(null)
        );

        /// <summary>
        /// Starts as false, so the preview stays hidden until a caller sets the flag.
        /// </summary>
        public static readonly DependencyProperty IsPreviewVisibleProperty = DependencyProperty.Register(
            nameof(IsPreviewVisible),
            typeof(bool),
            typeof(Editor),
            new FrameworkPropertyMetadata(false)
            {
                DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
            }
        );

        public Editor()
        {
            InitializeComponent();
            // Replaces the default with a fresh collection, so toolbar items added to one editor
            // do not show up in another editor that still uses the shared default.
            ToolBarItems = new ObservableCollection<FrameworkElement>();
        }

        public UIElement Header
        {
            get => (UIElement) GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public ObservableCollection<FrameworkElement> ToolBarItems
        {
            get => (ObservableCollection<FrameworkElement>) GetValue(ToolBarItemsProperty);
            set => SetValue(ToolBarItemsProperty, value);
        }

        public object PreviewContent
        {
            get => GetValue(PreviewContentProperty);
            set => SetValue(PreviewContentProperty, value);
        }

        public bool IsPreviewVisible
        {
            get => (bool) GetValue(IsPreviewVisibleProperty);
            set => SetValue(IsPreviewVisibleProperty, value);
        }
    }
}
