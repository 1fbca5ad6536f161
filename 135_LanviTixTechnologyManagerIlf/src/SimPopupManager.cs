/*
 * Provides a small WPF popup manager, exported through MEF, that only supports list popups.
 * OpenPopup shows a ListBox filled from the "Items" parameter inside a Popup. Choosing an entry
 * stores its index and closes the popup, and closing calls the stored callback with
 * PopupEvent.Closed and that index. The manager tracks at most one popup at a time. The keyboard,
 * tooltip and list-selector entry points show nothing.
 */
namespace LanviTix.TechnologyManager.Ilf
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using BelneVel.Common.ApplicationServices;
  using BelneVel.Common.ApplicationServices.FloatingDisplays;
  using BelneVel.Common.ApplicationServices.Popups;
  using BelneVel.Common.ApplicationServices.SystemEvents;

  [Export(typeof(IPopupManager))]
  public class SimPopupManager : IPopupManager, IFloatingDisplayProvider
  {
    #region Fields (2)

    private Popup popup;

    /// <summary>
    /// Index of the last selection, reported to the callback when the popup closes.
    /// </summary>
    private int result;

    #endregion Fields

    #region Events and Delegates (1)

    public event EventHandler<LowLevelMouseClickEventArgs> ContentAreaClicked;

    #endregion Events and Delegates

    #region Properties (7)

    internal PopupCallback Callback { get; private set; }

    public bool IsAnyPopupOpen
    {
      get
      {
        return this.popup != null && this.popup.IsOpen;
      }
    }

    public bool IsMousePositionInPopup
    {
      get
      {
        return false;
      }
    }

    public IFloatingDisplay OpenPopupDisplay
    {
      get
      {
        return null;
      }
    }

    public object OpenPopupCallerData { get; private set; }

    public IInputControl OpenPopupInputControl { get; private set; }

    public string OpenPopupName { get; private set; }

    #endregion Properties

    #region Methods (12)

    public void CloseAnyPopup()
    {
      // The callback and popup are captured and the callback cleared before invoking it. A
      // callback that calls CloseAnyPopup again therefore finds no callback and cannot be invoked
      // twice.
      var callback = this.Callback;
      var popup = this.popup;
      this.Callback = null;
      callback?.Invoke(PopupEvent.Closed, this.OpenPopupCallerData, this.result);

      if (popup != null)
      {
        popup.IsOpen = false;
        // State is reset only if the callback did not open another popup, so a popup opened from
        // inside the callback stays tracked.
        if (this.popup == popup)
        {
          this.popup = null;
          this.OpenPopupName = null;
          this.Callback = null;
          this.OpenPopupCallerData = null;
        }
      }
    }

    public bool IsPopupAvailable(string name)
    {
      return true;
    }

    public void OpenListSelectorPopup(IInputControl relatedCtrl, object[] items, int selectedItemIndex, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
    {
    }

    public void OpenPopup(string name, IInputControl inputCtrl, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      // If the same popup name is already open for the same caller data (compared by reference),
      // the call does nothing.
      if (this.IsAnyPopupOpen && name == this.OpenPopupName && this.OpenPopupCallerData == callerData)
      {
        // Gleiches Popup...
        return;
      }

      // Any other open popup is closed first, which fires its Closed callback before the new popup
      // is set up.
      this.CloseAnyPopup();
      this.OpenPopupInternal(name, inputCtrl, parameterMap, callback, callerData);
    }

    public void OpenPopupKeyboard(PopupKeyboardTypes type, IInputControl editCtrl, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
    {
    }

    public void OpenTooltipPopup(IInputControl relatedCtrl, string tooltipText, bool observeBounds, PopupCallback callback, object callerData)
    {
    }

    public void OpenTooltipPopup(Rect releatedArea, string tooltipText, PopupCallback callback, object callerData)
    {
    }

    protected virtual void OnContentAreaClicked(LowLevelMouseClickEventArgs e)
    {
      this.ContentAreaClicked?.Invoke(this, e);
    }

    private void OnLostFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
    }

    private void OnLostFocus2(object sender, RoutedEventArgs e)
    {
    }

    private void OpenPopupInternal(string name, IInputControl inputCtrl, IDictionary<string, object> parameterMap, PopupCallback callback, object callerData)
    {
      // Without an "Items" entry nothing opens and no name or callback is stored, but the earlier
      // popup has already been closed by then.
      if (!parameterMap.TryGetValue("Items", out var itemsParam))
      {
        return;
      }

      this.OpenPopupName = name;
      this.OpenPopupInputControl = inputCtrl;
      this.Callback = callback;
      this.OpenPopupCallerData = callerData;

      // Items that are not an IList<string> become null, which shows an empty list.
      var items = itemsParam as IList<string>;

      var listBox = new ListBox()
      {
        ItemsSource = items,            
      };

      listBox.SelectionChanged += this.OnSelectionChanged;

      this.popup = new Popup()
      {
        MinWidth = 150,
        Child = listBox,
        PlacementTarget = (inputCtrl as WPFInputControl)?.Control,
        IsOpen = true
      };

      this.popup.LostKeyboardFocus += this.OnLostFocus;
      this.popup.LostFocus += this.OnLostFocus2;
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var listBox = (ListBox)sender;
      // SelectedIndex is -1 when the selection is cleared, and that value is still reported on
      // close.
      this.result = listBox.SelectedIndex;
      this.CloseAnyPopup();
    }

    #endregion Methods
  }
}
