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
    public class SafetyCopyAction : SafetyConfigAction
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SafetyCopyAction"/>.
        /// </summary>
        /// <param name="elementInfo">The package element to install.</param>
        /// <param name="targetRootDirectory">The target root directory (Robot controller root or safety build directory").</param>
        /// <exception cref="ArgumentNullException">If one of the parameters is <c>null</c>.</exception>
        public SafetyCopyAction(PackageElementInfo elementInfo, string targetRootDirectory)
            : base(elementInfo, 2000)
        {
            // An empty string is rejected too, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(targetRootDirectory))
            {
                throw new ArgumentNullException("targetRootDirectory");
            }

            // ElementPath, FilePath and TargetPath all hold the same expanded absolute path.
            this.ElementPath = FilePackageElementHandler.ExpandSymbolToAbsolutePath("CONFIG:\\", targetRootDirectory, this.Args);
            this.FilePath = this.ElementPath;
            this.TargetPath = this.FilePath;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <exception cref="ArgumentNullException">If one of the parameters is <c>null</c>.</exception>
        public override void Execute(IInstallationSession environment)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Both the backup and the preserved copy are made before the target is overwritten
            // below.
            this.Backup(environment);

            // Backup safety param for diff in UI
            this.PreserveSafetyConfigForDiff();

            var sourceFileName = environment.GetFile(this.ElementInfo);
            var targetPath = this.ElementPath;
            var dirName = Path.GetDirectoryName(this.ElementPath);
            
            // remember directory for potential cleanup the directory is still present it it is a re-installattion, or if backup is not available
            if (!this.DirectoryExists(dirName))
            {
                this.CreatedDirectory = dirName;
                // Walks up to the topmost missing ancestor. For example, for
                // C:\R\Config\User\Common with only C:\R present, CreatedDirectory ends as
                // C:\R\Config.
                while (!string.IsNullOrEmpty(this.CreatedDirectory) && !this.DirectoryExists(Path.GetDirectoryName(this.CreatedDirectory)))
                {
                    this.CreatedDirectory = Path.GetDirectoryName(this.CreatedDirectory);
                }

                this.CreateDirectory(dirName);
            }

            try
            {
                // Normal is kept when no target exists, so a newly copied file ends up with Normal
                // attributes.
                var targetFileAttributes = FileAttributes.Normal;
                if (this.ElementExists(targetPath))
                {
                    // remember original file attributes
                    targetFileAttributes = this.ElementGetAttributes(targetPath);

                    // clear attributes - otherwise copy would fail
                    if ((targetFileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // Only a ReadOnly target is reset; other attributes are left as they are
                        // for the copy.
                        this.ElementSetAttributes(targetPath, FileAttributes.Normal);
                    }
                }

                // do the copy
                this.ElementCopy(sourceFileName.FullName, targetPath);

                // restore original file attributes
                this.ElementSetAttributes(targetPath, targetFileAttributes);
            }
            catch (IOException ioException)
            {
                // Only IOException is wrapped, as targetNotWritable; other exceptions pass through
                // unchanged.
                throw new InstallerException(
                    ErrorHelper.CreateErrorInfo(ExceptionSource.Data, Error.targetNotWritable, this.ElementPath),
                    this.ElementInfo.Manifest,
                    ioException);
            }
            finally
            {
                // Set in every case, including when the copy throws.
                this.IsInstalled = true;
            }
        }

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

            try
            {
                // Modification is read in the finally block below, after this call.
                this.InitializeActionForCommonSafetyHeader(environment);
            }
            catch (IOException ioException)
            {
                throw new InstallerException(
                    ErrorHelper.CreateErrorInfo(ExceptionSource.Data, Error.targetNotWritable, this.ElementPath),
                    this.ElementInfo.Manifest,
                    ioException);
            }
            finally
            {
                // This block also runs after an exception, so reconfiguration is requested then as
                // well, unless Modification is NoModification.
                if (this.Modification != ModificationType.NoModification)
                {
                    environment.SetReconfigRequested();
                    DebugLogger.WriteInfo(
                        "PackageInstallationLog",
                        string.Format(CultureInfo.InvariantCulture, "{0} '{1}': Requests reconfiguration.", this.GetType().Name, this.ToString()));
                }
            }
        }
    }
}
