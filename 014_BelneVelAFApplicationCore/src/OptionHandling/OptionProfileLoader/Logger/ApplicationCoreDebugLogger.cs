/*
 * Turns profile-loading events into informational trace entries. Each public Log method picks one
 * fixed pattern, fills its numbered placeholders from the caller's string arguments through
 * GetMessage, and writes the text with TraceInformation on the TraceSource given to the
 * constructor. The logger holds no state besides that source, so calls may come in any order.
 * Whether an entry appears, and where, depends on that source's switch and listeners.
 */
using JetBrains.Annotations;
using System;
using System.Diagnostics;

namespace BelneVel.AFApplicationCore.OptionHandling.OptionProfileLoader.Logger
{
  public class ApplicationCoreDebugLogger : IProfileLoadDebugLogger
  {
    public ApplicationCoreDebugLogger([NotNull] TraceSource loggerTraceSource)
    {
      this.loggerTraceSource = loggerTraceSource ?? throw new ArgumentNullException(nameof(loggerTraceSource));
    }

    public void LogLegacyPreviouslyActiveProfileCannotBeFound(params string[] logArgs)
    {
      this.loggerTraceSource.TraceInformation(GetMessage(LegacyProfileCannotBeLoaded, logArgs));
    }

    public void LogProfileCannotBeFound(params string[] logArgs)
    {
      this.loggerTraceSource.TraceInformation(GetMessage(ProfileCannotBeFound, logArgs));
    }

    public void LogRecoveryProfileCreation(params string[] logArgs)
    {
      this.loggerTraceSource.TraceInformation(GetMessage(RecoveryProfileCreationLog, logArgs));
    }

    public void LogOptionProfileLoading(params string[] logArgs)
    {
      this.loggerTraceSource.TraceInformation(GetMessage(OptionProfileLoading, logArgs));
    }

    public void LogDefaultOptionProfileLoading(params string[] logArgs)
    {
      this.loggerTraceSource.TraceInformation(GetMessage(DefaultOptionProfileLoading, logArgs));
    }

    public void LogProfileCannotBeLoaded(params string[] logArgs)
    {
      this.loggerTraceSource.TraceInformation(GetMessage(ProfileCannotBeLoaded, logArgs));
    }

    /// <summary>
    /// A string[] converts to object[] by array covariance, so string.Format takes each element as
    /// its own argument. Too few arguments for a pattern's placeholders makes Format throw
    /// FormatException, and extra ones are ignored.
    /// </summary>
    private static string GetMessage(string pattern, params string[] logArgs)
    {
      return string.Format(pattern, logArgs);
    }

    private readonly TraceSource loggerTraceSource;

    private static readonly string DefaultOptionProfileLoading = "Loading default option profile from: {0}";

    private static readonly string LegacyProfileCannotBeLoaded = "The profile '{0}' is legacy. At first run legacy profiles cannot be loaded so the Default profile will be loaded.";

    /// <summary>
    /// Needs two arguments, name then path: ("A", "p") gives "Loading option profile 'A' from: p".
    /// </summary>
    private static readonly string OptionProfileLoading = "Loading option profile '{0}' from: {1}";

    private static readonly string ProfileCannotBeFound = "The option profile '{0}' cannot be found at: {1}";

    private static readonly string ProfileCannotBeLoaded = "Option profile '{0}' was not found. Loading default profile from {1}";

    private static readonly string RecoveryProfileCreationLog = "Recovery option profile '{0}' has been created.";
  }
}
