/*
 * Popup service that opens keyboards, list selectors, tool tips or named popups for an input
 * control. Each open method takes a callback and caller data. The three OpenPopup properties
 * describe the popup that is open now.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BelneVel.Common.ApplicationServices.FloatingDisplays;

namespace BelneVel.Common.ApplicationServices.Popups {
  /// <summary>
  /// Opens the configured popups (keyboards, list selectors, tool tips) for input controls; one popup at a time.
  /// </summary>
  public interface IPopupManager : IFloatingDisplayProvider {
    string OpenPopupName { get; }

    /// <summary>
    /// TouchableDevicePopupAdapter compares a newly focused control with this and opens no second
    /// keyboard for the same control.
    /// </summary>
    IInputControl OpenPopupInputControl { get; }

    object OpenPopupCallerData { get; }

    bool IsPopupAvailable(string name);

    void OpenPopup(string name, IInputControl inputCtrl, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData);

    /// <summary>
    /// The touch adapter passes the detected type here, with null map, callback and caller data.
    /// </summary>
    void OpenPopupKeyboard(PopupKeyboardTypes type, IInputControl editCtrl, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData);

    void OpenListSelectorPopup(IInputControl relatedCtrl, object[] items, int selectedItemIndex, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData);

    void OpenTooltipPopup(IInputControl relatedCtrl, string tooltipText, bool observeBounds, PopupCallback callback, object callerData);

    /// <summary>
    /// Places the tool tip by a screen area instead of by a control.
    /// </summary>
    void OpenTooltipPopup(Rect releatedArea, string tooltipText, PopupCallback callback, object callerData);
  }
}
