/*
 * Lists installation states, including checking, question, skip, error and completion values.
 */
namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    public enum InstallationState
    {
        /// <summary>
        /// Pending is explicitly zero, so it is the default value of an unset field.
        /// </summary>
        Pending = 0,
        Checking,
        ConsistencyError,
        Skipped,
        AlreadyInstalled,
        QuestionUpdatePackage,
        QuestionRemoveDependencies,
        Installing,
        InstallationError,
        Installed,
        None
    }
}
