/*
 * Registers a COM executable by running the file itself with /REGSERVER on Execute, and
 * unregisters it with /UNREGSERVER on Compensate, both through the base class's
 * ExecuteComRegistration with the matching error code.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class RegisterComExeAction : RegisterComFileAction
    {
        private const string Register = "/REGSERVER";
        private const string Unregister = "/UNREGSERVER";

        internal RegisterComExeAction([NotNull] IProcessStarter processStarter, [NotNull] string comFilePath)
            : base(processStarter, comFilePath)
        {
        }

        public override void Compensate()
        {
            // Compensate reverses Execute, so a rolled-back install leaves the server
            // unregistered.
            ExecuteComRegistration(ComFilePath, Unregister, ErrorCode.UnRegisteringComFileError);
        }

        public override void Execute(IInstallationSession session)
        {
            ExecuteComRegistration(ComFilePath, Register, ErrorCode.RegisteringComFileError);
        }

        public override void Initialize(IInstallationSession environment)
        {
        }
    }
}
