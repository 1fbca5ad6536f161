/*
 * Decides, before installation, whether a packaged safety parameter file would change the file
 * already at the target, while the copy itself is inherited from SafetyCopyAction. Initialize sets
 * Modification from a comparison by ParameterFilesEqual, which checks two byte ranges of a 32-byte
 * header and an MD5 hash of the rest of each file. Any result other than NoModification makes the
 * session request a reconfiguration.
 */
using System;
using System.Globalization;
using System.IO;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// This class handles copy actions of safety configuration files in my package.
    /// </summary>
    public class SafetyConfigParamAction : SafetyCopyAction
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SafetyConfigParamAction"/>.
        /// </summary>
        /// <param name="elementInfo">The package element to install.</param>
        /// <param name="targetRootDirectory">The target root directory (Robot controller root or safety build directory").</param>
        /// <exception cref="ArgumentNullException">If one of the parameters is <c>null</c>.</exception>
        public SafetyConfigParamAction(PackageElementInfo elementInfo, string targetRootDirectory)
            : base(elementInfo, targetRootDirectory)
        {
            // Narrows the inherited copy action to a specific access right and groups the element
            // under its own manifest subcategory.
            this.RequiredRight = "SafetyConfig.RequiredNetworkConfigActivationRight";
            elementInfo.Manifest.SubCategory = "SafetyConfig#SafetyNetworkInstallCategory";
        }

        #region InstallationAction public methods

        /// <summary>
        /// Initializes the specified environment.
        /// </summary>
        /// <param name="environment">The progress report.</param>
        public override void Initialize(IInstallationSession environment)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Replaces the base class's common-safety-header check with a direct comparison of
            // source and target file contents.
            try
            {
                // determine current state of the file
                if (File.Exists(this.TargetPath))
                {
                    // Only reached when a target already exists, so both files can be opened for
                    // the comparison.
                    var sourceFileInfo = this.GetSourceFile(environment);
                    var targetFileInfo = new FileInfo(this.TargetPath);
                    this.Modification = this.ParameterFilesEqual(sourceFileInfo, targetFileInfo)
                                            ? ModificationType.NoModification
                                            : ModificationType.AnotherVersionInstalled;
                }
                else
                {
                    // No target file means the parameters are being installed for the first time,
                    // which also triggers a reconfiguration request below.
                    this.Modification = ModificationType.NewlyInstalled;
                }
            }
            catch (IOException ioException)
            {
                // An IOException while reading either file is reported as the element refusing to
                // be installed, keeping the original exception as the inner cause.
                throw new InstallerException(
                    ErrorHelper.CreateErrorInfo(ExceptionSource.Data, Error.refusingToBeInstalled, this.ElementPath),
                    this.ElementInfo.Manifest,
                    ioException);
            }
            finally
            {
                // Runs even when the comparison throws, so the reconfiguration decision uses
                // whatever Modification holds at that point.
                if (this.Modification != ModificationType.NoModification)
                {
                    environment.SetReconfigRequested();
                    DebugLogger.WriteInfo(
                    "PackageInstallationLog",
                    string.Format(CultureInfo.InvariantCulture, "{0} '{1}': Requests reconfiguration.", this.GetType().Name, this.ToString()));
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns true only when header bytes 0–11 and 16–23 match and the content hashes match;
        /// header bytes 12–15 and 24–31 are not compared, so files differing only there, for
        /// example in byte 13, count as equal.
        /// </summary>
        private bool ParameterFilesEqual(FileInfo sourceFileInfo, FileInfo targetFileInfo)
        {
            var sourceHeader = new byte[32];
            var targetHeader = new byte[32];

            string sourceContentMd5, targetContentMd5;
            using (var sourceStream = sourceFileInfo.OpenRead())
            {
                // Reading the header moves the stream position, so the hash on the next line is
                // taken over the stream from that position onward.
                sourceStream.Read(sourceHeader, 0, sourceHeader.Length);
                sourceContentMd5 = InstallPackageElementAction.GetMd5Hash(sourceStream);
            }

            using (var targetStream = targetFileInfo.OpenRead())
            {
                targetStream.Read(targetHeader, 0, targetHeader.Length);
                targetContentMd5 = InstallPackageElementAction.GetMd5Hash(targetStream);
            }

            if (SCHelpers.ArraysEqual(sourceHeader, 0, targetHeader, 0, 12)
                && SCHelpers.ArraysEqual(sourceHeader, 16, targetHeader, 16, 8)
                && sourceContentMd5 == targetContentMd5)
            {
                var message = string.Format(
                    CultureInfo.InvariantCulture,
                    "Ignore {0}: {1} \"{2}\". Param header and content check states identical data!",
                    this.GetType().Name,
                    this.Name,
                    targetFileInfo.FullName);
                var logCategory = "PackageInstallationLog";
                // A match is logged as a warning because the element is then skipped as unchanged.
                DebugLogger.WriteWarning(logCategory, message);
                return true;
            }

            return false;
        }
    }
}
