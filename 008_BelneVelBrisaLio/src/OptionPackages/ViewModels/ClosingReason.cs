/*
 * Reasons passed to the profile manager's close check, separating restart from no-restart cases.
 */
namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    public enum ClosingReason
    {
        AddRemoveOptions,
        ChangeProfileRestart,
        ChangeProfileNoRestart,
        ActivateUiRestart,
        ActivateSystemRestart
    }
}
