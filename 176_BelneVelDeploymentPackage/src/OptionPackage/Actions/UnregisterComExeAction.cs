/*
 * Unregisters a COM server executable by running it with /UNREGSERVER and, on rollback, registers
 * it again with /REGSERVER. Both calls go through the base ExecuteComRegistration with the
 * executable itself as the program to start and an error code for each direction.
 */
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class UnregisterComExeAction : UnregisterComFileAction
    {
        #region Constants and Fields

        private const string Register = "/REGSERVER";

        private const string Unregister = "/UNREGSERVER";

        #endregion

        #region Constructors and Destructors

        internal UnregisterComExeAction(
            [NotNull] IProcessStarter processStarter,
            [NotNull] string comFilePath)
            : base(processStarter, comFilePath)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Execute the roll back operation for a transaction step
        /// </summary>
        public override void Compensate()
        {
            this.ExecuteComRegistration(this.ComFilePath, Register, ErrorCode.UnRegisteringComFileError);
        }

        /// <summary>
        ///     Execute the transaction step and may return a rollback operation
        /// </summary>
        public override void Execute(Installer.IInstallationSession session)
        {
            this.ExecuteComRegistration(this.ComFilePath, Unregister, ErrorCode.RegisteringComFileError);
        }

        public override void Initialize(Installer.IInstallationSession environment)
        {
        }

        #endregion
    }
}
