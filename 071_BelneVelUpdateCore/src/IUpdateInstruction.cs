/*
 * One update step: the Package and DesiredAction to apply, a Condition string, and the upgrade,
 * error and restart rules for it.
 */
namespace BelneVel.Update.Core
{
    public interface IUpdateInstruction
    {
        string PackageName { get; }

        string PackageType { get; }

        InstallationAction DesiredAction { get; }

        string Condition { get; }

        UpgradeStrategy UpgradeStrategy { get; }

        ErrorBehaviour ErrorBehaviour { get; }

        RestartBehaviour RestartBehaviour { get; }

        IUpdatePackage Package { get; }
    }
}
