/*
 * Turns the packages found at a source into update instructions for job files and decides the
 * condition string under which each instruction applies. Per-source settings in
 * UpdateInstructionBuildingData override the job-wide defaults in JobBuildingData field by field.
 * A null condition means the instruction has no version guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Update.Core;

namespace BelneVel.Update.PackageUtils
{
    partial class PackageBuildingLogic
    {
        /// <summary>
        /// Builds the condition for a package built into a scatter package, derived from the
        /// package-level flags.
        /// </summary>
        private string CreateCondition(PackageBuildingData packageBuildingData, ILazyPackage package)
        {
            if (packageBuildingData.InstallationAction == InstallationAction.Uninstall)
            {
                // Force drops the version guard entirely. Otherwise an uninstall only runs when
                // the installed version equals this package's version, e.g. "InstalledVersion ==
                // '1.2.0'".
                if (packageBuildingData.ForceInstallation)
                {
                    return null;
                }
                return "InstalledVersion == '" + package.PackageVersion + "'";
            }

            if (packageBuildingData.ForceInstallation && packageBuildingData.UpgradeOnly)
            {
                // The default hook throws; if an override returns instead, Force wins below.
                OnPackageConditionCreationFailed();
            }

            if (packageBuildingData.ForceInstallation)
            {
                return null;
            }
            if (packageBuildingData.UpgradeOnly)
            {
                // With version 2.1.0 this yields "IsInstalled AND (InstalledVersion < '2.1.0')",
                // so only older existing installations are upgraded.
                return "IsInstalled AND (InstalledVersion < '" + package.PackageVersion + "')";
            }
            // By default the package installs whenever the installed version differs from this
            // package's version.
            return "InstalledVersion <> '" + package.PackageVersion + "'";
        }

        /// <summary>
        /// Builds the condition for an install instruction in a job file. The rules match the
        /// package variant, except that inequality is written "!=" in XML job files and "&lt;&gt;"
        /// otherwise.
        /// </summary>
        private string CreateCondition(bool force, bool upgradeOnly, JobFileFormat jobFileFormat,
                                       ILazyPackage package)
        {
            if (force & upgradeOnly)
            {
                OnJobConditionCreationFailed();
            }

            if (force)
            {
                return null;
            }
            if (upgradeOnly)
            {
                return "IsInstalled AND (InstalledVersion < '" + package.PackageVersion + "')";
            }
            if (jobFileFormat == JobFileFormat.Xml)
            {
                return "InstalledVersion != '" + package.PackageVersion + "'";
            }
            return "InstalledVersion <> '" + package.PackageVersion + "'";
        }

        /// <summary>
        /// Builds one instruction for each existing package found at the source path. Install
        /// instructions carry a checksum of the package file and a source path that is either
        /// absolute or relative to the job file's directory. Uninstall instructions are created
        /// without an UpdatePackage.
        /// </summary>
        private List<IUpdateInstruction> CreateInstructionsForExistingPackages(
                UpdateInstructionBuildingData instructionData,
                string jobFileDirectory,
                JobBuildingData buildingData)
        {
            var instructions = new List<IUpdateInstruction>();
            var packages = this.GetPackagesToCreate(instructionData);

            foreach (var package in packages)
            {
                Logger.Info("Adding package " + package.PackageName + " " + package.PackageVersion + ".");

                // Each setting falls back to the job-wide value only when the source leaves it
                // null.
                var action = instructionData.DesiredAction ?? buildingData.DesiredAction;
                var errorBehaviour = instructionData.ErrorBehaviour ?? buildingData.ErrorBehaviour;
                var restartBehaviour = instructionData.RestartBehaviour ?? buildingData.RestartBehaviour;
                var relativePath = instructionData.UseRelativePath ?? buildingData.RelativePathes;

                switch (action)
                {
                    case InstallationAction.Install:
                        {
                            var checksumType = instructionData.ChecksumType ?? buildingData.ChecksumType;
                            var checksum = ComputeChecksum(package.PackagePath, checksumType);
                            var strategy = instructionData.UpgradeStrategy ?? buildingData.UpgradeStrategy;

                            var force = instructionData.Force ?? buildingData.Force;
                            var upgradeOnly = instructionData.UpgradeOnly ?? buildingData.UpgradeOnly;
                            var condition = this.CreateCondition(force, upgradeOnly, buildingData.Format, package);

                            // Relative paths let the job file and its packages move together: a
                            // job directory C:\jobs and a package C:\jobs\pkgs\a.msi give
                            // "pkgs\a.msi".
                            var source = relativePath
                                ? GetRelativePath(jobFileDirectory, System.IO.Path.GetFullPath(package.PackagePath))
                                : System.IO.Path.GetFullPath(package.PackagePath);

                            var updatePackage = new UpdatePackage(package.PackageVersion, source, package.PackageFormat, checksumType, checksum);

                            var updateInstruction = UpdateInstruction.CreateInstalledInstruction(
                                package.PackageName, package.PackageType, condition,
                                strategy, errorBehaviour, restartBehaviour, updatePackage);

                            updateInstruction = OnInstructionCreated(instructionData, updateInstruction);
                            instructions.Add(updateInstruction);
                            break;
                        }
                    case InstallationAction.Uninstall:
                        {
                            // Only the job-wide Force flag is consulted here, and UpgradeOnly
                            // plays no part in uninstalls.
                            var condition = buildingData.Force
                                                ? null
                                                : "InstalledVersion == '" + package.PackageVersion + "'";

                            var updateInstruction = UpdateInstruction.CreateUninstallInstruction(
                                    package.PackageName, package.PackageType, condition, errorBehaviour, restartBehaviour);

                            updateInstruction = OnInstructionCreated(instructionData, updateInstruction);
                            instructions.Add(updateInstruction);
                            break;
                        }
                    default:
                        // Actions other than Install and Uninstall are rejected.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return instructions;
        }

        /// <summary>
        /// Keeps only packages reported with CreationRequired set to false, so nothing is built
        /// into a staging directory on this path, unlike the scatter-package path.
        /// </summary>
        private IEnumerable<ILazyPackage> GetPackagesToCreate(
                UpdateInstructionBuildingData instructionData)
        {
            return PackageProviders.GetPackages(this.packageProviders, instructionData.SourcePath)
                                   .Where(package => package.CreationRequired == false);
        }

        /// <summary>
        /// Extension point called for every created instruction, whether install or uninstall. The
        /// returned instruction is the one stored, so an override may replace it.
        /// </summary>
        protected virtual IUpdateInstruction OnInstructionCreated(UpdateInstructionBuildingData source,
                                                                  IUpdateInstruction instruction)
        {
            return instruction;
        }
    }
}
