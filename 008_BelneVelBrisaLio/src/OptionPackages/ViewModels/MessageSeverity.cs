/*
 * Message severities with fixed numeric values; Progress, being zero, is the default.
 */
namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    public enum MessageSeverity
    {
        Progress = 0,
        Error = 1,
        Success = 2,
        Warning = 3,
        None = 4
    }
}
