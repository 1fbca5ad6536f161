namespace BelneVel.Debugging
{
  /// <summary>
  /// Encapsulates all information about capabilities of the underlying interpreter.
  /// </summary>
  public class DebuggerOptions
  {
    /// <summary>
    /// Gets or sets a value indicating whether it is allowed to open editors for individual lines in the control panel.
    /// </summary>
    public bool AllowOpenEditors { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the interpreter allows scrolling on control panel.
    /// </summary>
    public bool AllowScroll { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the interpreter allows activating of editors for individual lines in the control panel.
    /// </summary>
    public bool AllowActivateEditors { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the interpreter supports the delivery of information about the current programming position (blue highlighting).
    /// </summary>
    public bool ShowProgramRunPointer { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the interpreter supports the delivery of information about the advance runner (point arrow).
    /// </summary>
    public bool ShowAdvanceRunPointer { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the interpreter supports the delivery of information about call stack.
    /// </summary>
    public bool ShowCallStack { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the debuggerServicefacade should use additional synchronization. Should be set false only when the function of the interpreter guarantees execution order of incoming events.
    /// </summary>
    public bool RequiresSynchronization { get; set; } = true;
  }
}
