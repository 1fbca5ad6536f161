/*
 * Read-only view of one update instruction: what to install (package name, type, format, version),
 * where to download it and how to verify it by checksum. It also holds the condition, the desired
 * action and how errors, restarts and upgrades are handled, and its package may be null.
 */
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    /// <summary>
    /// wrapper interface arround IUpdateInstruction with IPackage.
    /// </summary>
    public interface IInstruction
    {
        string Checksum { get; }

        ChecksumType ChecksumType { get; }

        string Condition { get; }

        InstallationAction DesiredAction { get; }

        string DownloadUrl { get; }

        ErrorBehaviour ErrorBehaviour { get; }

        RestartBehaviour RestartBehaviour { get; }

        [CanBeNull]
        IPackage Package { get; }

        string PackageFormat { get; }

        string PackageName { get; }

        string PackageType { get; }

        UpgradeStrategy UpgradeStrategy { get; }

        string Version { get; }
    }
}
