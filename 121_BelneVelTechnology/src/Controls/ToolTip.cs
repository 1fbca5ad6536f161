/*
 * Provides an attached Text property that turns any UIElement into a click-to-toggle tooltip shown
 * through the popup manager. Setting non-empty Text registers a preview left-button handler on the
 * element. A click opens the tooltip when the element's private IsOpen flag is false, and
 * otherwise closes any popup; the popup's Closed callback resets the flag. The popup manager is
 * looked up through the service provider of the nearest WPFViewBase above the last element whose
 * Text changed or that was clicked. Both are cached in static fields shared by every element.
 */
using System;
using System.Windows;

using BelneVel.Common.ApplicationServices;
using BelneVel.Common.ApplicationServices.FloatingDisplays;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.ApplicationServices.Popups;
using BelneVel.Common.ViewModel;

using Syritia.Components;

namespace BelneVel.Technology.Controls
{
    /// <summary>
    /// Represents a class that supports showing text in a tool top window for a given element.
    /// </summary>
    public static class ToolTip
    {
        /// <summary>
        /// Every Text change goes to OnTextChanged, which wires or unwires the click handler.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached(
              "Text",
              typeof(string),
              typeof(ToolTip),
              new PropertyMetadata(OnTextChanged));

        /// <summary>
        /// Open flag kept per element. The key is private, so only this class can set it.
        /// </summary>
        private static readonly DependencyPropertyKey IsOpenPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "IsOpen",
            typeof(bool),
            typeof(ToolTip),
            new PropertyMetadata(false, OnIsOpenChanged));

        /// <summary>
        /// Kept once a non-null value is found, then shared by every element that uses this
        /// tooltip.
        /// </summary>
        private static IServiceProvider serviceProvider;
        private static IPopupManager popupManager;

        private static UIElement extendedUIElement;

        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static void SetText(UIElement element, string value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // Skips the write when the local value already equals the new text.
            if (!string.Equals(element.ReadLocalValue(TextProperty) as string, value))
            {
                element.SetValue(TextProperty, value);
            }
        }

        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static string GetText(UIElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (string)element.GetValue(TextProperty);
        }

        private static void OnTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;

            if (element == null)
            {
                return;
            }

            System.Windows.Input.MouseButtonEventHandler callback = OnMouseLeftButtonDown;

            // Removing the handler first keeps an element from getting it twice when its Text
            // changes again.
            element.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, callback);
            // The most recently changed or clicked element is where the service provider search
            // starts, but only until a provider is found.
            extendedUIElement = element;

            if (!string.IsNullOrEmpty((string)e.NewValue))
            {
                // With handledEventsToo set to true, the handler runs even after another handler
                // marked the event handled. Null or empty Text leaves the handler removed.
                element.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, callback, true);
            }
        }

        private static void OnIsOpenChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // currently intentionally left empty
        }

        private static void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            extendedUIElement = sender as UIElement;

            if (TryOpenToolTipForControl(sender as UIElement))
            {
                // Marked handled only after an open or close, so the element itself does not also
                // process that click.
                e.Handled = true;
            }
        }

        private static bool TryOpenToolTipForControl(UIElement element)
        {
            if (PopupManager == null)
            {
                return false;
            }

            if (element == null)
            {
                return false;
            }

            // Works as a toggle: a closed element opens its tooltip, and a click while it is open
            // closes the popup instead.
            if (!(bool)element.GetValue(IsOpenPropertyKey.DependencyProperty))
            {
                element.SetValue(IsOpenPropertyKey, true);

                // The element is passed as caller data so that the callback can reset that
                // element's own flag.
                PopupManager.OpenTooltipPopup(
                   new WPFInputControl(element),
                   GetText(element),
                   false,
                   InternalPopupCallback,
                   element);
            }
            else
            {
                // The flag stays set here. Only InternalPopupCallback clears it.
                PopupManager.CloseAnyPopup();
            }

            return true;
        }

        private static void InternalPopupCallback(PopupEvent popupEvent, object callerData, object result)
        {
            // Only Closed resets the flag. Other popup events are ignored.
            if (popupEvent == PopupEvent.Closed)
            {
                (callerData as UIElement)?.SetValue(IsOpenPropertyKey, false);
            }
        }

        private static IPopupManager PopupManager
        {
            get
            {
                if (popupManager != null)
                {
                    return popupManager;
                }

                // The lookup goes through ServiceProvider, so a view must already have been found
                // above an element.
                popupManager = ServiceProvider.GetService(typeof(IPopupManager)) as IPopupManager;

                if (popupManager == null)
                {
                    // A provider that has no IPopupManager is treated as an error rather than
                    // ignored.
                    throw new ServiceNotFoundException("IPopupManager");
                }

                return popupManager;
            }
        }

        private static IServiceProvider ServiceProvider
        {
            get
            {
                // Retried on each access while null, so a later element inside a view can still
                // supply the provider.
                if (serviceProvider == null)
                {
                    serviceProvider = FindServiceProvider(extendedUIElement);
                }

                return serviceProvider;
            }
        }

        /// <summary>
        /// Finds the service provider by looking up the visual tree for any <see cref="WPFViewBase"/>.
        /// </summary>
        /// <param name="element">Dependency object to start looking for service provider from.</param>
        /// <returns><see cref="IServiceProvider"/> bsed on any <see cref="WPFViewBase"/> if the view could be found.</returns>
        private static IServiceProvider FindServiceProvider(DependencyObject element)
        {
            // Walks visual parents. The first WPFViewBase found supplies the provider, and
            // reaching the root without one returns null.
            while (element != null)
            {
                WPFViewBase view = element as WPFViewBase;
                if (view == null)
                {
                    element = System.Windows.Media.VisualTreeHelper.GetParent(element);
                }
                else
                {
                    return view.ServiceProvider;
                }
            }

            return null;
        }
    }
}
