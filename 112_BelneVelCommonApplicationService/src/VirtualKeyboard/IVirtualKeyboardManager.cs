namespace BelneVel.Common.ApplicationServices.VirtualKeyboard {
  /// <summary>
  /// Manages the virtual keyboards of the application.
  /// </summary>
  public interface IVirtualKeyboardManager {
    /// <summary>
    /// Gets whether a keyboard supplied by a plug-in is open.
    /// </summary>
    bool IsAnyPlugInKeyboardOpen { get; }
  }
}
