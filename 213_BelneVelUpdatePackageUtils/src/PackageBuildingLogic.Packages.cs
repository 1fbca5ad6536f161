/*
 * Produces the instructions for a scatter package. Each package recognised by a provider writes
 * its file into the staging directory, and an instruction then describes that file.
 */
using System.Collections.Generic;

using BelneVel.Update.Core;

namespace BelneVel.Update.PackageUtils
{
    partial class PackageBuildingLogic
    {
        /// <summary>
        ///     Build package for singular source path
        /// </summary>
        private List<IUpdateInstruction> CreatePackagesForScatterPackage(string source,
                                                                         PackageBuildingData packageBuildingData)
        {
            var updateInstructions = new List<IUpdateInstruction>();
            foreach (var package in PackageProviders.GetPackages(this.packageProviders, source,
                                                                 packageBuildingData.PackageBuildingDirectory))
            {
                Logger.Info("Adding package " + package.PackageName + " " + package.PackageVersion);
                // Create returns the path of the written file, and the checksum is computed over
                // that file so it matches what is later zipped.
                var fileName = package.Create(packageBuildingData.PackageBuildingDirectory);
                var packageFileChecksum = ComputeChecksum(fileName, packageBuildingData.ChecksumType);
                var condition = CreateCondition(packageBuildingData, package);
                // The package is referenced by PackageFileName rather than by the staged file
                // path, which is deleted after zipping.
                var updatePackage = new UpdatePackage(package.PackageVersion, package.PackageFileName,
                                                      package.PackageFormat, packageBuildingData.ChecksumType,
                                                      packageFileChecksum);
                // The action, strategy and behaviours all come from packageBuildingData, so every
                // instruction in one scatter package shares them; only the version in the
                // condition varies.
                var updateInstruction = new UpdateInstruction(package.PackageName,
                                                              package.PackageType,
                                                              packageBuildingData.InstallationAction,
                                                              condition,
                                                              packageBuildingData.UpgradeStrategy,
                                                              packageBuildingData.ErrorBehaviour,
                                                              packageBuildingData.RestartBehaviour,
                                                              updatePackage);
                updateInstructions.Add(updateInstruction);
            }
            return updateInstructions;
        }
    }
}
