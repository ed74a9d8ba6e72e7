// Stand-in for AvalonDock's DockingManager (Xceed.Wpf.AvalonDock): shows the anchorables (tool
// windows) in panes on the left, arranged by the layout model, and the documents as tabs. The
// views of the items come from LayoutItemTemplateSelector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Themes;

namespace Xceed.Wpf.AvalonDock
{
    public class DockingManager : Control
    {
        public static readonly DependencyProperty DocumentsSourceProperty = DependencyProperty.Register(
            nameof(DocumentsSource), typeof(IEnumerable), typeof(DockingManager), new PropertyMetadata(null, (d, e) => ((DockingManager)d).OnSourceChanged(e)));

        public static readonly DependencyProperty AnchorablesSourceProperty = DependencyProperty.Register(
            nameof(AnchorablesSource), typeof(IEnumerable), typeof(DockingManager), new PropertyMetadata(null, (d, e) => ((DockingManager)d).OnSourceChanged(e)));

        public static readonly DependencyProperty ActiveContentProperty = DependencyProperty.Register(
            nameof(ActiveContent), typeof(object), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DockingManager)d).OnActiveContentChanged()));

        public static readonly DependencyProperty LayoutItemTemplateSelectorProperty = DependencyProperty.Register(
            nameof(LayoutItemTemplateSelector), typeof(DataTemplateSelector), typeof(DockingManager), new PropertyMetadata(null, (d, e) => ((DockingManager)d).Arrange()));

        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(
            nameof(Theme), typeof(Theme), typeof(DockingManager), new PropertyMetadata(null, (d, e) => ((DockingManager)d).OnThemeChanged((Theme)e.OldValue, (Theme)e.NewValue)));

        private readonly Grid grid = new Grid();
        private readonly Grid anchorableHost = new Grid();
        private readonly TabControl documentHost = new TabControl();
        private readonly LayoutAnchorablePane anchorablePane = new LayoutAnchorablePane();
        private readonly LayoutDocumentPane documentPane = new LayoutDocumentPane();
        private readonly List<ContentPresenter> presenters = new List<ContentPresenter>();
        private ResourceDictionary themeResources;

        public DockingManager()
        {
            Layout = new LayoutRoot();
            Layout.RootPanel.Children.Add(anchorablePane);
            Layout.RootPanel.Children.Add(documentPane);
            Layout.Updated += (s, e) => Arrange();

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var splitter = new GridSplitter { Width = 4, HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetColumn(splitter, 1);
            Grid.SetColumn(documentHost, 2);
            grid.Children.Add(anchorableHost);
            grid.Children.Add(splitter);
            grid.Children.Add(documentHost);
            AddVisualChild(grid);
            AddLogicalChild(grid);
            // Only selecting a document tab sets ActiveContent here, while in AvalonDock
            // activating an anchorable makes its content the active content too.
            documentHost.SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource == documentHost)
                    ActiveContent = (documentHost.SelectedItem as TabItem)?.Tag;
            };
        }

        public LayoutRoot Layout { get; }

        public IEnumerable DocumentsSource
        {
            get => (IEnumerable)GetValue(DocumentsSourceProperty);
            set => SetValue(DocumentsSourceProperty, value);
        }

        public IEnumerable AnchorablesSource
        {
            get => (IEnumerable)GetValue(AnchorablesSourceProperty);
            set => SetValue(AnchorablesSourceProperty, value);
        }

        public object ActiveContent
        {
            get => GetValue(ActiveContentProperty);
            set => SetValue(ActiveContentProperty, value);
        }

        public DataTemplateSelector LayoutItemTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(LayoutItemTemplateSelectorProperty);
            set => SetValue(LayoutItemTemplateSelectorProperty, value);
        }

        public Theme Theme
        {
            get => (Theme)GetValue(ThemeProperty);
            set => SetValue(ThemeProperty, value);
        }

        /// <summary>
        /// The presenters of the shown anchorables and documents.
        /// </summary>
        public IEnumerator LogicalChildrenPublic => presenters.ToList().GetEnumerator();

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => grid;

        protected override Size MeasureOverride(Size constraint)
        {
            grid.Measure(constraint);
            return grid.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            grid.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void OnSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= OnSourceCollectionChanged;
            if (e.NewValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += OnSourceCollectionChanged;
            Synchronize();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Synchronize();

        /// <summary>
        /// Keeps a layout item for every item of the sources, in the panes of the layout model.
        /// </summary>
        private void Synchronize()
        {
            Synchronize(AnchorablesSource, Descendants<LayoutAnchorable>(Layout.RootPanel).ToList(), c => anchorablePane.Children.Add(new LayoutAnchorable { Content = c }));
            Synchronize(DocumentsSource, Descendants<LayoutDocument>(Layout.RootPanel).ToList(), c => documentPane.Children.Add(new LayoutDocument { Content = c }));
            Arrange();
        }

        private static void Synchronize<T>(IEnumerable source, List<T> items, Action<object> add) where T : LayoutContent
        {
            var contents = source?.Cast<object>().ToList() ?? new List<object>();
            foreach (T item in items.Where(i => !contents.Contains(i.Content)))
            {
                switch (item.Parent)
                {
                    case LayoutAnchorablePane pane when item is LayoutAnchorable anchorable:
                        pane.RemoveChild(anchorable);
                        break;
                    case LayoutDocumentPane pane when item is LayoutDocument document:
                        pane.RemoveChild(document);
                        break;
                }
            }
            foreach (object content in contents.Where(c => items.All(i => i.Content != c)))
                add(content);
        }

        private static IEnumerable<T> Descendants<T>(LayoutElement element) where T : LayoutElement
        {
            if (element is T match)
                yield return match;
            IEnumerable<LayoutElement> children =
                element is LayoutPanel panel ? panel.Children
                : element is LayoutAnchorablePaneGroup group ? group.Children.Cast<LayoutElement>()
                : element is LayoutAnchorablePane pane ? pane.Children.Cast<LayoutElement>()
                : element is LayoutDocumentPane documents ? documents.Children.Cast<LayoutElement>()
                : Enumerable.Empty<LayoutElement>();
            foreach (LayoutElement child in children)
                foreach (T descendant in Descendants<T>(child))
                    yield return descendant;
        }

        /// <summary>
        /// Shows the anchorables pane by pane (each pane a row) and the documents as tabs.
        /// </summary>
        private void Arrange()
        {
            // Each layout change throws away and rebuilds every tab and presenter, so templated
            // views are created anew and lose their visual state, while AvalonDock keeps the
            // controls of contents that stay in the layout.
            presenters.Clear();
            anchorableHost.Children.Clear();
            anchorableHost.RowDefinitions.Clear();
            // All non-empty anchorable panes are stacked as rows in the one left column, whatever
            // place and orientation the layout tree gives them, and none float or auto-hide as
            // they can in AvalonDock.
            var panes = Descendants<LayoutAnchorablePane>(Layout.RootPanel).Where(p => p.ChildrenCount > 0).ToList();
            var paneGroup = Descendants<LayoutAnchorablePaneGroup>(Layout.RootPanel).FirstOrDefault();
            // Only the first pane group's DockWidth counts, and only an absolute one, so a star
            // width such as the default leaves the column sized to its content.
            anchorableHost.Width = paneGroup?.DockWidth.IsAbsolute == true ? paneGroup.DockWidth.Value : double.NaN;
            foreach (LayoutAnchorablePane pane in panes)
            {
                var tabs = new TabControl { TabStripPlacement = Dock.Bottom };
                foreach (LayoutAnchorable anchorable in pane.Children)
                    tabs.Items.Add(new TabItem { Header = anchorable.Title ?? TitleOf(anchorable.Content), Content = CreatePresenter(anchorable.Content) });
                anchorableHost.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(tabs, anchorableHost.RowDefinitions.Count - 1);
                anchorableHost.Children.Add(tabs);
            }

            documentHost.Items.Clear();
            // Documents of every document pane end up in a single tab control, while AvalonDock
            // shows each LayoutDocumentPane as its own tab group.
            foreach (LayoutDocument document in Descendants<LayoutDocument>(Layout.RootPanel))
            {
                var header = new TextBlock();
                // The header binds to a Title property of the content itself and ignores
                // LayoutDocument.Title, which AvalonDock shows, usually bound through
                // LayoutItemContainerStyle, a property this stub doesn't have.
                header.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = document.Content });
                documentHost.Items.Add(new TabItem { Header = header, Content = CreatePresenter(document.Content), Tag = document.Content });
            }
            OnActiveContentChanged();
        }

        private ContentPresenter CreatePresenter(object content)
        {
            var presenter = new ContentPresenter { Content = content, ContentTemplateSelector = LayoutItemTemplateSelector };
            presenters.Add(presenter);
            return presenter;
        }

        private static string TitleOf(object content) => content?.GetType().GetProperty("Title")?.GetValue(content)?.ToString() ?? content?.ToString();

        private void OnActiveContentChanged()
        {
            TabItem tab = documentHost.Items.OfType<TabItem>().FirstOrDefault(t => Equals(t.Tag, ActiveContent));
            if (tab != null)
                documentHost.SelectedItem = tab;
        }

        private void OnThemeChanged(Theme oldTheme, Theme newTheme)
        {
            if (themeResources != null)
                Resources.MergedDictionaries.Remove(themeResources);
            themeResources = null;
            if (newTheme != null)
            {
                try
                {
                    themeResources = new ResourceDictionary { Source = newTheme.GetResourceUri() };
                    Resources.MergedDictionaries.Add(themeResources);
                }
                catch (System.IO.IOException)
                {
                    themeResources = null;
                }
            }
        }
    }
}
