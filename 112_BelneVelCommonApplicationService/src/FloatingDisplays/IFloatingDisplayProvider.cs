/*
 * Exposes the popup that is open and whether the mouse is inside it. It can close any open popup
 * and reports clicks on the content area as low-level mouse events.
 */
using System;
using System.Windows;

using BelneVel.Common.ApplicationServices.SystemEvents;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays {
  public interface IFloatingDisplayProvider {
    Boolean IsAnyPopupOpen { get; }
    IFloatingDisplay OpenPopupDisplay { get; }
    Boolean IsMousePositionInPopup { get; }

    void CloseAnyPopup();

    event EventHandler<LowLevelMouseClickEventArgs> ContentAreaClicked;
  }
}
