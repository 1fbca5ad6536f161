using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Common class for unregister COM files.
    /// </summary>
    internal abstract class UnregisterComFileAction : InstallAction
    {
        /// <summary>
        /// Gets the COM file path.
        /// </summary>
        /// <value>
        /// The COM file path.
        /// </value>
        protected string ComFilePath { get; }

        private IProcessStarter ProcessStarter { get; }

        protected UnregisterComFileAction(IProcessStarter processStarter, string comFilePath)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = comFilePath, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.File) }), nameof(InstallSequence.UnregisterComFile), comFilePath, (int)InstallSequence.UnregisterComFile)
        {
            this.ProcessStarter = processStarter;
            this.ComFilePath = comFilePath;
        }

        /// <summary>
        /// Executes the command line COM file registration.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="arguments">The arguments.</param>
        /// <param name="errorCode">The error code.</param>
        protected void ExecuteComRegistration(string fileName,
                                              string arguments,
                                              ErrorCode errorCode)
        {
            // Blocks until the registration process exits. Any non-zero exit code becomes an
            // exception carrying the given error code and the COM file path.
            int exitCode = ProcessStarter.StartProcessAndWaitForExit(fileName, arguments, OptionInstallationLogger);

            if (exitCode != 0)
            {
                throw ErrorHelper.CreateException(ExceptionSource.Operation,
                                                  errorCode,
                                                  null,
                                                  ComFilePath);
            }
        }
    }
}
