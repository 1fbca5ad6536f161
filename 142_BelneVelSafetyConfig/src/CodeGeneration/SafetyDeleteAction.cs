using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.SafetyConfig.CodeGeneration
{
    /// <summary>
    /// This class handles delete actions in my package.
    /// </summary>
    public class SafetyDeleteAction : DeleteAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SafetyDeleteAction"/> class.
        /// </summary>
        /// <param name="elementInfo">The package element to install.</param>
        /// <param name="targetRootDirectory">The target root directory (Robot controller root or safety build directory").</param>
        /// <exception cref="ArgumentNullException">If one of the parameters is <c>null</c>.</exception>
        public SafetyDeleteAction(PackageElementInfo elementInfo, string targetRootDirectory)
            : base(elementInfo, 2000)
        {
            // An empty string is rejected too, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(targetRootDirectory))
            {
                throw new ArgumentNullException("targetRootDirectory");
            }

            // The CONFIG:\ symbol is expanded against the target root, and ElementPath and
            // FilePath share the resulting absolute path.
            this.ElementPath = FilePackageElementHandler.ExpandSymbolToAbsolutePath("CONFIG:\\", targetRootDirectory, this.Args);
            this.FilePath = this.ElementPath;
        }
        #region DeleteAction public

        /// <summary>
        /// Initializes the specified environment.
        /// </summary>
        /// <param name="environment">The progress report.</param>
        /// <exception cref="ArgumentNullException">If one of the parameters is <c>null</c>.</exception>
        public override void Initialize(IInstallationSession environment)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Modification is only read after the base initialization has run.
            base.Initialize(environment);

            // Any outcome other than NoModification requests a reconfiguration of the controller.
            if (this.Modification != ModificationType.NoModification)
            {
                DebugLogger.WriteInfo(
                    "PackageInstallationLog",
                    string.Format(CultureInfo.InvariantCulture, "SafetyDeleteAction '{0}': Requests reconfiguration.", this.ToString()));
                environment.SetReconfigRequested();
            }
        }

        #endregion
    }
}
