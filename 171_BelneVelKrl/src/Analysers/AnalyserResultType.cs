/*
 * Analyser message kinds; the default value 0 is Error, not None, so an unset field reads as
 * Error.
 */
namespace BelneVel.Krl.Analysers
{
    public enum AnalyserResultType
    {
        Error,
        Warning,
        Information,
        Hint,
        Suggestion,
        None
    }
}
