/*
 * Imports a registry file by running reg.exe through the process starter during the
 * ExecuteRegistryFile sequence, and fails the step when reg.exe returns a non-zero value.
 * Compensate is empty, so imported values stay after a rollback.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;

    using BelneVel.DeploymentPackage.Installer;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class ExecuteRegistryAction : InstallAction
    {
        #region Constants and Fields

        private readonly IProcessStarter processStarter;

        private readonly string registryFilePath;

        internal ExecuteRegistryAction(IProcessStarter processStarter, string registryFilePath)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = registryFilePath, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Registry) }), nameof(InstallSequence.ExecuteRegistryFile), registryFilePath, (int)InstallSequence.ExecuteRegistryFile)
        {
            this.processStarter = processStarter;
            this.registryFilePath = registryFilePath;
        }

        #endregion

        #region Public Methods and Operators

        public override void Compensate()
        {
        }

        public override void Execute(IInstallationSession session)
        {
            // The path is wrapped in double quotes so a path with spaces reaches reg.exe as one
            // argument.
            this.ImportRegistryFile("reg.exe", string.Format("import \"{0}\"", this.registryFilePath));
        }

        public override void Initialize(IInstallationSession environment)
        {
        }

        #endregion

        #region Methods

        private void ImportRegistryFile(string fileName, string arguments)
        {
            // The logger is handed to the starter; the returned value is treated as an exit code
            // where 0 means success.
            var returnValue = this.processStarter.StartProcessAndWaitForExit(
                fileName,
                arguments,
                this.OptionInstallationLogger);

            if (returnValue != 0)
            {
                // Only the file name, not the full path, goes into the error, and no inner
                // exception is attached.
                throw ErrorHelper.CreateException(
                    BelneVel.CoreUtil.ExceptionHandling.ExceptionSource.Backend,
                    ErrorCode.ImportingRegistryFileError,
                    null,
                    System.IO.Path.GetFileName(this.registryFilePath));
            }
        }

        #endregion
    }
}
