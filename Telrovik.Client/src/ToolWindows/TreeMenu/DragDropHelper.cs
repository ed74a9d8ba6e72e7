/*
 * Implements drag and drop between items controls of a tree menu, switched on per control through
 * the attached properties IsDragSource and IsDropTarget. Setting either to true on an ItemsControl
 * subscribes preview mouse or drag events to handlers on one lazily created shared instance, so
 * the source and target controls, containers, insertion index and adorners live in fields shared
 * by every attached control. Left button down records the window position and the pressed item's
 * data. Moving past the system drag threshold starts a blocking DoDragDrop, and everything is
 * cleaned up once it returns. While the pointer is over a target, the enter and over handlers pick
 * a container and an insertion index and set the allowed effects. On drop the item is removed from
 * its source when moving within the same tree, the index is corrected, and the item is inserted,
 * possibly merged with the hovered entry into a new group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.WpfHelpers;

namespace Telrovik.Client.ToolWindows.TreeMenu
{
    /// <summary>
    /// All event handlers are instance methods of the single Instance, so every attached control
    /// reads and writes the same per-drag fields.
    /// </summary>
    internal class DragDropHelper
    {
        #region fields
        // Properties
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDropHelper),
            new UIPropertyMetadata(false, IsDragSourceChanged));

        /// <summary>
        /// Its change callback also switches AllowDrop, which WPF requires before any drag events
        /// reach the control.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDropHelper),
            new UIPropertyMetadata(false, IsDropTargetChanged));

        /// <summary>
        /// Read from the source items control in ShowDraggedAdorner and passed to DraggedAdorner to
        /// render the item that follows the pointer.
        /// </summary>
        public static readonly DependencyProperty DragDropTemplateProperty =
            DependencyProperty.RegisterAttached("DragDropTemplate", typeof(DataTemplate), typeof(DragDropHelper),
                new UIPropertyMetadata(null));

        // Members
        private readonly DataFormat format = DataFormats.GetDataFormat("DragDropItemsControl");

        /// <summary>
        /// Pointer position relative to topWindow at mouse down; used both for the drag threshold
        /// and for positioning the dragged adorner.
        /// </summary>
        private Point initialMousePosition;

        /// <summary>
        /// Pointer position minus the source container's top-left corner, both in window
        /// coordinates, taken when the drag starts.
        /// </summary>
        private Vector initialMouseOffset;

        /// <summary>
        /// DataContext of the pressed container; a non-null value means a drag may still start. It
        /// is cleared on double click, on button up and after DoDragDrop returns.
        /// </summary>
        private object draggedData;

        private DraggedAdorner draggedAdorner;

        private InsertionAdorner insertionAdorner;

        /// <summary>
        /// Window hosting the source control; all adorner positions are computed in its
        /// coordinates.
        /// </summary>
        private Window topWindow;

        private ItemsControl sourceItemsControl;

        private FrameworkElement sourceItemContainer;

        private ItemsControl targetItemsControl;

        /// <summary>
        /// Container under the pointer, or the last container when the pointer is past all items,
        /// or null for an empty or refused target.
        /// </summary>
        private FrameworkElement targetItemContainer;

        /// <summary>
        /// Taken from the panel hosting the target's first container; decides whether halves are
        /// split by height or by width.
        /// </summary>
        private bool hasVerticalOrientation;

        /// <summary>
        /// Target position for the drop: -1 when the data type is refused, 0 for an empty target,
        /// Items.Count when the pointer is past the last item.
        /// </summary>
        private int insertionIndex;

        private bool isInFirstHalf;

        /// <summary>
        /// Width in pixels of the band at the top and bottom edge of a favourites container. A drop
        /// inside the band inserts beside the item, while a drop between the bands merges or links
        /// onto it.
        /// </summary>
        private const double moveMargin = 4d;

        /// <summary>
        /// Base name handed to GetNameOfNewTreeMenuItem when a drop creates a new group.
        /// </summary>
        private const string defaultTreeMenuItemName = "Neue Gruppe";

        private static DragDropHelper instance;
        #endregion


        #region IsDragSource Property

        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsDragSourceProperty);
        }

        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragSourceProperty, value);
        }

        #endregion




        #region private - properties

        /// <summary>
        /// Created on first access, which happens the first time either attached property changes
        /// on any control.
        /// </summary>
        private static DragDropHelper Instance => instance ?? (instance = new DragDropHelper());

        #endregion




        #region IsDropTarget Property

        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDropTargetProperty, value);
        }

        #endregion

        #region DragDropTemplate Property

        public static DataTemplate GetDragDropTemplate(DependencyObject obj)
        {
            return (DataTemplate) obj.GetValue(DragDropTemplateProperty);
        }

        public static void SetDragDropTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(DragDropTemplateProperty, value);
        }

        #endregion



        #region private - methods

        /// <summary>
        /// Ignores anything that is not an ItemsControl. Because the handlers belong to the same
        /// Instance, the removal branch detaches exactly the delegates the add branch attached.
        /// </summary>
        private static void IsDragSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is ItemsControl ic)
            {
                if (Equals(e.NewValue, true))
                {
                    ic.PreviewMouseLeftButtonDown += Instance.DragSource_PreviewMouseLeftButtonDown;
                    ic.PreviewMouseLeftButtonUp += Instance.DragSource_PreviewMouseLeftButtonUp;
                    ic.PreviewMouseMove += Instance.DragSource_PreviewMouseMove;
                }
                else
                {
                    ic.PreviewMouseLeftButtonDown -= Instance.DragSource_PreviewMouseLeftButtonDown;
                    ic.PreviewMouseLeftButtonUp -= Instance.DragSource_PreviewMouseLeftButtonUp;
                    ic.PreviewMouseMove -= Instance.DragSource_PreviewMouseMove;
                }
            }
        }

        /// <summary>
        /// Hooks the tunnelling preview drag events so this helper sees them before handlers on
        /// inner elements.
        /// </summary>
        private static void IsDropTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is ItemsControl ic)
            {
                if (Equals(e.NewValue, true))
                {
                    ic.AllowDrop = true;
                    ic.PreviewDrop += Instance.DropTarget_PreviewDrop;
                    ic.PreviewDragEnter += Instance.DropTarget_PreviewDragEnter;
                    ic.PreviewDragOver += Instance.DropTarget_PreviewDragOver;
                    ic.PreviewDragLeave += Instance.DropTarget_PreviewDragLeave;
                }
                else
                {
                    ic.AllowDrop = false;
                    ic.PreviewDrop -= Instance.DropTarget_PreviewDrop;
                    ic.PreviewDragEnter -= Instance.DropTarget_PreviewDragEnter;
                    ic.PreviewDragOver -= Instance.DropTarget_PreviewDragOver;
                    ic.PreviewDragLeave -= Instance.DropTarget_PreviewDragLeave;
                }
            }
        }

        /// <summary>
        /// Prepares a possible drag but does not start one; DoDragDrop is only called from the
        /// mouse move handler.
        /// </summary>
        private void DragSource_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The second click of a double click clears draggedData so it cannot begin a drag.
            if (e.ClickCount > 1)
            {
                draggedData = null;
                return;
            }
            // For a TreeViewItem sender, the enclosing TreeViewItem or TreeView becomes the source
            // control; for any other sender the sender itself. The cast throws if the sender is
            // not an ItemsControl.
            sourceItemsControl = GetItemsControl(sender) ?? (ItemsControl) sender;
            Visual visual = e.OriginalSource as Visual;
            topWindow = Window.GetWindow(sourceItemsControl);
            initialMousePosition = e.GetPosition(topWindow);
            // ContainerFromElement finds the item container holding the clicked visual. When the
            // click is not inside an item, the control itself is used, so its own DataContext
            // becomes the dragged data.
            sourceItemContainer = sourceItemsControl.ContainerFromElement(visual) as FrameworkElement 
                                  ?? sourceItemsControl;
            if (sourceItemContainer != null)
            {
                draggedData = sourceItemContainer.DataContext;
            }
        }

        /// <summary>
        /// Returns null unless the sender is a TreeViewItem. The search starts at the item's visual
        /// parent, first looking for an enclosing TreeViewItem, then for a TreeView.
        /// </summary>
        private static ItemsControl GetItemsControl(object sender)
        {
            ItemsControl ic = null;
            if (sender is System.Windows.Controls.TreeViewItem treeViewItem)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(treeViewItem);
                ic = parent.FindUpVisualTree<TreeViewItem>();
                ic = ic ?? parent.FindUpVisualTree<System.Windows.Controls.TreeView>();
            }
            return ic;
        }

        private void TopWindow_LostFocus(object sender, RoutedEventArgs e)
        {
            draggedData = null;
        }

        /// <summary>
        /// DoDragDrop blocks until the drop completes or is cancelled, so every line after it runs
        /// once per drag as cleanup.
        /// </summary>
        private void DragSource_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (draggedData != null && IsMovementBigEnough(initialMousePosition, e.GetPosition(topWindow)))
            {
                // Example: pointer at (120,80) and container top-left at (100,70) in window
                // coordinates give an offset of (20,10).
                initialMouseOffset = initialMousePosition - sourceItemContainer.TranslatePoint(new Point(0, 0), topWindow);
                var data = new DataObject(format.Name, draggedData);
                // The window temporarily accepts drops and gets its own drag handlers so the
                // adorner keeps following the pointer over areas that are not drop targets. The
                // original AllowDrop value is restored afterwards.
                bool originalAllowDrop = topWindow.AllowDrop;
                topWindow.AllowDrop = true;
                topWindow.DragEnter += TopWindow_DragEnter;
                topWindow.DragOver += TopWindow_DragOver;
                topWindow.DragLeave += TopWindow_DragLeave;
                // The data is stored under the private format name, which lets the drop handlers
                // tell these drags apart from external ones.
                System.Windows.DragDrop.DoDragDrop(sender as DependencyObject,
                    data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
                RemoveDraggedAdorner();
                topWindow.AllowDrop = originalAllowDrop;
                topWindow.DragEnter -= TopWindow_DragEnter;
                topWindow.DragOver -= TopWindow_DragOver;
                topWindow.DragLeave -= TopWindow_DragLeave;
                draggedData = null;
            }
        }

        /// <summary>
        /// A press and release without enough movement clears the pending drag.
        /// </summary>
        private void DragSource_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            draggedData = null;
        }

        /// <summary>
        /// DecideDropTarget runs before the adorners are created so that CreateInsertionAdorner
        /// uses this target's container, orientation and half.
        /// </summary>
        private void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
        {
            targetItemsControl = GetItemsControl(sender) ?? (ItemsControl) sender;
            var data = e.Data.GetData(format.Name);

            DecideDropTarget(e);

            // Only drags carrying the private format get adorners; data from other sources is
            // ignored here.
            if (data != null)
            {
                ShowDraggedAdorner(e.GetPosition(topWindow));
                CreateInsertionAdorner();
            }
        }

        /// <summary>
        /// Effects are assigned in layers, and a later assignment overrides an earlier one: the
        /// membership checks first, then the group-target check, then DecideDropTarget.
        /// </summary>
        private void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            var draggedItem = e.Data.GetData(format.Name);
            bool draggedItemIsGroup = draggedItem is TreeMenuGroup;

            // Only the TreeMenuItem entries among the sender's items are compared with the dragged
            // data.
            List<TreeMenuItem> targetItems = ((ItemsControl) sender).Items.OfType<TreeMenuItem>().ToList();
            FavouriteTreeMenuObject draggedFavouriteTreeMenuObject = draggedItem as FavouriteTreeMenuObject;

            // The dragged object already sits in this control. The move is refused unless the
            // sender is the source's own tree, is allowed as Move inside favouritesTreeView, and
            // is always refused when a group would be dropped into a group.
            if (targetItems.Contains(draggedData))
            {
                ItemsControl treeView = sourceItemsControl;
                if (sender is TreeView)
                {
                    treeView = sourceItemsControl.FindUpVisualTree<TreeView>();
                }
                if (!treeView.Equals(sender))
                {
                    e.Effects = DragDropEffects.None;
                }
                else if (treeView.Name == "favouritesTreeView")
                {
                    e.Effects = DragDropEffects.Move;
                }
                if (draggedItemIsGroup && targetItemsControl.DataContext is TreeMenuGroup)
                {
                    e.Effects = DragDropEffects.None;
                }
            }
            else if (draggedFavouriteTreeMenuObject != null && targetItems.Any(i => i.Identifier == draggedFavouriteTreeMenuObject.Identifier))
            {
                e.Effects = DragDropEffects.None;
            }
            else if (sourceItemsControl.FindUpVisualTree<TreeMenu>() != null)
            {
                e.Effects = draggedFavouriteTreeMenuObject != null ? DragDropEffects.Link : DragDropEffects.Move;
            }

            // The target control stands for a group. From another control a non-group item is
            // allowed only if neither the object nor its Identifier is already in the group;
            // within the same control it is always allowed.
            if (targetItemsControl.DataContext is TreeMenuGroup targetGroup)
            {
                if (sourceItemsControl != targetItemsControl)
                {
                    if (!draggedItemIsGroup && !targetItemsControl.Items.Contains(draggedData) && !(draggedData is FavouriteTreeMenuObject favouriteObj && targetGroup.Any(g => g.Identifier == favouriteObj.Identifier)))
                    {
                        e.Effects = draggedFavouriteTreeMenuObject != null ? DragDropEffects.Link : DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                    }
                }
                else
                {
                    e.Effects = draggedFavouriteTreeMenuObject != null ? DragDropEffects.Link : DragDropEffects.Move;
                }
            }

            DecideDropTarget(e);

            if (draggedItem != null)
            {
                ShowDraggedAdorner(e.GetPosition(topWindow));
            }

            // Marking the preview event handled also marks the paired bubbling DragOver, so
            // TopWindow_DragOver does not reset Effects to None.
            e.Handled = true;
        }

        /// <summary>
        /// Does nothing except clean up when the data is missing or is dropped onto its own
        /// container.
        /// </summary>
        private void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            var data = e.Data.GetData(format.Name);
            // Index the item had in the source before removal, or -1 if nothing was removed.
            int unsuccessful = -1;

            if (data != null && targetItemContainer?.DataContext != data )
            {
                bool hideAdorner = false;
                // Removal happens only when the drop lands on the source's own tree view or the
                // source control itself. A Move onto another control leaves the source entry in
                // place.
                if ((e.Effects & DragDropEffects.Move) != 0)
                {
                    if (Equals(sourceItemsControl.FindUpVisualTree<System.Windows.Controls.TreeView>(), sender) || sourceItemsControl.Equals(sender))
                    {
                        unsuccessful = RemoveItemFromItemsControl(sourceItemsControl, data);
                    }
                }

                // Removing an earlier item shifts later items up. Example: item removed from index
                // 1 with insertionIndex 4 in the same control gives insertionIndex 3.
                if (unsuccessful != -1 && sourceItemsControl == targetItemsControl && unsuccessful < insertionIndex)
                {
                    insertionIndex--;
                }

                // In favouritesTreeView a non-group dropped between the edge bands merges with the
                // hovered item. Example: a 20 px high container with moveMargin 4 merges for Y
                // between 4 and 16.
                if (targetItemsControl.Name == "favouritesTreeView" && !(data is TreeMenuGroup) && targetItemContainer != null)
                {
                    Point pos = e.GetPosition(targetItemContainer);

                    if (pos.Y > moveMargin && pos.Y < (targetItemContainer.ActualHeight - moveMargin))
                    {
                        hideAdorner = true;

                        // DecideDropTarget added 1 for the second half; undoing it makes
                        // insertionIndex point at the hovered item itself, which the
                        // group-creating insert expects.
                        if (!isInFirstHalf)
                        {
                            insertionIndex -= 1;
                        }
                    }
                }

                InsertItemInItemsControl(targetItemsControl, data, insertionIndex, hideAdorner);
            }

            // Adorners are removed whether or not anything was inserted.
            RemoveDraggedAdorner();
            RemoveInsertionAdorner();
            e.Handled = true;
        }

        /// <summary>
        /// Only the insertion line is removed here; the dragged adorner keeps being moved by the
        /// window-level handlers.
        /// </summary>
        private void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(format.Name) != null)
            {
                RemoveInsertionAdorner();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Sets targetItemContainer, isInFirstHalf and insertionIndex for the pointer position. It
        /// may override e.Effects and creates or removes the insertion adorner to match.
        /// </summary>
        private void DecideDropTarget(DragEventArgs e)
        {
            int itemsCount = targetItemsControl.Items.Count;

            var draggedItem = e.Data.GetData(format.Name);

            FavouriteTreeMenuObject draggedFavouriteTreeMenuObject = draggedItem as FavouriteTreeMenuObject;

            if (IsDropDataTypeAllowed(draggedItem))
            {
                if (itemsCount > 0)
                {
                    // Orientation is read from the first container's panel and assumed to hold for
                    // every item.
                    hasVerticalOrientation = HasVerticalOrientation(targetItemsControl.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement);
                    // Null when the pointer is over space that belongs to no item container.
                    targetItemContainer = targetItemsControl.ContainerFromElement(e.OriginalSource as DependencyObject) as FrameworkElement;

                    if (targetItemContainer != null)
                    {
                        Point mousePos = e.GetPosition(targetItemContainer);
                        isInFirstHalf = IsInFirstHalf(targetItemContainer, mousePos, hasVerticalOrientation);
                        insertionIndex = targetItemsControl.ItemContainerGenerator.IndexFromContainer(targetItemContainer);

                        // In favouritesTreeView, groups always get an insertion line. Other items
                        // show a line only inside the edge bands, and no line between them, where
                        // a drop merges or links onto the hovered item.
                        if (targetItemsControl.Name == "favouritesTreeView")
                        {
                            if (draggedItem is TreeMenuGroup)
                            {
                                CreateInsertionAdorner();
                            }
                            else if (mousePos.Y < moveMargin || mousePos.Y > (targetItemContainer.ActualHeight - moveMargin))
                            {
                                CreateInsertionAdorner();
                                // Inside an edge band, an item already present by reference or by
                                // Identifier may only be reordered within its own control.
                                if (targetItemsControl.Items.Contains(draggedItem) || (draggedFavouriteTreeMenuObject != null && targetItemsControl.Items.OfType<TreeMenuItem>().ToList().Any(t => t.Identifier == draggedFavouriteTreeMenuObject.Identifier)))
                                {
                                    if (sourceItemsControl != targetItemsControl)
                                    {
                                        e.Effects = DragDropEffects.None;
                                    }
                                    else
                                    {
                                        e.Effects = draggedFavouriteTreeMenuObject != null ? DragDropEffects.Link : DragDropEffects.Move;
                                    }
                                }
                                else
                                {
                                    e.Effects = draggedFavouriteTreeMenuObject != null ? DragDropEffects.Link : DragDropEffects.Move;
                                }
                                
                            }
                            else
                            {
                                RemoveInsertionAdorner();
                                // Dropping onto a different favourite links to it, unless both
                                // share an Identifier.
                                if (targetItemContainer.DataContext is FavouriteTreeMenuObject favourite && !favourite.Equals(draggedItem))
                                {
                                    if (draggedFavouriteTreeMenuObject != null && favourite.Identifier == draggedFavouriteTreeMenuObject.Identifier)
                                    {
                                        e.Effects = DragDropEffects.None;
                                    }
                                    else
                                    {
                                        e.Effects = DragDropEffects.Link;
                                    }
                                }
                                // Dropping onto a group is refused if the group already holds the
                                // object or an entry with the same Identifier.
                                if (targetItemContainer.DataContext is TreeMenuGroup group)
                                {
                                    if (group.Contains(draggedItem) || (draggedFavouriteTreeMenuObject != null && group.Any(g => g.Identifier == draggedFavouriteTreeMenuObject.Identifier)))
                                    {
                                        e.Effects = DragDropEffects.None;
                                    }
                                    else
                                    {
                                        e.Effects = draggedFavouriteTreeMenuObject != null ? DragDropEffects.Link : DragDropEffects.Move;
                                    }
                                }
                            }
                        }
                        else
                        {
                            CreateInsertionAdorner();
                        }

                        // In the second half the insertion goes after the hovered item. Example:
                        // hovering the lower half of index 2 gives insertionIndex 3.
                        if (!isInFirstHalf)
                        {
                            insertionIndex += 1;
                        }
                    }
                    else
                    {
                        // Past all items: append at the end and anchor the insertion adorner to
                        // the last container.
                        targetItemContainer = targetItemsControl.ItemContainerGenerator.ContainerFromIndex(itemsCount - 1) as FrameworkElement;
                        isInFirstHalf = false;
                        insertionIndex = itemsCount;
                    }
                }
                else
                {
                    // Empty target: index 0 with no container, so CreateInsertionAdorner draws
                    // nothing.
                    targetItemContainer = null;
                    insertionIndex = 0;
                }
            }
            else
            {
                // Refused data type: index -1 and no effect, so the cursor shows a drop is not
                // possible.
                targetItemContainer = null;
                insertionIndex = -1;
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Returns false for null data and true when the control has no ItemsSource, since Items is
        /// then filled directly. A generic IList&lt;T&gt; or ICollection&lt;T&gt; source accepts
        /// data assignable to T; a non-generic IList accepts anything; any other source refuses.
        /// Example: an ObservableCollection&lt;TreeMenuItem&gt; source accepts a TreeMenuGroup,
        /// since it derives from TreeMenuItem.
        /// </summary>
        private bool IsDropDataTypeAllowed(object draggedItem)
        {
            IEnumerable target = targetItemsControl.ItemsSource;
            if (draggedItem != null)
            {
                if (target != null)
                {
                    Type dataType = draggedItem.GetType();
                    Type targetType = target.GetType();

                    Type enumerableType = targetType.GetInterface("IList`1") ??
                                          targetType.GetInterface("ICollection`1");
                    if (enumerableType != null)
                    {
                        Type elementType = enumerableType.GetGenericArguments()[0];
                        return elementType.IsAssignableFrom(dataType);
                    }
                    if (typeof(IList).IsAssignableFrom(targetType))
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs only when no target preview handler marked the event handled. It keeps the adorner
        /// moving and shows a no-drop cursor outside targets.
        /// </summary>
        private void TopWindow_DragEnter(object sender, DragEventArgs e)
        {
            ShowDraggedAdorner(e.GetPosition(topWindow));
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void TopWindow_DragOver(object sender, DragEventArgs e)
        {
            ShowDraggedAdorner(e.GetPosition(topWindow));
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// The adorner is removed when the pointer leaves the window; the next ShowDraggedAdorner
        /// call creates it again.
        /// </summary>
        private void TopWindow_DragLeave(object sender, DragEventArgs e)
        {
            RemoveDraggedAdorner();
            e.Handled = true;
        }

        /// <summary>
        /// Creates the adorner lazily on the source control's adorner layer, then moves it.
        /// Example: initial (120,80), offset (20,10) and current (150,95) give the position
        /// (50,25).
        /// </summary>
        private void ShowDraggedAdorner(Point currentPosition)
        {
            if (draggedAdorner == null)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(sourceItemsControl);
                draggedAdorner = new DraggedAdorner(draggedData, GetDragDropTemplate(sourceItemsControl), sourceItemContainer, adornerLayer);
            }

            double leftMargin = currentPosition.X - initialMousePosition.X + initialMouseOffset.X;
            double topMargin = currentPosition.Y - initialMousePosition.Y + initialMouseOffset.Y;

            draggedAdorner.SetPosition(leftMargin, topMargin);
        }

        private void RemoveDraggedAdorner()
        {
            if (draggedAdorner != null)
            {
                draggedAdorner.Detach();
                draggedAdorner = null;
            }
        }

        /// <summary>
        /// Removing first keeps at most one insertion adorner alive. With no target container
        /// nothing is drawn.
        /// </summary>
        private void CreateInsertionAdorner()
        {
            RemoveInsertionAdorner();
            if (targetItemContainer != null)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(targetItemContainer);
                insertionAdorner = new InsertionAdorner(hasVerticalOrientation, isInFirstHalf, targetItemContainer, adornerLayer);
            }
        }

        private void RemoveInsertionAdorner()
        {
            if (insertionAdorner != null)
            {
                insertionAdorner.Detach();
                insertionAdorner = null;
            }
        }

        /// <summary>
        /// Defaults to vertical for a null container and for any host panel other than StackPanel
        /// or WrapPanel.
        /// </summary>
        private static bool HasVerticalOrientation(FrameworkElement itemContainer)
        {
            bool orientation = true;
            if (itemContainer != null)
            {
                Panel itemsHost = VisualTreeHelper.GetParent(itemContainer) as Panel;
                if (itemsHost is StackPanel stackPanel)
                {
                    orientation = stackPanel.Orientation == System.Windows.Controls.Orientation.Vertical;
                }
                else
                {
                    if (itemsHost is WrapPanel wrapPanel)
                    {
                        orientation = wrapPanel.Orientation == System.Windows.Controls.Orientation.Vertical;
                    }
                }
            }
            return orientation;
        }

        /// <summary>
        /// Items implementing IFavouritesDragAndDropItem are wrapped in a new
        /// FavouriteTreeMenuObject, keeping Autostart when the dragged item is already a favourite.
        /// Groups are inserted as they are, and anything else is ignored.
        /// </summary>
        private static void InsertItemInItemsControl(ItemsControl itemsControl, object item, int insertionIndex, bool createGroup)
        {
            TreeMenuItem itemToInsert = item as TreeMenuGroup;
            if (item is IFavouritesDragAndDropItem draggableItem)
            {
                itemToInsert = new FavouriteTreeMenuObject(draggableItem)
                {
                    Autostart = item is FavouriteTreeMenuObject favourite && favourite.Autostart
                };
            }
            else if (!(item is TreeMenuGroup)) return;

            
            // Merge path for a tree bound to FavouritesViewModel, where insertionIndex indexes
            // vm.Items. A hovered TreeMenuObject is replaced at the same index by a new expanded
            // group holding the old and the new item. A hovered group simply receives the item.
            if (itemsControl is System.Windows.Controls.TreeView treeView && treeView.DataContext is FavouritesViewModel vm && createGroup)
            {
                ObservableCollection<TreeMenuItem> menuItems = vm.Items;
                TreeMenuItem oldMenuItem = menuItems.ElementAt(insertionIndex);
                if (oldMenuItem is TreeMenuObject)
                {
                    var newMenuGroup = new TreeMenuGroup(GetNameOfNewTreeMenuItem())
                    {
                        IsExpanded = true
                    };
                    newMenuGroup.Add(oldMenuItem);
                    newMenuGroup.Add(itemToInsert);
                    menuItems.Remove(oldMenuItem);
                    menuItems.Insert(insertionIndex, newMenuGroup);
                }
                else if (oldMenuItem is TreeMenuGroup group && !menuItems.Contains(itemToInsert))
                {
                    group.Add(itemToInsert);
                }
            }
            else
            {
                // Otherwise the item is inserted by index into whatever backs the control. The
                // TreeMenuGroup case comes before IList so a group uses its own Insert method.
                IEnumerable target = itemsControl.ItemsSource;

                // Handle adding to the ItemControl.Items.
                if (target == null)
                {
                    // With no ItemsSource, an item already found anywhere in the Items collection
                    // (by RecursiveContains) is not inserted again.
                    if (!itemsControl.Items.RecursiveContains(itemToInsert))
                    {
                        itemsControl.Items.Insert(insertionIndex, itemToInsert);
                    }
                    return;
                }

                // Handle adding to a tree menu group.
                if (target is TreeMenuGroup treeMenuGroupTarget)
                {
                    treeMenuGroupTarget.Insert(insertionIndex, itemToInsert);
                    return;
                }

                // Handle adding to IList.
                if (target is IList targetList)
                {
                    targetList.Insert(insertionIndex, itemToInsert);
                    return;
                }

                // Handle adding to IList<T>.
                Type targetType = target.GetType();
                if (targetType.GetInterface("IList`1") != null)
                {
                    targetType.GetMethod("Insert").Invoke(target, new object[] { insertionIndex, itemToInsert });
                }
            }
        }

        /// <summary>
        /// Appends a growing counter until no group directly in
        /// FavouritesManager.Instance.Favourites, outside edit mode, has that header. Example: with
        /// "X" and "X (1)" taken, passing "X" returns "X (2)".
        /// </summary>
        public static string GetNameOfNewTreeMenuItem(string name = defaultTreeMenuItemName)
        {
            string newName = name;
            int i = 1;
            while (FavouritesManager.Instance.Favourites.OfType<TreeMenuGroup>().Any(
                       f => f.Header == newName && !f.IsInEditMode))
            {
                newName = $"{name} ({i++})";
            }
            return newName;
        }

        /// <summary>
        /// Returns the item's index in Items before removal, or -1 when the item is null or not
        /// found. The caller uses this index to correct insertionIndex.
        /// </summary>
        private static int RemoveItemFromItemsControl(ItemsControl itemsControl, object itemToRemove)
        {
            int result = -1;
            if (itemToRemove != null)
            {
                result = itemsControl.Items.IndexOf(itemToRemove);
                if(result != -1)
                {
                    IEnumerable source = itemsControl.ItemsSource;

                    // Handle Items control
                    if (source == null)
                    {
                        // The bounds check guards RemoveAt against an index outside the
                        // collection.
                        if (result >= 0 && result < itemsControl.Items.Count)
                            itemsControl.Items.RemoveAt(result);
                        return result;
                    }

                    // Handle something that implements IList.
                    if (source is IList sourceList)
                    {
                        if (result >= 0 && result < sourceList.Count)
                            sourceList.RemoveAt(result);
                        return result;
                    }

                    // Handle a tree menu group.
                    if (source is TreeMenuGroup treeMenuGroup)
                    {
                        treeMenuGroup.Remove((TreeMenuItem)itemToRemove);
                        return result;
                    }

                    // Handle something that implements IList<T>.
                    Type sourceType = source.GetType();
                    if (sourceType.GetInterface("IList`1") != null)
                    {
                        sourceType.GetMethod("RemoveAt").Invoke(source, new object[] { result });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Example: for a vertical container 30 px high, Y = 14 is in the first half and Y = 15 is
        /// not.
        /// </summary>
        private static bool IsInFirstHalf(FrameworkElement container, Point clickedPoint, bool hasVerticalOrientation)
        {
            if (hasVerticalOrientation)
            {
                return clickedPoint.Y < container.ActualHeight / 2;
            }
            else
            {
                return clickedPoint.X < container.ActualWidth / 2;
            }
        }

        /// <summary>
        /// A drag starts once the pointer has moved at least the system minimum drag distance along
        /// either axis.
        /// </summary>
        private static bool IsMovementBigEnough(Point initialMousePosition, Point currentPosition)
        {
            return (Math.Abs(currentPosition.X - initialMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance) ||
                   (Math.Abs(currentPosition.Y - initialMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance);
        }
        #endregion
    }
}
