/*
 * Turns option-profile loading events into log entries by filling a fixed message pattern with the
 * caller's arguments and passing the text to the injected logger. Each public method picks one
 * pattern and a level: the cannot-be-found and cannot-be-loaded cases go to Error, the rest to
 * Debug. All formatting goes through GetMessage.
 */
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.OptionHandling.OptionProfileLoader.Logger;
using Landalia.Logging;
using System;

namespace WorkVisual.ScriptRunner
{
  public  class ScriptRunnerDebugLogger : IProfileLoadDebugLogger
  {

    /// <summary>
    /// Patterns are filled by position, so callers must pass arguments in placeholder order; this
    /// one needs a single argument, the profile name.
    /// </summary>
    private static readonly string LegacyProfileCannotBeLoaded =
      "The profile '{0}' is legacy. At first run legacy profiles cannot be loaded so the Default profile will be loaded.";

    private static readonly string RecoveryProfileCreationLog =
      "Recovery option profile '{0}' has been created.";

    /// <summary>
    /// Needs two arguments, {0} then {1}; for example ("A", "dir") gives "Starting script runner
    /// with option profile A from: dir".
    /// </summary>
    private static readonly string OptionProfileLoading =
      "Starting script runner with option profile {0} from: {1}";

    private static readonly string DefaultOptionProfileLoading =
      "Starting script runner with default option profile from: {0}";

    private static readonly string ProfileCannotBeLoaded =
      "Option profile \"{0}\" was not found." + "Loading default profile from {1}";

    private static readonly string ProfileCannotBeFound =
      "The option profile {0} cannot be found at: {1}";

    private readonly ILogger logger;

    /// <summary>
    /// Rejecting a null logger here means no log method can fail later on a null field.
    /// </summary>
    public ScriptRunnerDebugLogger([NotNull] ILogger logger)
    {
      if (logger == null)
      {
        throw new ArgumentNullException(nameof(logger));
      }

      this.logger = logger;
    }

    public void LogProfileCannotBeFound(params string[] logArgs)
    {
      this.logger.Error(ScriptRunnerDebugLogger.GetMessage(ScriptRunnerDebugLogger.ProfileCannotBeFound, logArgs));
    }

    public void LogRecoveryProfileCreation(params string[] logArgs)
    {
      this.logger.Debug(ScriptRunnerDebugLogger.GetMessage(ScriptRunnerDebugLogger.RecoveryProfileCreationLog, logArgs));
    }

    public void LogLegacyPreviouslyActiveProfileCannotBeFound(params string[] logArgs)
    {
      this.logger.Debug(ScriptRunnerDebugLogger.GetMessage(ScriptRunnerDebugLogger.LegacyProfileCannotBeLoaded, logArgs));
    }

    public void LogOptionProfileLoading(params string[] logArgs)
    {
      this.logger.Debug(ScriptRunnerDebugLogger.GetMessage(ScriptRunnerDebugLogger.OptionProfileLoading, logArgs));
    }

    public void LogDefaultOptionProfileLoading(params string[] logArgs)
    {
      this.logger.Debug(ScriptRunnerDebugLogger.GetMessage(ScriptRunnerDebugLogger.DefaultOptionProfileLoading, logArgs));
    }

    public void LogProfileCannotBeLoaded(params string[] logArgs)
    {
      this.logger.Error(ScriptRunnerDebugLogger.GetMessage(ScriptRunnerDebugLogger.ProfileCannotBeLoaded, logArgs));
    }

    /// <summary>
    /// The string array binds directly as string.Format's object array, so each element fills the
    /// placeholder of its index; fewer elements than placeholders throws FormatException, and extra
    /// elements are ignored.
    /// </summary>
    private static string GetMessage(string pattern, params string[] logArgs)
    {
      return string.Format(pattern, logArgs);
    }
  }
}
