/*
 * Builds scatter packages and job files from package sources. A scatter package is made by
 * creating each package file in a staging directory, writing a JSON job file beside them and
 * zipping the whole directory to the output path. The staging directory is then deleted whatever
 * the outcome. Job files instead reference existing packages and are written straight to the
 * requested path. Conflicts and invalid flag combinations go through protected virtual hooks,
 * whose default is to throw PackageBuildingException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

using Landalia.Logging;

using BelneVel.Update.Core;
using BelneVel.Update.Core.Cryptography;

namespace BelneVel.Update.PackageUtils
{
    public partial class PackageBuildingLogic : IPackageBuildingLogic
    {
        /// <summary>
        /// The logger is created for the runtime type, so subclasses log under their own name.
        /// </summary>
        protected readonly ILogger Logger;

        private readonly IPackageProvider[] packageProviders;

        public PackageBuildingLogic()
        {
            // Every provider from PackageProviders.All is used.
            this.packageProviders = PackageProviders.All;
            this.Logger = LoggerFactory.GetLogger(GetType());
        }

        public string BuildPackage(string source, PackageBuildingData packageBuildingData)
        {
            try
            {
                // An absolute PackageName replaces OutputDirectory, as Path.Combine does.
                var packagePath = Path.Combine(packageBuildingData.OutputDirectory, packageBuildingData.PackageName);
                if (File.Exists(packagePath) && !packageBuildingData.Overwrite)
                {
                    // The default hook throws, and the finally block still removes the staging
                    // directory.
                    OnPackageAlreadyExists(packagePath);
                }

                var updateInstructions = CreatePackagesForScatterPackage(source, packageBuildingData);
                if (!updateInstructions.Any())
                {
                    Logger.Warn("No packages could be created for " + source);
                    // Null signals that nothing was built, and no zip is written.
                    return null;
                }

                var instructionSet = new UpdateInstructionSet(updateInstructions,
                                                              packageBuildingData.StartType,
                                                              packageBuildingData.StartTime);
                // The job file is written inside the staging directory so that it becomes part of
                // the zip.
                var jobFile = GetJobFilePath(packageBuildingData);
                Logger.Debug("Creating job file '" + jobFile + "'");
                instructionSet.SaveAsJson(jobFile);

                if (File.Exists(packagePath))
                {
                    // ZipFile.CreateFromDirectory fails if the destination exists, so when
                    // overwriting is allowed the old package is deleted first, and only after the
                    // instructions were built.
                    File.Delete(packagePath);
                }

                Logger.Info("Creating the scatter package zip file.");
                // Every file in the staging directory goes into the archive, including the job
                // file and each created package.
                ZipFile.CreateFromDirectory(packageBuildingData.PackageBuildingDirectory, packagePath);
                Logger.Info($"Created package with {updateInstructions.Count} instructions at {Path.GetFullPath(packagePath)}.");
                return packagePath;
            }
            finally
            {
                // Runs on success, on an empty result and on an exception alike. Delete never
                // throws, so an original exception is not masked.
                Delete(packageBuildingData.PackageBuildingDirectory);
            }
        }

        public string BuildPackage(ICollection<string> sources, PackageBuildingData packageBuildingData)
        {
            // A single source delegates to the one-source overload so its warnings and result
            // match exactly.
            if (sources.Count == 1)
            {
                return BuildPackage(sources.First(), packageBuildingData);
            }

            try
            {
                var packagePath = Path.Combine(packageBuildingData.OutputDirectory, packageBuildingData.PackageName);
                if (File.Exists(packagePath) && !packageBuildingData.Overwrite)
                {
                    OnPackageAlreadyExists(packagePath);
                }

                var updateInstructions = new List<IUpdateInstruction>();
                foreach (var source in sources)
                {
                    // All sources share one staging directory and one set of flags. A source that
                    // yields nothing only logs a warning, and the build goes on.
                    var instructions = CreatePackagesForScatterPackage(source, packageBuildingData);
                    if (!instructions.Any())
                    {
                        Logger.Warn("No packages could be created for " + source);
                    }
                    updateInstructions.AddRange(instructions);
                }

                // The result is null only when no source produced any instruction.
                if (updateInstructions.Count == 0)
                {
                    Logger.Warn("No package found at any source.");
                    return null;
                }

                var instructionSet = new UpdateInstructionSet(updateInstructions,
                                                              packageBuildingData.StartType,
                                                              packageBuildingData.StartTime);
                var jobFile = GetJobFilePath(packageBuildingData);
                Logger.Debug("Creating job file '" + jobFile + "'");
                instructionSet.SaveAsJson(jobFile);

                if (File.Exists(packagePath))
                {
                    File.Delete(packagePath);
                }

                Logger.Info("Creating the scatter package zip file.");
                ZipFile.CreateFromDirectory(packageBuildingData.PackageBuildingDirectory, packagePath);
                Logger.Info($"Created package with {updateInstructions.Count} instructions at {Path.GetFullPath(packagePath)}.");
                return packagePath;
            }
            finally
            {
                Delete(packageBuildingData.PackageBuildingDirectory);
            }
        }

        public string BuildJobFile(ICollection<string> sources, JobBuildingData jobBuildingData)
        {
            // Each path is wrapped in UpdateInstructionBuildingData, and the array is routed to
            // the overload below.
            return BuildJobFile(sources.Select(s => new UpdateInstructionBuildingData(s)).ToArray(), jobBuildingData);
        }

        /// <summary>
        /// Puts the instructions from all sources into one job file. An existing file is replaced
        /// only when at least one instruction was found.
        /// </summary>
        public string BuildJobFile(ICollection<UpdateInstructionBuildingData> sources, JobBuildingData jobBuildingData)
        {
            if (sources.Count == 1)
            {
                return BuildJobFile(sources.First(), jobBuildingData);
            }

            var jobFile = jobBuildingData.JobFileName;
            if (File.Exists(jobFile) && !jobBuildingData.Overwrite)
            {
                OnJobAlreadyExists(jobFile);
            }

            var updateInstructions = new List<IUpdateInstruction>();

            foreach (var instructionData in sources)
            {
                // The job file's directory is the base for relative package paths for every
                // source.
                var directory = Path.GetDirectoryName(jobFile);
                var instructions = CreateInstructionsForExistingPackages(instructionData, directory, jobBuildingData);

                // A source with no packages is reported as an empty directory if it is one, and
                // otherwise as an unrecognised package; then it is skipped.
                if (instructions.Any() == false)
                {
                    if (Directory.Exists(instructionData.SourcePath))
                    {
                        Logger.Warn($"No packages found in directory {instructionData}.");
                    }
                    else
                    {
                        Logger.Warn($"Source {instructionData} is not a known package.");
                    }
                }
                updateInstructions.AddRange(instructions);
            }
            if (updateInstructions.Count == 0)
            {
                Logger.Warn("No package found at any source.");
                return null;
            }

            if (File.Exists(jobFile))
            {
                File.Delete(jobFile);
            }

            var instructionSet = new UpdateInstructionSet(updateInstructions);
            // XML is used only when requested; any other format writes JSON.
            if (jobBuildingData.Format == JobFileFormat.Xml)
            {
                instructionSet.SaveAsXml(jobFile);
            }
            else
            {
                instructionSet.SaveAsJson(jobFile);
            }

            Logger.Info($"Created job file with {updateInstructions.Count} instructions at {jobFile}.");
            return jobFile;
        }

        /// <summary>
        /// Hook for an existing job file when Overwrite is off. The default throws; an override
        /// that returns lets the build continue and later replace the file.
        /// </summary>
        protected virtual void OnJobAlreadyExists(string jobFile)
        {
            throw new PackageBuildingException("The job file " + jobFile
                                               + " already exists. Use the overwrite option to replace the existing file.");
        }

        /// <summary>
        /// Hook for a job whose Force and UpgradeOnly flags are both set. An override that returns
        /// lets Force take precedence.
        /// </summary>
        protected virtual void OnJobConditionCreationFailed()
        {
            throw new PackageBuildingException(
                "The jobs 'Force' flag and the 'UpgradeOnly' flag cannot both be set at the same time.");
        }

        /// <summary>
        /// Hook for an existing package zip when Overwrite is off. An override that returns lets
        /// the old zip be deleted and rebuilt.
        /// </summary>
        protected virtual void OnPackageAlreadyExists(string packagePath)
        {
            throw new PackageBuildingException("The package " + packagePath
                                               + " already exists. Use the overwrite option to replace the existing package.");
        }

        /// <summary>
        /// Package-level counterpart of the job condition hook, reached from CreateCondition for
        /// scatter packages.
        /// </summary>
        protected virtual void OnPackageConditionCreationFailed()
        {
            throw new PackageBuildingException(
                    "The package 'ForceInstallation' flag and the 'UpgradeOnly' flag cannot both be set at the same time.");
        }

        /// <summary>
        /// Treats a path without an extension as a directory and gives it a trailing separator, so
        /// "C:\jobs" becomes "C:\jobs\". Without the separator, MakeRelativeUri resolves against
        /// the parent and gives "jobs/pkgs/a.msi" instead of "pkgs/a.msi". A directory whose name
        /// contains a dot gets no separator.
        /// </summary>
        private static string AppendDirectorySeparatorChar(string path)
        {
            // Append a slash only if the path is a directory and does not have one.
            if (!System.IO.Path.HasExtension(path)
                && !path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                return path + System.IO.Path.DirectorySeparatorChar;
            }
            return path;
        }

        private string ComputeChecksum(
                string createdPackageFile,
                ChecksumType checksumType)
        {
            // ChecksumType.None skips opening the file and yields null.
            if (checksumType == ChecksumType.None)
            {
                Logger.Debug("No checksum was computed");
                return null;
            }

            // The stream is disposed before returning. A type other than Sha1 or Md5 falls through
            // and yields null.
            using (var packageFileStream = File.OpenRead(createdPackageFile))
            {
                if (checksumType == ChecksumType.Sha1)
                {
                    Logger.Debug("Sha1 checksum will be computed.");
                    return packageFileStream.GetSha1();
                }
                if (checksumType == ChecksumType.Md5)
                {
                    Logger.Debug("Md5 checksum will be computed.");
                    return packageFileStream.GetMd5();
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes recursively and only logs failures, because it runs in finally blocks where a
        /// thrown exception would replace the build's own result or error.
        /// </summary>
        private void Delete(string tempDirectory)
        {
            try
            {
                Logger.Debug("Deleting temp directory " + tempDirectory);
                System.IO.Directory.Delete(tempDirectory, true);
            }
            catch (Exception e)
            {
                Logger.Error("Error during clean up", e);
            }
        }

        /// <summary>
        /// Places the job file in the staging directory under JobFileName.
        /// </summary>
        private static string GetJobFilePath(PackageBuildingData packageBuildingData)
        {
            return Path.Combine(packageBuildingData.PackageBuildingDirectory,
                                packageBuildingData.JobFileName ?? "update.scatterJob");
        }

        /// <exception cref="ArgumentNullException"><paramref name="fromPath" /> or <paramref name="toPath" /> is <value>null</value>.</exception>
        private static string GetRelativePath(string fromPath, string toPath)
        {
            // An empty string is rejected with the same exception as null.
            if (string.IsNullOrEmpty(fromPath))
            {
                throw new ArgumentNullException(nameof(fromPath));
            }
            if (string.IsNullOrEmpty(toPath))
            {
                throw new ArgumentNullException(nameof(toPath));
            }

            var fromUri = new Uri(AppendDirectorySeparatorChar(fromPath));
            var toUri = new Uri(AppendDirectorySeparatorChar(toPath));
            // Paths with different URI schemes cannot be made relative, so the target is returned
            // as given.
            if (fromUri.Scheme != toUri.Scheme)
            {
                return toPath;
            }

            var relativeUri = fromUri.MakeRelativeUri(toUri);
            // Unescaping restores characters, such as spaces, that the URI encoded as %20.
            var relativePath = Uri.UnescapeDataString(relativeUri.ToString());
            if (string.Equals(toUri.Scheme, Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
            {
                // For file URIs, forward slashes become the platform separator, so "pkgs/a.msi"
                // becomes "pkgs\a.msi" on Windows.
                relativePath = relativePath.Replace(System.IO.Path.AltDirectorySeparatorChar,
                                                    System.IO.Path.DirectorySeparatorChar);
            }
            return relativePath;
        }
    }
}
