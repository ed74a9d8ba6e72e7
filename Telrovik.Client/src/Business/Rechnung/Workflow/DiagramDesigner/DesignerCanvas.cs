namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Telrovik.Client.Presentation;

    /// <summary>
    /// Canvas holding designer items and their connections; it grows to fit its children.
    /// </summary>
    public class DesignerCanvas : Canvas
    {
        public HashSet<ISelectable> SelectedItems { get; } = new HashSet<ISelectable>();

        /// <summary>
        /// View models of the selected items and connections.
        /// </summary>
        public ObservableCollection<ViewModel> SelectedValues { get; } = new ObservableCollection<ViewModel>();

        public DesignerItem AddDesignerItem(double left, double top, object content)
        {
            var item = new DesignerItem { Content = content };
            SetLeft(item, left);
            SetTop(item, top);
            _ = this.Children.Add(item);
            return item;
        }

        internal void ClearSelection()
        {
            foreach (var item in this.SelectedItems.ToArray())
            {
                item.IsSelected = false;
            }

            this.SelectedItems.Clear();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // A click on the empty canvas clears the selection.
            if (e.Source == this)
            {
                this.ClearSelection();
                this.Focus();
                e.Handled = true;
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var size = new Size();
            foreach (UIElement element in this.InternalChildren)
            {
                double left = GetLeft(element), top = GetTop(element);
                left = double.IsNaN(left) ? 0 : left;
                top = double.IsNaN(top) ? 0 : top;

                element.Measure(constraint);
                size.Width = Math.Max(size.Width, left + element.DesiredSize.Width);
                size.Height = Math.Max(size.Height, top + element.DesiredSize.Height);
            }

            // Some space is left below and to the right of the last items.
            size.Width += 10;
            size.Height += 10;
            return size;
        }
    }
}
