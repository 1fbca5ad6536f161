/*
 * Callback for popup events, carrying the caller's data and a result.
 */
namespace BelneVel.Common.ApplicationServices.Popups {
  public delegate void PopupCallback(PopupEvent popupEvent, object callerData, object result);
}
