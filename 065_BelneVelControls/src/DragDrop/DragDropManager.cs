/*
 * Implements drag and drop of items between WPF ItemsControls through attached properties. Setting
 * IsDragSource hooks left-button press and release on an ItemsControl. Setting IsDropTarget turns
 * on AllowDrop and hooks the preview drag events of any FrameworkElement. All handlers belong to
 * one lazily created shared instance, so the source, target, dragged data, drop position and
 * adorners live in fields that every registered control shares, and only one drag is tracked at a
 * time. Once the mouse moves past the system threshold, DoDragDrop starts. Drag enter and drag
 * over then compute the drop position and ask the target's IDropTarget whether to accept, and a
 * drop passes one DragDropInfo to the source's IDragSource.HandleDrop and the target's
 * IDropTarget.Drop.
 */
namespace BelneVel.Controls.DragDrop
{
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    public class DragDropManager
    {
        #region fields

        /// <summary>
        /// The template that renders the dragged item in the dragging adorner, used only when no
        /// DragDropTemplateSelector is set on the source control.
        /// </summary>
        public static readonly DependencyProperty DragDropTemplateProperty =
            DependencyProperty.RegisterAttached(
                "DragDropTemplate",
                typeof(DataTemplate),
                typeof(DragDropManager),
                new UIPropertyMetadata(null));

        /// <summary>
        /// When set on the source control, this selector takes precedence over DragDropTemplate; it
        /// receives the dragged data and the source control.
        /// </summary>
        public static readonly DependencyProperty DragDropTemplateSelectorProperty =
            DependencyProperty.RegisterAttached(
                "DragDropTemplateSelector",
                typeof(DataTemplateSelector),
                typeof(DragDropManager),
                new UIPropertyMetadata(null));

        /// <summary>
        /// When non-null on the source control, this object replaces the dragged item as the
        /// content of the dragging adorner.
        /// </summary>
        public static readonly DependencyProperty DragDropTemplateDataSourceProperty =
            DependencyProperty.RegisterAttached(
                "DragDropTemplateDataSource",
                typeof(object),
                typeof(DragDropManager),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Read from the drop target on each drag enter. BetweenAndOnto splits an item into five
        /// bands, OnlyBetween into two, and OnlyOnto always yields OntoItem.
        /// </summary>
        public static readonly DependencyProperty DropModeProperty =
            DependencyProperty.RegisterAttached(
                "DropMode",
                typeof(DropMode),
                typeof(DragDropManager),
                new UIPropertyMetadata(DropMode.BetweenAndOnto));

        /// <summary>
        /// The change callback attaches or detaches the mouse handlers, and only for ItemsControl
        /// owners.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached(
                "IsDragSource",
                typeof(bool),
                typeof(DragDropManager),
                new UIPropertyMetadata(false, IsDragSourceChanged));

        /// <summary>
        /// The change callback toggles AllowDrop and the four preview drag handlers on any
        /// FrameworkElement.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached(
                "IsDropTarget",
                typeof(bool),
                typeof(DragDropManager),
                new UIPropertyMetadata(false, IsDropTargetChanged));

        /// <summary>
        /// Checked on the drop target at drag enter; false means no insertion adorner is created
        /// for that target.
        /// </summary>
        public static readonly DependencyProperty ShowInsertionAdornerProperty =
            DependencyProperty.RegisterAttached(
                "ShowInsertionAdorner",
                typeof(bool),
                typeof(DragDropManager),
                new UIPropertyMetadata(true));

        /// <summary>
        /// These adorner brush and padding values are read from the drop target control when the
        /// insertion adorner is created, not from the source.
        /// </summary>
        public static readonly DependencyProperty InsertionAdornerBackgroundBrushProperty =
            DependencyProperty.RegisterAttached(
                "InsertionAdornerBackgroundBrushProperty",
                typeof(Brush),
                typeof(DragDropManager),
                new UIPropertyMetadata(Brushes.Transparent));

        public static readonly DependencyProperty InsertionAdornerBorderBrushProperty =
            DependencyProperty.RegisterAttached(
                "InsertionAdornerBorderBrushProperty",
                typeof(Brush),
                typeof(DragDropManager),
                new UIPropertyMetadata(Brushes.Orange));

        /// <summary>
        /// Applied as the insertion adorner's Padding, which insets the rectangle drawn for an
        /// onto-item drop.
        /// </summary>
        public static readonly DependencyProperty InsertionAdornerPaddingProperty =
            DependencyProperty.RegisterAttached(
                "InsertionAdornerMarginProperty",
                typeof(Thickness),
                typeof(DragDropManager),
                new UIPropertyMetadata(new Thickness()));

        /// <summary>
        /// The single shared handler object; the same instance must supply the delegates for both
        /// += and -= so that detaching removes the attached handlers.
        /// </summary>
        private static DragDropManager instance;

        /// <summary>
        /// Drag data is stored under this format name, and every drop handler ignores data that
        /// lacks it, so drags from elsewhere do nothing here.
        /// </summary>
        private readonly DataFormat format = DataFormats.GetDataFormat("DragDropItemsControl");
        /// <summary>
        /// The DataContext of the pressed item container; a drag can start only while this is
        /// non-null, and it is cleared on button-up and after DoDragDrop returns.
        /// </summary>
        private object draggedData;

        private DraggingAdorner draggingAdorner;

        private DropMode dropMode;

        /// <summary>
        /// Set in topControl coordinates on mouse down and compared with the current position to
        /// detect a drag; once a drag starts, it is overwritten with screen coordinates.
        /// </summary>
        private Point initialMousePosition;

        private InsertionAdorner insertionAdorner;

        private Orientation orientation;

        /// <summary>
        /// The last computed drop position. It keeps its previous value whenever the pointer is not
        /// over an item container.
        /// </summary>
        private PositionOnTarget positionOnTarget;

        private ItemsControl sourceControl;

        private FrameworkElement sourceItemContainer;

        private FrameworkElement targetControl;

        private FrameworkElement targetItemContainer;

        /// <summary>
        /// The root of the source's visual tree; while a drag runs, it receives the drag events for
        /// areas outside any drop target.
        /// </summary>
        private FrameworkElement topControl;

        #endregion

        #region Constructors and Destructors

        public DragDropManager()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created on first access and then reused for the life of the process.
        /// </summary>
        private static DragDropManager Instance => instance ?? (instance = new DragDropManager());

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Reads the orientation from the container's visual parent when that parent is a
        /// StackPanel or WrapPanel. Any other panel, including VirtualizingStackPanel (which is not
        /// a StackPanel subclass), and a null container all yield Vertical.
        /// </summary>
        public static Orientation ComputeOrientation(FrameworkElement itemContainer)
        {
            if (itemContainer != null)
            {
                var parent = VisualTreeHelper.GetParent(itemContainer) as Panel;
                var itemsPanel = parent as StackPanel;

                if (itemsPanel != null)
                {
                    return itemsPanel.Orientation;
                }

                var wrapPanel = parent as WrapPanel;
                if (wrapPanel != null)
                {
                    return wrapPanel.Orientation;
                }
            }

            return Orientation.Vertical;
        }

        public static DataTemplate GetDragDropTemplate(DependencyObject obj)
        {
            return (DataTemplate)obj.GetValue(DragDropTemplateProperty);
        }

        public static DataTemplateSelector GetDragDropTemplateSelector(DependencyObject obj)
        {
            return (DataTemplateSelector)obj.GetValue(DragDropTemplateSelectorProperty);
        }

        public static object GetDragDropTemplateDataSource(DependencyObject obj)
        {
            return obj.GetValue(DragDropTemplateDataSourceProperty);
        }

        public static DropMode GetDropMode(DependencyObject obj)
        {
            return (DropMode)obj.GetValue(DropModeProperty);
        }

        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragSourceProperty);
        }

        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDropTargetProperty);
        }

        public static bool GetShowInsertionAdorner(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowInsertionAdornerProperty);
        }

        public static Brush GetInsertionAdornerBackgroundBrush(DependencyObject obj)
        {
            return (Brush)obj.GetValue(InsertionAdornerBackgroundBrushProperty);
        }

        public static Brush GetInsertionAdornerBorderBrush(DependencyObject obj)
        {
            return (Brush)obj.GetValue(InsertionAdornerBorderBrushProperty);
        }

        public static Thickness GetInsertionAdornerPaddingProperty(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(InsertionAdornerPaddingProperty);
        }

        public static void SetDragDropTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(DragDropTemplateProperty, value);
        }

        public static void SetDragDropTemplateSelector(DependencyObject obj, DataTemplateSelector value)
        {
            obj.SetValue(DragDropTemplateSelectorProperty, value);
        }

        public static void SetDragDropTemplateDataSource(DependencyObject obj, object value)
        {
            obj.SetValue(DragDropTemplateDataSourceProperty, value);
        }

        public static void SetDropMode(DependencyObject obj, DropMode value)
        {
            obj.SetValue(DropModeProperty, value);
        }

        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragSourceProperty, value);
        }

        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDropTargetProperty, value);
        }

        public static void SetShowInsertionAdorner(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowInsertionAdornerProperty, value);
        }

        public static void SetInsertionAdornerBackgroundBrush(DependencyObject obj, Brush value)
        {
            obj.SetValue(InsertionAdornerBackgroundBrushProperty, value);
        }

        public static void SetInsertionAdornerBorderBrush(DependencyObject obj, Brush value)
        {
            obj.SetValue(InsertionAdornerBorderBrushProperty, value);
        }

        public static void SetInsertionAdornerPaddingProperty(DependencyObject obj, Thickness value)
        {
            obj.SetValue(InsertionAdornerPaddingProperty, value);
        }

        #endregion

        /// <summary>
        /// Returns without doing anything for owners that are not ItemsControls. The callback runs
        /// only when the value actually changes, so setting true twice does not attach the handlers
        /// twice.
        /// </summary>
        private static void IsDragSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var itemsControl = obj as ItemsControl;

            if (itemsControl == null)
            {
                return;
            }

            if (Equals(e.NewValue, true))
            {
                itemsControl.PreviewMouseLeftButtonDown += Instance.OnPreviewMouseLeftButtonDown;
                itemsControl.PreviewMouseLeftButtonUp += Instance.OnDragSourcePreviewMouseLeftButtonUp;
            }
            else
            {
                itemsControl.PreviewMouseLeftButtonDown -= Instance.OnPreviewMouseLeftButtonDown;
                itemsControl.PreviewMouseLeftButtonUp -= Instance.OnDragSourcePreviewMouseLeftButtonUp;
            }
        }

        /// <summary>
        /// Turning the property off also sets AllowDrop to false, even if the element allowed drops
        /// before the property was set.
        /// </summary>
        private static void IsDropTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var element = obj as FrameworkElement;

            if (element == null)
            {
                return;
            }

            if (Equals(e.NewValue, true))
            {
                element.AllowDrop = true;
                element.PreviewDrop += Instance.OnPreviewDrop;
                element.PreviewDragEnter += Instance.OnPreviewDragEnter;
                element.PreviewDragOver += Instance.OnPreviewDragOver;
                element.PreviewDragLeave += Instance.OnDropTargetPreviewDragLeave;
            }
            else
            {
                element.AllowDrop = false;
                element.PreviewDrop -= Instance.OnPreviewDrop;
                element.PreviewDragEnter -= Instance.OnPreviewDragEnter;
                element.PreviewDragOver -= Instance.OnPreviewDragOver;
                element.PreviewDragLeave -= Instance.OnDropTargetPreviewDragLeave;
            }
        }

        /// <summary>
        /// Orientation comes from the first item container, and the target container from whichever
        /// item contains the element under the pointer. If the pointer is over an ItemsControl but
        /// between items, positionOnTarget is left unchanged. An empty ItemsControl only clears
        /// targetItemContainer, and a target that is not an ItemsControl always gets OntoItem.
        /// </summary>
        private void ComputeDropPosition(DragEventArgs e)
        {
            var itemsControl = targetControl as ItemsControl;
            if (itemsControl != null)
            {
                if (itemsControl.Items.Count > 0)
                {
                    // ContainerFromIndex returns null when the first item has no generated
                    // container, and ComputeOrientation then falls back to Vertical.
                    orientation = ComputeOrientation(itemsControl.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement);
                    targetItemContainer = itemsControl.ContainerFromElement(e.OriginalSource as DependencyObject) as FrameworkElement;
                    if (targetItemContainer != null)
                    {
                        var point = e.GetPosition(targetItemContainer);
                        positionOnTarget = ComputeRelativePosition(targetItemContainer, point, orientation);
                    }
                }
                else
                {
                    targetItemContainer = null;
                }
            }
            else
            {
                positionOnTarget = PositionOnTarget.OntoItem;
            }
        }

        /// <summary>
        /// The container is divided into gridCount equal bands along the panel axis. With
        /// BetweenAndOnto and a height of 50, each band is 10: Y below 10 gives before, below 40
        /// gives onto, and otherwise after. With OnlyBetween the bands are 25, and since quarter *
        /// (2 - 1) is also 25, the onto range is empty, so Y below 25 gives before and the rest
        /// gives after.
        /// </summary>
        private PositionOnTarget ComputeRelativePosition(
            FrameworkElement container,
            Point point,
            Orientation orientationOfPanel)
        {
            if (dropMode == DropMode.OnlyOnto)
            {
                return PositionOnTarget.OntoItem;
            }

            var gridCount = 5;

            if (dropMode == DropMode.OnlyBetween)
            {
                gridCount = 2;
            }

            if (orientationOfPanel == Orientation.Vertical)
            {
                var quarter = container.ActualHeight / gridCount;

                if (point.Y < quarter)
                {
                    return PositionOnTarget.BevoreItem;
                }

                if (point.Y < quarter * (gridCount - 1))
                {
                    return PositionOnTarget.OntoItem;
                }

                return PositionOnTarget.AfterItem;
            }
            else
            {
                var quarter = container.ActualWidth / gridCount;

                if (point.X < quarter)
                {
                    return PositionOnTarget.BevoreItem;
                }

                if (point.X < quarter * (gridCount - 1))
                {
                    return PositionOnTarget.OntoItem;
                }

                return PositionOnTarget.AfterItem;
            }
        }

        /// <summary>
        /// The adorner appears only when the pointer is over an item container that has an adorner
        /// layer. Its brushes and padding come from the target control, and its constructor adds it
        /// to the layer.
        /// </summary>
        private void CreateInsertionAdorner()
        {
            if (targetItemContainer != null)
            {
                var layer = AdornerLayer.GetAdornerLayer(targetItemContainer);

                if (layer != null)
                {
                    insertionAdorner = new InsertionAdorner(
                        targetItemContainer,
                        layer)
                    {
                        BackgroundBrush
                            = GetInsertionAdornerBackgroundBrush(targetControl),
                        BorderBrush = GetInsertionAdornerBorderBrush(targetControl),
                        Padding = GetInsertionAdornerPaddingProperty(targetControl)
                    };
                }
            }
        }

        /// <summary>
        /// Returns the DataContext of the element under the pointer. That is an item only when the
        /// pointer is over an item's visuals; over empty space it is whatever context the element
        /// inherits.
        /// </summary>
        private object GetDropTarget(DragEventArgs e)
        {
            var parent = e.OriginalSource as FrameworkElement;
            if (parent != null)
            {
                return parent.DataContext;
            }

            return null;
        }

        /// <summary>
        /// Climbs parents recursively and stops at the first ancestor whose parent is not a
        /// FrameworkElement, which is usually the window.
        /// </summary>
        private FrameworkElement GetTopControl(FrameworkElement control)
        {
            var parent = VisualTreeHelper.GetParent(control) as FrameworkElement;
            if (parent == null)
            {
                return control;
            }

            return GetTopControl(parent);
        }

        /// <summary>
        /// A target whose DataContext does not implement IDropTarget accepts everything. The info
        /// uses the current positionOnTarget, and sourceControl must already be set by a mouse
        /// down.
        /// </summary>
        private bool IsDropAllowed(object draggedItem, DragEventArgs e)
        {
            var dropTarget = targetControl.DataContext as IDropTarget;
            if (dropTarget != null)
            {
                var dropTargetItem = GetDropTarget(e);

                var info = new DragDropInfo(
                    sourceControl.ItemsSource,
                    GetItemSource(),
                    draggedItem,
                    dropTargetItem,
                    positionOnTarget);
                return dropTarget.AllowDrop(info);
            }

            return true;
        }

        /// <summary>
        /// Null when the target is not an ItemsControl or has no ItemsSource.
        /// </summary>
        private IEnumerable GetItemSource()
        {
            var targetItemsControl = targetControl as ItemsControl;
            if (targetItemsControl != null)
            {
                return targetItemsControl.ItemsSource;
            }

            return null;
        }

        /// <summary>
        /// A drag starts as soon as either axis reaches its system minimum drag distance, not both.
        /// </summary>
        private bool IsMovementBigEnough(Point initialPosition, Point currentPosition)
        {
            return Math.Abs(currentPosition.X - initialPosition.X) >= SystemParameters.MinimumHorizontalDragDistance
                   || Math.Abs(currentPosition.Y - initialPosition.Y) >= SystemParameters.MinimumVerticalDragDistance;
        }

        /// <summary>
        /// Releasing the button without a drag stops movement tracking and discards the pending
        /// item.
        /// </summary>
        private void OnDragSourcePreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dragSource = sender as ItemsControl;
            if (dragSource != null)
            {
                dragSource.PreviewMouseMove -= OnDragSourcePreviewMouseMove;
            }

            draggedData = null;
        }

        /// <summary>
        /// Runs only between mouse down and button-up on a drag source. A move with the button
        /// already released ends tracking and reports HandleDragFinished. Otherwise, a large enough
        /// move with a pending item starts the drag.
        /// </summary>
        private void OnDragSourcePreviewMouseMove(object sender, MouseEventArgs e)
        {
            var dragSource = sender as ItemsControl;

            if (dragSource == null)
            {
                return;
            }

            var dragHandler = dragSource.DataContext as IDragHandler;
            var dragOptions = dragSource.DataContext as IDragSource;

            if (e.LeftButton == MouseButtonState.Released)
            {
                e.Handled = true;
                dragSource.PreviewMouseMove -= OnDragSourcePreviewMouseMove;
                if (dragHandler != null)
                {
                    dragHandler.HandleDragFinished();
                }
            }
            else
            {
                if (draggedData != null && IsMovementBigEnough(
                    initialMousePosition,
                    e.GetPosition(topControl)))
                {
                    // From here on, initialMousePosition holds screen coordinates rather than
                    // topControl coordinates.
                    initialMousePosition = dragSource.PointToScreen(e.GetPosition(dragSource));

                    if (dragHandler != null)
                    {
                        dragHandler.HandleDragStarted(draggedData);
                    }

                    // When IDragSource refuses, the method returns without clearing draggedData or
                    // detaching the handler, so a later move can try again; HandleDragStarted has
                    // already been called by then.
                    if (dragOptions != null && !dragOptions.AllowDrag(draggedData))
                    {
                        return;
                    }

                    // topControl must accept drops so that its drag handlers fire over areas that
                    // are not drop targets, where they keep the dragging adorner moving but report
                    // no effect; the original value is restored afterwards.
                    var originalAllowDrop = topControl.AllowDrop;
                    topControl.AllowDrop = true;

                    SubscribeToTopControlDragEvents();
                    // DoDragDrop blocks until the drop completes or is cancelled, so the cleanup
                    // below runs in both cases.
                    DragDrop.DoDragDrop(sender as DependencyObject, new DataObject(format.Name, draggedData), DragDropEffects.Move);

                    RemoveDraggedAdorner();
                    topControl.AllowDrop = originalAllowDrop;
                    UnsubscribeFromTopControlDragEvents();
                    draggedData = null;
                }
            }
        }

        /// <summary>
        /// Undoes SubscribeToTopControlDragEvents; the two must stay paired around each DoDragDrop
        /// so that handlers do not accumulate on topControl.
        /// </summary>
        private void UnsubscribeFromTopControlDragEvents()
        {
            topControl.DragEnter -= TopControlDragEnter;
            topControl.DragOver -= TopControlDragOver;
            topControl.DragLeave -= TopControlDragLeave;
        }

        private void SubscribeToTopControlDragEvents()
        {
            topControl.DragEnter += TopControlDragEnter;
            topControl.DragOver += TopControlDragOver;
            topControl.DragLeave += TopControlDragLeave;
        }

        /// <summary>
        /// Only drags carrying this manager's format remove the insertion adorner; the dragging
        /// adorner stays and follows the pointer.
        /// </summary>
        private void OnDropTargetPreviewDragLeave(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(format.Name) != null)
            {
                RemoveInsertionAdorner();
            }

            e.Handled = true;
        }

        /// <summary>
        /// Records the target and its drop mode before anything else, because ComputeDropPosition
        /// and IsDropAllowed read them. Marking the event handled only when the drop is accepted
        /// leaves a refused drag unhandled, so the bubbling DragEnter reaches topControl's handler,
        /// which sets Effects to None.
        /// </summary>
        private void OnPreviewDragEnter(object sender, DragEventArgs e)
        {
            targetControl = (FrameworkElement)sender;
            dropMode = GetDropMode(targetControl);

            var data = e.Data.GetData(format.Name);
            if (data != null)
            {
                // The position is computed before IsDropAllowed so that the target's AllowDrop
                // sees where the pointer is.
                ComputeDropPosition(e);
                if (IsDropAllowed(data, e))
                {
                    ShowDraggingAdorner(e.GetPosition(topControl));

                    if ((bool)targetControl.GetValue(ShowInsertionAdornerProperty))
                    {
                        CreateInsertionAdorner();
                    }

                    e.Handled = true;
                }
            }
        }

        private void OnPreviewDragOver(object sender, DragEventArgs e)
        {
            var data = e.Data.GetData(format.Name);

            if (data != null)
            {
                // IsDropAllowed runs before ComputeDropPosition here, so it judges with the
                // position from the previous drag event. The adorners are updated even when the
                // drop is refused.
                if (!IsDropAllowed(data, e))
                {
                    e.Effects = DragDropEffects.None;
                }

                ComputeDropPosition(e);
                ShowDraggingAdorner(e.GetPosition(topControl));
                UpdateInsertionAdornerPosition();
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }

            // Always handled, so topControl's bubbling DragOver never overrides the effect while
            // the pointer is over a registered target.
            e.Handled = true;
        }

        /// <summary>
        /// The source's HandleDrop runs before the target's Drop, and both receive the same
        /// DragDropInfo, built with the position from the last drag over.
        /// </summary>
        private void OnPreviewDrop(object sender, DragEventArgs e)
        {
            var data = e.Data.GetData(format.Name);

            if (data != null)
            {
                var dropTargetItem = GetDropTarget(e);

                var info = new DragDropInfo(
                    sourceControl.ItemsSource,
                    GetItemSource(),
                    data,
                    dropTargetItem,
                    positionOnTarget);

                var dragSource = sourceControl.DataContext as IDragSource;
                if (dragSource != null)
                {
                    dragSource.HandleDrop(info);
                }

                var dropTarget = targetControl.DataContext as IDropTarget;
                if (dropTarget != null)
                {
                    dropTarget.Drop(info);
                }

                RemoveDraggedAdorner();
                RemoveInsertionAdorner();
            }

            e.Handled = true;
        }

        /// <summary>
        /// Every press on a drag source makes it the current source, attaches the move handler and
        /// records the start point. A press outside any item container leaves draggedData as it
        /// was, which is null after a button-up or a finished drag, so no drag starts.
        /// </summary>
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var originalSource = e.OriginalSource as DependencyObject;
            if (originalSource == null)
            {
                return;
            }

            sourceControl = (ItemsControl)sender;

            sourceControl.PreviewMouseMove += OnDragSourcePreviewMouseMove;
            topControl = GetTopControl(sourceControl);

            initialMousePosition = e.GetPosition(topControl);

            sourceItemContainer = sourceControl.ContainerFromElement(originalSource) as FrameworkElement;
            if (sourceItemContainer != null)
            {
                draggedData = sourceItemContainer.DataContext;
            }
        }

        /// <summary>
        /// Nulling the field after Detach lets the next ShowDraggingAdorner build a fresh adorner.
        /// </summary>
        private void RemoveDraggedAdorner()
        {
            if (draggingAdorner != null)
            {
                draggingAdorner.Detach();
                draggingAdorner = null;
            }
        }

        /// <summary>
        /// Nulling the field makes UpdateInsertionAdornerPosition skip until drag enter creates a
        /// new adorner.
        /// </summary>
        private void RemoveInsertionAdorner()
        {
            if (insertionAdorner != null)
            {
                insertionAdorner.Detach();
                insertionAdorner = null;
            }
        }

        /// <summary>
        /// The adorner is built once per drag, on the first call. The template comes from the
        /// selector if one is set, otherwise from DragDropTemplate, and the content is the data
        /// source if one is set, otherwise the dragged item.
        /// </summary>
        private void ShowDraggingAdorner(Point currentPosition)
        {
            if (sourceItemContainer == null)
            {
                return;
            }

            if (draggingAdorner == null)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(sourceControl);
                var dragDropTemplateSelector = GetDragDropTemplateSelector(sourceControl);
                var dragDropTemplateDataSource = GetDragDropTemplateDataSource(sourceControl);
                var dragDropTemplate = dragDropTemplateSelector == null
                                           ? GetDragDropTemplate(sourceControl)
                                           : dragDropTemplateSelector.SelectTemplate(
                                               draggedData,
                                               sourceControl);
                draggingAdorner = new DraggingAdorner(
                    dragDropTemplateDataSource ?? draggedData,
                    dragDropTemplate,
                    sourceItemContainer,
                    adornerLayer);
            }

            // relative is the container's top-left corner shifted by (-16, -16), expressed in
            // topControl coordinates. For a container at (100, 40), relative is (84, 24), and a
            // cursor at (130, 60) gives left 46 and top 36.
            var relative = sourceItemContainer.TranslatePoint(new Point(-16,-16),topControl);
            double left = currentPosition.X - relative.X;
            var top = currentPosition.Y - relative.Y;
            draggingAdorner.SetPosition(left, top);
        }

        /// <summary>
        /// Over areas that are not drop targets, the item preview keeps following the pointer but
        /// the drag shows no allowed effect.
        /// </summary>
        private void TopControlDragEnter(object sender, DragEventArgs e)
        {
            ShowDraggingAdorner(e.GetPosition(topControl));
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Leaving topControl removes the dragging adorner; the next enter or over event recreates
        /// it.
        /// </summary>
        private void TopControlDragLeave(object sender, DragEventArgs e)
        {
            RemoveDraggedAdorner();
            e.Handled = true;
        }

        private void TopControlDragOver(object sender, DragEventArgs e)
        {
            ShowDraggingAdorner(e.GetPosition(topControl));
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Does nothing until drag enter has created an adorner; InvalidateVisual makes OnRender
        /// draw the new position.
        /// </summary>
        private void UpdateInsertionAdornerPosition()
        {
            if (insertionAdorner != null)
            {
                insertionAdorner.Position = positionOnTarget;
                insertionAdorner.InvalidateVisual();
            }
        }
    }
}
