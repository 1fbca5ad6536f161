/*
 * Unregisters a COM library with Regsvr32 during Execute and registers it again with Regsvr32 on
 * rollback. /s suppresses Regsvr32's message boxes, /u selects unregistration, and the path is
 * quoted so spaces stay in one argument.
 */
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class UnregisterComLibraryAction : UnregisterComFileAction
    {
        #region Constructors and Destructors

        internal UnregisterComLibraryAction(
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
            // Same command as Execute without /u, so the library is registered again; the error
            // code is the registering one.
            this.ExecuteComRegistration(
                "Regsvr32.exe",
                $"/s \"{this.ComFilePath}\"",
                ErrorCode.RegisteringComFileError);
        }

        /// <summary>
        ///     Execute the action step and may return a rollback operation
        /// </summary>
        public override void Execute(Installer.IInstallationSession session)
        {
            this.ExecuteComRegistration(
                "Regsvr32.exe",
                $"/s /u \"{this.ComFilePath}\"",
                ErrorCode.UnRegisteringComFileError);
        }

        public override void Initialize(Installer.IInstallationSession environment)
        {
        }

        #endregion
    }
}
