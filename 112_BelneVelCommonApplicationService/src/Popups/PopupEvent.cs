/*
 * Popup event kinds passed to PopupCallback.
 */
namespace BelneVel.Common.ApplicationServices.Popups {
  public enum PopupEvent {
    Opened = 0,
    Closed = 1,
    Custom = 2
  }
}
