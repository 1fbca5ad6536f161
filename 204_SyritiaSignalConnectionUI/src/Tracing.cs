using System.Diagnostics;

namespace Syritia.SignalConnection.UI
{
  /// <summary>
  /// Holds the shared trace source; the private constructor prevents instances.
  /// </summary>
  class Tracing
  {
    private Tracing()
    {
    }

    /// <summary>
    /// The tracesource used by the signal connection UI.
    /// </summary>
    internal static TraceSource SyritiaSignalConnectionUIImpl = new TraceSource(
      @"Syritia.SignalConnection.UIImpl",
      SourceLevels.Error);
  }
}
