/*
 * Receives one call per profile-loading event. Each takes its message arguments as a params string
 * array whose order must match the implementation's placeholders.
 */
namespace BelneVel.AFApplicationCore.OptionHandling.OptionProfileLoader.Logger
{
  public interface IProfileLoadDebugLogger
  {
    void LogDefaultOptionProfileLoading(params string[] logArgs);

    void LogLegacyPreviouslyActiveProfileCannotBeFound(params string[] logArgs);

    void LogOptionProfileLoading(params string[] logArgs);

    void LogProfileCannotBeFound(params string[] logArgs);

    void LogProfileCannotBeLoaded(params string[] logArgs);

    void LogRecoveryProfileCreation(params string[] logArgs);
  }
}
