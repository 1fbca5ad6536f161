using System.Windows;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays.Implementation {
  /// <summary>
  /// Defined by PopupRootWindow and PopupRootWPFWindow which are used to host any popup.
  /// </summary>
  internal interface IPopupRoot {
    /// <summary>
    /// Write-only: the owner is assigned, never read back through this interface.
    /// </summary>
    Window Owner { set; }

    PopupControl PopupControl { get; }

    void Open();

    void Close();

    void SetSizeAndLocation(UIElement relativeTo, Rect location);
  }
}
