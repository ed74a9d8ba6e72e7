/*
 * Places content on a DesignerCanvas and manages its selection state and its connectors.
 * Connectors are created on demand, at most one per side, and their positions follow the item's
 * size. Selection is handled in two places: a mouse press edits the canvas's SelectedItems, while
 * the IsSelected change callback mirrors the content view model into the canvas's SelectedValues.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Telrovik.Client.Presentation;

    /// <summary>
    /// Item on a DesignerCanvas; its Content is shown through the usual data templates and it offers
    /// one connector per side.
    /// </summary>
    public class DesignerItem : ContentControl, ISelectable
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(
                nameof(IsSelected),
                typeof(bool),
                typeof(DesignerItem),
                new FrameworkPropertyMetadata(false, IsSelectedChanged));

        /// <summary>
        /// One connector per orientation, created lazily by GetConnector.
        /// </summary>
        private readonly Dictionary<ConnectorOrientation, Connector> connectors = new Dictionary<ConnectorOrientation, Connector>();

        public DesignerItem()
        {
            // Only size changes move the connectors here; a new Canvas.Left or Top reaches them
            // only through a call of UpdateConnectorPositions.
            this.SizeChanged += (_, _) => this.UpdateConnectorPositions();
        }

        public bool IsSelected
        {
            get => (bool)this.GetValue(IsSelectedProperty);
            set => this.SetValue(IsSelectedProperty, value);
        }

        public Connector GetConnector(ConnectorOrientation orientation)
        {
            if (!this.connectors.TryGetValue(orientation, out var connector))
            {
                connector = new Connector(this, orientation);
                this.connectors.Add(orientation, connector);
                // A fresh connector gets its position at once, so it is usable before the next
                // size change.
                connector.UpdatePosition();
            }

            return connector;
        }

        internal void UpdateConnectorPositions()
        {
            foreach (var connector in this.connectors.Values)
            {
                connector.UpdatePosition();
            }
        }

        private static void IsSelectedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The selected view models of the canvas follow the selection, as for connections.
            if (obj is DesignerItem item
                && VisualTreeHelper.GetParent(item) is DesignerCanvas designer
                && item.Content is ViewModel viewModel)
            {
                // Runs for every IsSelected change, including changes made in code, but only when
                // the item's direct visual parent is a DesignerCanvas and its Content is a
                // ViewModel.
                if ((bool)e.NewValue)
                {
                    designer.SelectedValues.Add(viewModel);
                }
                else
                {
                    _ = designer.SelectedValues.Remove(viewModel);
                }
            }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            if (VisualTreeHelper.GetParent(this) is DesignerCanvas designer)
            {
                // With Shift or Ctrl held, a press toggles this item and keeps the rest of the
                // selection.
                if ((Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) != 0)
                {
                    this.IsSelected = !this.IsSelected;
                    if (this.IsSelected)
                    {
                        _ = designer.SelectedItems.Add(this);
                    }
                    else
                    {
                        _ = designer.SelectedItems.Remove(this);
                    }
                }
                else if (!this.IsSelected)
                {
                    // A plain press on an unselected item replaces the selection; on an item that
                    // is already selected it changes nothing, so a multi-selection survives.
                    designer.ClearSelection();
                    this.IsSelected = true;
                    _ = designer.SelectedItems.Add(this);
                }
            }
        }
    }
}
