using System;
using System.Windows;
using System.Windows.Input;

namespace BelneVel.Common.ApplicationServices.Popups {
  /// <summary>
  /// Popups for a touch device: when an edit control of the view gets the keyboard focus, the popup manager opens
  /// the keyboard the control asks for.
  /// </summary>
  public class TouchableDevicePopupAdapter : PopupAdapter {
    public TouchableDevicePopupAdapter(FrameworkElement view, IServiceProvider serviceProvider)
      : base(view, serviceProvider) {
      View.PreviewGotKeyboardFocus += OnPreviewGotKeyboardFocus;
    }

    protected override void Dispose(bool disposing) {
      View.PreviewGotKeyboardFocus -= OnPreviewGotKeyboardFocus;
      base.Dispose(disposing);
    }

    private void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
      var element = e.NewFocus as FrameworkElement;
      var popupManager = PopupManager;
      if (element == null || popupManager == null) {
        return;
      }

      var inputControl = new WPFInputControl(element);
      if (!inputControl.IsSuitableEditControl || inputControl.Equals(popupManager.OpenPopupInputControl)) {
        return;
      }

      var keyboardType = inputControl.DetectKeyboardType();
      if ((keyboardType & PopupKeyboardTypes.MaskType) == PopupKeyboardTypes.NoKeyboard) {
        return;
      }

      popupManager.OpenPopupKeyboard(keyboardType, inputControl, null, null, null);
    }
  }
}
