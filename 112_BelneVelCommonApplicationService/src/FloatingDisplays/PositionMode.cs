namespace BelneVel.Common.ApplicationServices.FloatingDisplays {
  /// <summary>
  /// Aligned is explicitly 0 and is the default value; later members number on from 1, so inserting
  /// one shifts all after it.
  /// </summary>
  public enum PositionMode {
    /// <summary>
    /// Popup is displayed with size and position as specified (without extent modifications)
    /// </summary>
    Aligned = 0,

    /// <summary>
    /// Popup is displayed in given fixed Bounds
    /// </summary>
    Fixed,

    /// <summary>
    /// Popup is displayed close to client area of a given control
    /// </summary>
    CloseToArea,

    /// <summary>
    /// Popup is displayed close to control bounds
    /// </summary>
    CloseToControl,

    /// <summary>
    /// Popup is displayed close to the display.
    /// </summary>
    CloseToDisplay,

    /// <summary>
    /// Popup is displayed close to the visible region of a view.
    /// </summary>
    CloseToViewRegion,
  }
}
