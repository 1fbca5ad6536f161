namespace BelneVel.ToolBaseManagement.ViewModel.Controls
{
  using System;
  using System.ComponentModel;

  /// <summary>
  ///   Trigger a close event.
  /// </summary>
  public interface ICloseRequest
  {
    /// <summary>
    ///   Occurs when a particial depends on the closure of an UI element but does not have access to it.
    /// </summary>
    event EventHandler<CancelEventArgs> CloseRequest;
  }
}
