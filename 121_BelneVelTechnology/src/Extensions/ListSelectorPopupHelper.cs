/*
 * Opens a list selector popup from the hosting view's IPopupManager when a selection control is
 * clicked, driven by attached properties set in XAML. Setting ShowListSelectorPopupOnClick runs a
 * change callback that gets one handler per element from PropertyChangedHandlerFactory, picking
 * SelectionControlExtHandler or SelectionControlHandler from the element or its visual ancestors.
 * The handler hooks or unhooks a mouse-down handler. A click copies the items, opens the popup
 * with the template and min width from the other attached properties, and on close parses the
 * result into SelectedIndex. Services are found on first use by walking up to the nearest
 * WPFViewBase.
 */
using Syritia.Components;
using BelneVel.Common.ApplicationServices.Popups;
using BelneVel.Common.Controls;
using BelneVel.Common.ViewModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.Technology.Extensions
{
    /// <summary>
    /// This class provides methods to handle the display of a ListSelectorPopup attached to a ComboBox.
    /// </summary>
    public static class ListSelectorPopupHelper
    {
        /// <summary>
        /// The attached property flag to show or hide a ListSelectorPopup when clicking down on a attached control.
        /// </summary>
        public static readonly DependencyProperty ShowListSelectorPopupOnClickProperty =
            DependencyProperty.RegisterAttached(
            "ShowListSelectorPopupOnClick",
            typeof(bool),
            typeof(ListSelectorPopupHelper),
            new PropertyMetadata(false, OnShowListSelectorPopupOnClickChanged));

        /// <summary>
        /// The attached data template to customize the appearance of popup items.
        /// </summary>
        public static readonly DependencyProperty ListSelectorPopupDataTemplateProperty =
            DependencyProperty.RegisterAttached("ListSelectorPopupDataTemplate", typeof(DataTemplate), typeof(ListSelectorPopupHelper));

        /// <summary>
        /// The attached minimum width of the popup's bounds rectangle.
        /// </summary>
        public static readonly DependencyProperty ListSelectorPopupMinWidthProperty =
            DependencyProperty.RegisterAttached("ListSelectorPopupMinWidth", typeof(double), typeof(ListSelectorPopupHelper));

        /// <summary>
        /// Sets the ShowListSelectorPopupOnClick attached property on the specified element.
        /// </summary>
        /// <param name="element">The element used to attach the property value.</param>
        /// <param name="value">A boolean value to show or hide the ListSelectorPopup when clicking down on the attached control.</param>
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControl))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControlExt))]
        public static void SetShowListSelectorPopupOnClick(DependencyObject element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // ReadLocalValue returns DependencyProperty.UnsetValue when no local value exists, so
            // the first call always writes; for example, setting false on a fresh element stores
            // false, but the change callback does not fire because the effective value stays at
            // the default false.
            if (!object.Equals(element.ReadLocalValue(ListSelectorPopupHelper.ShowListSelectorPopupOnClickProperty), value))
            {
                element.SetValue(ListSelectorPopupHelper.ShowListSelectorPopupOnClickProperty, value);
            }
        }

        /// <summary>
        /// Gets the ShowListSelectorPopupOnClick attached property on the specified element.
        /// </summary>
        /// <param name="element">The element to get the attached property value from.</param>
        /// <returns>The value of the ShowListSelectorPopupOnClick attached property.</returns>
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControl))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControlExt))]
        public static bool GetShowListSelectorPopupOnClick(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // Falls back to the registered default false when nothing was set locally or inherited
            // through styles.
            return (bool)element.GetValue(ListSelectorPopupHelper.ShowListSelectorPopupOnClickProperty);
        }

        /// <summary>
        /// Sets the ListSelectorPopupDataTemplate attached property on the specified element.
        /// </summary>
        /// <param name="element">The element used to attach the property value.</param>
        /// <param name="value">The data template to customize the appearance of items in the ListSelectorPopup.</param>
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControl))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControlExt))]
        public static void SetListSelectorPopupDataTemplate(DependencyObject element, DataTemplate value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Writes only when the local value differs, so passing the template already stored
            // causes no property change notification.
            if (!object.Equals(element.ReadLocalValue(ListSelectorPopupHelper.ListSelectorPopupDataTemplateProperty), value))
            {
                element.SetValue(ListSelectorPopupHelper.ListSelectorPopupDataTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets the ListSelectorPopupDataTemplate attached property on the specified element.
        /// </summary>
        /// <param name="element">The attached element to get the property value from.</param>
        /// <returns>The value of the ListSelectorPopupDataTemplate attached property.</returns>
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControl))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControlExt))]
        public static DataTemplate GetListSelectorPopupDataTemplate(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // The property is registered without metadata, so this is null when no template was
            // set; the popup then receives a null ItemTemplate entry.
            return (DataTemplate)element.GetValue(ListSelectorPopupHelper.ListSelectorPopupDataTemplateProperty);
        }

        /// <summary>
        /// Sets the ListSelectorPopupMinWidth attached property on the specified element.
        /// </summary>
        /// <param name="element">The element used to attach the property.</param>
        /// <param name="value">A double value used for the minimum width of the bounds rectangle of the popup.</param>
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControl))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControlExt))]
        public static void SetListSelectorPopupMinWidth(DependencyObject element, double value)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // The double is boxed here, so object.Equals compares values: setting 120.0 twice
            // writes once.
            if (!object.Equals(element.ReadLocalValue(ListSelectorPopupHelper.ListSelectorPopupMinWidthProperty), value))
            {
                element.SetValue(ListSelectorPopupHelper.ListSelectorPopupMinWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets the ListSelectorPopupMinWidth attached property on the specified element.
        /// </summary>
        /// <param name="element">The attached element to get the property value from.</param>
        /// <returns>The value of the ListSelectorPopupMinWidht property.</returns>
        [AttachedPropertyBrowsableForType(typeof(ComboBox))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControl))]
        [AttachedPropertyBrowsableForType(typeof(SelectionControlExt))]
        public static double GetListSelectorPopupMinWidth(DependencyObject element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // Registered without metadata, so an unset element yields 0.0, which
            // SelectionControlHandler passes on as the popup's MinWidth.
            return (double)element.GetValue(ListSelectorPopupHelper.ListSelectorPopupMinWidthProperty);
        }

        /// <summary>
        /// One handler object is kept per element and reused on each change. It resolves its services on its own, and
        /// controls that are not selection controls are ignored.
        /// </summary>
        private static void OnShowListSelectorPopupOnClickChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var changedHandler = PropertyChangedHandlerFactory.GetInstance(obj);
            // Null means the element is neither a selection control nor inside one, so the change
            // is dropped.
            if (changedHandler == null)
            {
                return;
            }
            changedHandler.HandlePropertyChanged(obj, e);
        }
    }

    /// <summary>
    /// Keeps one handler per element so that the handler which added the mouse subscription is also
    /// the one that removes it.
    /// </summary>
    internal class PropertyChangedHandlerFactory
    {
        /// <summary>
        /// ConditionalWeakTable holds its keys weakly, so an entry goes away with its element and a
        /// handler does not keep a control alive.
        /// </summary>
        private static readonly ConditionalWeakTable<DependencyObject, PropertyChangedHandler> handlers =
            new ConditionalWeakTable<DependencyObject, PropertyChangedHandler>();

        public static PropertyChangedHandler GetInstance(DependencyObject obj)
        {
            PropertyChangedHandler existing;
            // A cached handler is reused even if the element's visual parent has changed since it
            // was created.
            if (handlers.TryGetValue(obj, out existing))
            {
                return existing;
            }

            PropertyChangedHandler created = null;
            // The extended type is tested first, so an element that passes both tests gets
            // SelectionControlExtHandler.
            if (obj is SelectionControlExt || IsChildOf<SelectionControlExt>(obj))
            {
                created = new SelectionControlExtHandler(obj);
            }
            else if (obj is SelectionControl || IsChildOf<SelectionControl>(obj))
            {
                created = new SelectionControlHandler(obj);
            }
            // Nothing is stored for unsupported elements, so a later change on the same element
            // repeats the type checks.
            if (created != null)
            {
                handlers.Add(obj, created);
            }
            return created;
        }

        /// <summary>
        /// Walks up the visual tree starting with the element itself, so the element matching T
        /// also counts; it stops with false at the root.
        /// </summary>
        private static bool IsChildOf<T>(DependencyObject element) where T : class
        {
            while (element != null)
            {
                if (element as T == null)
                {
                    element = VisualTreeHelper.GetParent(element);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Base for the per-element handlers; it holds the element it was created for and resolves the
    /// popup manager and service provider from it on first use, caching both.
    /// </summary>
    internal abstract class PropertyChangedHandler
    {
        private IPopupManager popupManager;
        private IServiceProvider serviceProvider;

        /// <summary>
        /// Being private, this leaves the element constructor as the only one subclasses can chain
        /// to, so root is always set.
        /// </summary>
        private PropertyChangedHandler()
        { }

        public PropertyChangedHandler(DependencyObject obj)
        {
            root = obj;
        }

        public abstract void HandlePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e);

        protected IPopupManager PopupManager
        {
            get
            {
                // Resolved on first access rather than at construction, because the element may
                // not yet be in a view's visual tree when the attached property is set.
                if (popupManager == null)
                {
                    popupManager = ServiceProvider.GetService(typeof(IPopupManager)) as IPopupManager;
                    if (popupManager == null)
                    {
                        // Once a manager is found it is cached; a missing one throws on every
                        // access until one is registered.
                        throw new ServiceNotFoundException("IPopupManager");
                    }
                }
                return popupManager;
            }
        }

        protected IServiceProvider ServiceProvider
        {
            get
            {
                if (serviceProvider == null)
                {
                    // Depends on root still being inside a WPFViewBase at this moment; the
                    // provider found first is kept for the handler's lifetime.
                    serviceProvider = FindServiceProvider(root);
                    if (serviceProvider == null)
                    {
                        throw new ServiceNotFoundException("ServiceProvider");
                    }
                }
                return serviceProvider;
            }
        }

        protected IServiceProvider FindServiceProvider(DependencyObject element)
        {
            // Returns the ServiceProvider of the nearest WPFViewBase ancestor, or of the element
            // itself, and null if the walk reaches the root without one.
            while (element != null)
            {
                WPFViewBase sourceView = element as WPFViewBase;
                if (sourceView == null)
                {
                    element = VisualTreeHelper.GetParent(element);
                }
                else
                {
                    return sourceView.ServiceProvider;
                }
            }
            return null;
        }

        private DependencyObject root;
    }

    internal class SelectionControlHandler : PropertyChangedHandler
    {
        public SelectionControlHandler(DependencyObject obj)
            : base(obj)
        {
        }

        public override void HandlePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == ListSelectorPopupHelper.ShowListSelectorPopupOnClickProperty)
            {
                var uiElement = obj as UIElement;
                // A non-bool NewValue, such as one cleared to an unset value, leaves the
                // subscription as it is.
                if (uiElement != null && e.NewValue is bool)
                {
                    var handler = new System.Windows.Input.MouseButtonEventHandler(OnMouseLeftButtonDown);
                    if ((bool)e.NewValue)
                    {
                        // Passing true for handledEventsToo makes the handler run even after an
                        // earlier handler has marked the mouse-down event handled.
                        uiElement.AddHandler(UIElement.MouseLeftButtonDownEvent, handler, true);
                    }
                    else
                    {
                        // This delegate is built on the same handler instance, so it matches
                        // the one that was added.
                        uiElement.RemoveHandler(UIElement.MouseLeftButtonDownEvent, handler);
                    }
                }
            }
        }

        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var ctrl = sender as ComboBox;
            // A sender that is not a ComboBox reaches the helper as null, which then returns false
            // after the services are resolved.
            if (TryOpenListSelectorPopupForControl(ctrl))
            {
                // Marking the event handled keeps later handlers that do not ask for handled
                // events from reacting to this click.
                e.Handled = true;
            }
        }

        private bool TryOpenListSelectorPopupForControl(ComboBox comboBox)
        {
            if (PopupManager == null)
            {
                return false;
            }

            if (comboBox != null)
            {
                // Bounds are the control's top-left corner in screen coordinates plus its render
                // size; a ComboBox at screen (100, 200) rendered 150 by 30 gives Rect(100, 200,
                // 150, 30).
                var screenPos = comboBox.PointToScreen(new Point(0, 0));
                var bounds = new Rect(screenPos, comboBox.RenderSize);

                // The close branch is taken when the ComboBox reports its drop-down closed, or
                // when the popup already open is anchored to exactly these bounds; the popup opens
                // only when neither holds.
                if (!comboBox.IsDropDownOpen || (PopupManager.OpenPopupInputControl != null && PopupManager.OpenPopupInputControl.Bounds == bounds))
                {
                    // Closes whatever popup the manager has open, not just one owned by this
                    // control, and also forces the ComboBox drop-down shut.
                    PopupManager.CloseAnyPopup();
                    comboBox.IsDropDownOpen = false;
                    return true;
                }
                else
                {
                    var parameterMap = new Dictionary<string, object>();
                    parameterMap.Add("ItemTemplate", ListSelectorPopupHelper.GetListSelectorPopupDataTemplate(comboBox));
                    parameterMap.Add("MinWidth", ListSelectorPopupHelper.GetListSelectorPopupMinWidth(comboBox));

                    // Copies the items into a snapshot array, so items added or removed while the
                    // popup is open are not shown in it.
                    var items = new object[comboBox.Items.Count];
                    comboBox.Items.CopyTo(items, 0);

                    // We do not know what the table of contents is for this control, but we do know how many rows
                    // we've got. So we pass this value as the value of the selected item and hope 
                    // that the output of the popup is the index of the selected entry.
                    this.PopupManager.OpenListSelectorPopup(new WPFInputControl(comboBox), items, comboBox.SelectedIndex, parameterMap, InternalPopupCallback, comboBox);
                    // Returning true marks the click handled whether the popup is opening or
                    // closing.
                    return true;
                }
            }
            return false;
        }

        private void InternalPopupCallback(PopupEvent popupEvent, object callerData, object result)
        {
            // Other popup events are ignored, so the selection changes only once the popup has
            // closed.
            if (popupEvent == PopupEvent.Closed)
            {
                var comboBox = callerData as ComboBox;
                // A null result leaves the current selection unchanged.
                if (comboBox == null || result == null)
                {
                    return;
                }

                int selectedIndex;
                // The result is read through ToString, so both the int 3 and the string "3" set
                // SelectedIndex to 3; text that does not parse is ignored.
                if (int.TryParse(result.ToString(), out selectedIndex))
                {
                    comboBox.SelectedIndex = selectedIndex;
                }
            }
        }
    }

    /// <summary>
    /// Handles the extended selection control through its ContentSiteMouseLeftButtonDown event and
    /// tracks whether its own popup is open in IsDropDownOpen.
    /// </summary>
    internal class SelectionControlExtHandler : PropertyChangedHandler
    {
        public SelectionControlExtHandler(DependencyObject obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Holds the last control passed to HandlePropertyChanged; it is kept after unsubscribing,
        /// and clicks are ignored while it is null.
        /// </summary>
        private SelectionControlExt extendedControl;

        /// <summary>
        /// Set when this handler opens a popup and cleared when it closes one or receives a Closed
        /// callback with a result.
        /// </summary>
        private bool IsDropDownOpen { get; set; }

        public override void HandlePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == ListSelectorPopupHelper.ShowListSelectorPopupOnClickProperty)
            {
                var extCtrl = obj as SelectionControlExt;
                if (extCtrl != null && e.NewValue is bool)
                {
                    // Stored before the subscription branch so the click handler can read the
                    // items, template and selection of this control.
                    extendedControl = extCtrl;
                    if ((bool)e.NewValue)
                    {
                        extendedControl.ContentSiteMouseLeftButtonDown += OnContentSiteMouseLeftButtonDown;
                    }
                    else
                    {
                        extendedControl.ContentSiteMouseLeftButtonDown -= OnContentSiteMouseLeftButtonDown;
                    }
                }
            }
        }

        private void OnContentSiteMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The sender is the element that raised ContentSiteMouseLeftButtonDown; its screen
            // bounds anchor the popup and identify a second click.
            if (ToggleListSelectorPopupForElement(sender as UIElement))
            {
                e.Handled = true;
            }
        }

        private bool ToggleListSelectorPopupForElement(UIElement element)
        {
            if (PopupManager == null || extendedControl == null)
            {
                return false;
            }

            var screenPos = element.PointToScreen(new Point(0, 0));
            var bounds = new Rect(screenPos, element.RenderSize);
            // A second click closes the popup when the flag says one is open or when the open
            // popup is anchored to the same bounds, so clicks alternate between opening and
            // closing.
            if (IsDropDownOpen || PopupManager.OpenPopupInputControl != null && PopupManager.OpenPopupInputControl.Bounds == bounds)
            {
                PopupManager.CloseAnyPopup();
                IsDropDownOpen = false;
                return true;
            }
            else
            {
                var parameterMap = new Dictionary<string, object>();
                // Only the control's own ListSelectorPopupTemplate is passed; the attached
                // template and min width properties are not read on this path.
                parameterMap.Add("ItemTemplate", extendedControl.ListSelectorPopupTemplate);

                var items = new object[extendedControl.Items.Count];
                extendedControl.Items.CopyTo(items, 0);

                this.OpenListSelectorPopup(new WPFInputControl(element), items, extendedControl.SelectedIndex, parameterMap, InternalPopupCallback, extendedControl);
                // The flag is set after the open call returns, so an exception from the argument
                // checks below leaves it false.
                this.IsDropDownOpen = true;
                return true;
            }
        }

        private void InternalPopupCallback(PopupEvent popupEvent, object callerData, object result)
        {
            if (popupEvent == PopupEvent.Closed)
            {
                var selector = callerData as SelectionControlExt;
                // A Closed event with a null result returns before the flag is cleared, so the
                // next click takes the close branch and resets it.
                if (selector == null || result == null)
                {
                    return;
                }

                int selectedIndex;
                if (int.TryParse(result.ToString(), out selectedIndex))
                {
                    selector.SelectedIndex = selectedIndex;
                }
                // Cleared on every Closed event that carries a result, whether or not the result
                // parsed as an index.
                this.IsDropDownOpen = false;
            }
        }

        private void OpenListSelectorPopup(IInputControl relatedCtrl, object[] items, int selectedItemIndex,
            IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
        {
            if (relatedCtrl == null)
            {
                throw new ArgumentNullException("relatedCtrl");
            }
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            // An empty control throws here, from inside the mouse handler, instead of opening an
            // empty popup.
            if (items.Length == 0)
            {
                throw new ArgumentException("items.Length");
            }
            // Accepts -1 for no selection up to Length - 1; with 4 items, index 4 throws and index
            // -1 is allowed.
            if (selectedItemIndex < -1 || selectedItemIndex >= items.Length)
            {
                throw new IndexOutOfRangeException("selectedItemIndex");
            }

            // Writes into the caller's dictionary when one is given, overwriting any existing
            // Items and SelectedIndex entries.
            parameterMap = parameterMap ?? new Dictionary<string, object>();
            parameterMap["Items"] = items;
            parameterMap["SelectedIndex"] = selectedItemIndex;

            // Opens the popup registered under this name, passing callerData through to
            // InternalPopupCallback.
            PopupManager.OpenPopup("ListSelectorPopup", relatedCtrl, parameterMap, callback, callerData);
        }
    }
}
