/*
 * Hosts a list-selection popup in WPF for callers that need one; only OpenPopup and CloseAnyPopup
 * do any work, and the keyboard, list selector and tooltip methods do nothing. OpenPopup closes
 * whatever is open, records the name, input control, callback and caller data, and shows a ListBox
 * built from the "Items" entry in a Popup. Picking an item stores its index and closes the popup.
 * Closing passes PopupEvent.Closed, the caller data and the stored index to the callback, then
 * clears all state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BelneVel.Common.ApplicationServices.Popups;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.ApplicationServices.FloatingDisplays;
using BelneVel.Common.ApplicationServices.SystemEvents;

namespace BelneVel.Technology
{
    public class WorkVisualPopupManager : IPopupManager, IFloatingDisplayProvider
    {
        #region Popups

        /// <summary>
        /// The single open popup; null when none is open.
        /// </summary>
        private Popup popup;
        /// <summary>
        /// Boxed index handed to the callback on close; set from the "SelectedIndex" parameter or
        /// from a selection in the list, and null otherwise.
        /// </summary>
        private object selectedIndex;

        public bool IsAnyPopupOpen
        {
            get { return popup != null && popup.IsOpen; }
        }

        public IFloatingDisplay OpenPopupDisplay { get { return null; } }
        public bool IsMousePositionInPopup { get { return false; } }

        public event EventHandler<LowLevelMouseClickEventArgs> ContentAreaClicked;

        /// <summary>
        /// The callback is invoked even when no popup is open. Exceptions from it are logged and
        /// swallowed so the popup still closes. State is cleared only when a popup exists.
        /// </summary>
        public void CloseAnyPopup()
        {
            try
            {
                if (Callback != null)
                    Callback(PopupEvent.Closed, OpenPopupCallerData, selectedIndex);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex, "Error closing inline form popup.");
            }

            if (popup != null)
            {
                popup.IsOpen = false;
                popup = null;
                selectedIndex = null;
                OpenPopupName = null;
                Callback = null;
                OpenPopupCallerData = null;
            }
        }

        public bool IsPopupAvailable(string name)
        {
            return true;
        }

        public string OpenPopupName { get; private set; }

        public IInputControl OpenPopupInputControl { get; private set; }

        public object OpenPopupCallerData { get; private set; }

        public void OpenPopup(string name, IInputControl inputCtrl, IDictionary<string, object> parameterMap, PopupCallback callback,
            object callerData)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Same name and the same caller data reference leave the open popup untouched.
            if (IsAnyPopupOpen && name == OpenPopupName && OpenPopupCallerData == callerData)
                return; // If our popups are open and the name is still the same, do not close and reopen it 

            // Close any open popups
            CloseAnyPopup();

            OpenPopupInternal(name, inputCtrl, parameterMap, callback, callerData);
        }

        public void OpenPopupKeyboard(PopupKeyboardTypes type, IInputControl editCtrl, IDictionary<string, object> parameterMap,
            PopupCallback callback, object callerData)
        {
        }

        public void OpenListSelectorPopup(IInputControl relatedCtrl, object[] items, int selectedItemIndex,
            IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
        {
        }

        public void OpenTooltipPopup(IInputControl relatedCtrl, string tooltipText, bool observeBounds, PopupCallback callback,
            object callerData)
        {
        }

        public void OpenTooltipPopup(Rect releatedArea, string tooltipText, PopupCallback callback, object callerData)
        {
        }

        #endregion


        #region Private Methods

        private void OpenPopupInternal(string name, IInputControl inputCtrl, IDictionary<string, object> parameterMap, PopupCallback callback,
            object callerData)
        {
            object items;
            object selIndex;
            // Without an "Items" entry nothing opens and no state is recorded; items that are not
            // an IList<string> leave the list empty.
            if ((parameterMap.TryGetValue("Items", out items)))
            {
                OpenPopupName = name;
                OpenPopupInputControl = inputCtrl;
                Callback = callback;
                OpenPopupCallerData = callerData;
                var lb = new ListBox {ItemsSource = items as IList<string>};
                lb.SelectionChanged += OnSelectionChanged;
                if (parameterMap.TryGetValue("SelectedIndex", out selIndex))
                {
                    // Only a boxed int is taken; it is returned on close but not applied to the
                    // list box's own selection.
                    if (selIndex is int)
                    {
                        selectedIndex = (int)selIndex;
                    }
                }
                // PlacementTarget is null when the input control is not a WPFInputControl.
                popup = new Popup
                {
                    MinWidth = 150,
                    Child = lb,
                    PlacementTarget = (inputCtrl as WPFInputControl)?.Control,
                    IsOpen = true,
                };
            }
        }

        /// <summary>
        /// Any selection change records the new index and closes the popup at once, so one pick
        /// ends the popup.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox != null)
            {
                selectedIndex = listBox.SelectedIndex;
            }
            CloseAnyPopup();
        }

        #endregion

        /// <summary>
        /// Set while a popup is open and cleared by CloseAnyPopup.
        /// </summary>
        internal PopupCallback Callback { get; private set; }
    }
}
