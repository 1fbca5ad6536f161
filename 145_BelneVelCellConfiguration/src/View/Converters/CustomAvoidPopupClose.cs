/*
 * Provides an attached boolean property for a Popup that moves keyboard focus when a focused
 * button inside the popup becomes disabled. Setting the property hooks the popup's Opened and
 * Closed events. On each opening, the logical tree is walked for ButtonBase descendants. Their
 * IsEnabledChanged events are subscribed and recorded in a static map keyed by popup. Closing the
 * popup or clearing the property detaches those handlers and drops the map entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace BelneVel.CellConfiguration.View.Converters
{
    public class CustomAvoidPopupClose : DependencyObject
    {
        /// <summary>
        /// Defaults to false. Changes are handled by OnAvoidPopupCloseOnDisableChanged, which
        /// ignores any target that is not a Popup.
        /// </summary>
        public static readonly DependencyProperty AvoidPopupCloseOnDisableProperty = DependencyProperty.RegisterAttached("AvoidPopupCloseOnDisable",
                                                                                                                          typeof(bool),
                                                                                                                          typeof(CustomAvoidPopupClose),
                                                                                                                          new UIPropertyMetadata(false, OnAvoidPopupCloseOnDisableChanged));

        /// <summary>
        /// Shared by all popups that use the property. Each entry holds the buttons whose
        /// IsEnabledChanged handler is currently attached, so they can be detached later. The
        /// capacity of 2 is only an initial sizing hint.
        /// </summary>
        private static readonly Dictionary<Popup, IList<ButtonBase>> registeredButtons = new Dictionary<Popup, IList<ButtonBase>>(2);

        public static bool GetAvoidPopupCloseOnDisable(DependencyObject obj)
        {
            return (bool) obj.GetValue(AvoidPopupCloseOnDisableProperty);
        }

        public static void SetAvoidPopupCloseOnDisable(DependencyObject obj,
                                                       bool value)
        {
            obj.SetValue(AvoidPopupCloseOnDisableProperty, value);
        }

        private static void OnAvoidPopupCloseOnDisableChanged(DependencyObject d,
                                                              DependencyPropertyChangedEventArgs e)
        {
            var popup = d as Popup;
            if (popup == null)
            {
                return;
            }

            if ((bool) e.NewValue)
            {
                popup.Opened += OnPopupOpened;
                popup.Closed += OnPopupClosed;
            }
            else
            {
                // Button handlers are detached before the popup events, so the buttons of a popup
                // that is open at this moment don't keep a handler.
                UnRegisterButtonEvents(popup);
                popup.Opened -= OnPopupOpened;
                popup.Closed -= OnPopupClosed;
            }
        }

        private static void OnPopupClosed(object sender,
                                          System.EventArgs e)
        {
            UnRegisterButtonEvents((Popup)sender);
        }

        private static void OnPopupOpened(object sender,
                                          System.EventArgs e)
        {
            var popup = (Popup)sender;
            // Clearing any earlier registration before rescanning stops a button from being
            // subscribed twice if Opened fires again without a Closed in between. The rescan also
            // picks up buttons added since the last opening.
            UnRegisterButtonEvents(popup);
            var buttons = GetChilds<ButtonBase>((FrameworkElement)sender).ToList();
            if (buttons.Count > 0)
            {
                // Only popups that contain at least one button get a map entry.
                RegisterButtonEvents(popup, buttons);
            }
        }

        /// <summary>
        /// Lazy depth-first walk of the logical tree. Each match is yielded before its own
        /// descendants, and recursion continues only through FrameworkElement children. The
        /// starting element itself is never yielded.
        /// </summary>
        private static IEnumerable<T> GetChilds<T>(FrameworkElement element) where T : FrameworkElement
        {
            foreach (var child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is T)
                {
                    yield return (T)child;
                }

                if (child is FrameworkElement)
                {
                    foreach (var subChild in GetChilds<T>((FrameworkElement)child))
                    {
                        yield return subChild;
                    }
                }
            }
        }

        /// <summary>
        /// Climbs logical parents until one is of type T. Returns the nearest such ancestor, or
        /// null once the root is passed without a match.
        /// </summary>
        private static T GetParent<T>(DependencyObject element) where T : FrameworkElement
        {
            var parent = LogicalTreeHelper.GetParent(element);
            var result = parent as T;
            while (parent != null && result == null)
            {
                parent = LogicalTreeHelper.GetParent(parent);
                result = parent as T;
            }

            return result;
        }

        private static void RegisterButtonEvents(Popup popup,
                                                 List<ButtonBase> buttons)
        {
            // The indexer replaces any existing entry. OnPopupOpened clears the old entry first
            // through UnRegisterButtonEvents, so its handlers are detached.
            registeredButtons[popup] = buttons;
            foreach (var button in buttons)
            {
                button.IsEnabledChanged += OnButtonBaseIsEnabledChanged;
            }
        }

        private static void UnRegisterButtonEvents(Popup popup)
        {
            IList<ButtonBase> buttons;
            // A popup that was never registered, or was already cleared, is a no-op.
            if (!registeredButtons.TryGetValue(popup, out buttons))
            {
                return;
            }

            foreach (var button in buttons)
            {
                button.IsEnabledChanged -= OnButtonBaseIsEnabledChanged;
            }

            registeredButtons.Remove(popup);
        }

        /// <summary>
        /// Runs on every enable or disable of a registered button, but acts only when the button is
        /// still focused after being disabled. The replacement is the first focusable, enabled
        /// element in depth-first logical order inside the button's nearest Popup ancestor. If
        /// there is none, focus is left as it is.
        /// </summary>
        private static void OnButtonBaseIsEnabledChanged(object sender,
                                                         DependencyPropertyChangedEventArgs e)
        {
            var button = (ButtonBase)sender;
            var popup = GetParent<Popup>(button);
            if (popup == null)
            {
                return;
            }

            if (button.IsFocused && !button.IsEnabled)
            {
                var nextFocusedElement = GetChilds<FrameworkElement>(popup).FirstOrDefault(c => c.Focusable && c.IsEnabled);
                if (nextFocusedElement != null)
                {
                    nextFocusedElement.Focus();
                }
            }
        }
    }
}
