/*
 * Helpers for AvalonDock: an attached Title property any element can carry, a lookup from a docked
 * model object to the visual element that renders it, and a shortcut that hands a document view
 * model to the shared docking manager view model to open it.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Extensions
{
    internal static class AvExtensions
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.RegisterAttached("Title", typeof(object), typeof(AvExtensions), new PropertyMetadata(null));

        public static object GetTitle(DependencyObject d)
        {
            return d.GetValue(TitleProperty);
        }
        public static void SetTitle(DependencyObject d, object value)
        {
            d.SetValue(TitleProperty, value);
        }

        public static DependencyObject GetContentFromModel(this DockingManager dockingManager, object model)
        {
            global::System.Collections.IEnumerator enm = dockingManager.LogicalChildrenPublic;

            while (enm.MoveNext())
            {
                // Logical children that are not content presenters are skipped.
                var cp = enm.Current as System.Windows.Controls.ContentPresenter;
                if (cp is null)
                {
                    continue;
                }

                // The match is by reference, since both sides are typed object.
                if (cp.Content == model)
                {
                    // The presenter's first visual child is the element rendered for the model.
                    return VisualTreeHelper.GetChild(cp, 0);
                }
            }

            // Returns null when no presenter holds this model.
            return null;
        }

        public static async Task OpenExisting<T>(this T document) where T : DocumentViewModel
        {
            await DockingManagerViewModel.Instance.OpenExistingDocument(document);
        }
    }
}
