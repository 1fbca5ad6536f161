/*
 * Registers a DLL or OCX by running Regsvr32.exe silently (/s) on Execute, and unregisters it on
 * Compensate by adding /u, both through the base class's ExecuteComRegistration.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class RegisterComLibraryAction : RegisterComFileAction
    {
        internal RegisterComLibraryAction([NotNull] IProcessStarter processStarter, [NotNull] string comFilePath)
            : base(processStarter, comFilePath)
        {
        }

        public override void Compensate()
        {
            // The path is wrapped in quotes so a path containing spaces reaches Regsvr32 as one
            // argument.
            ExecuteComRegistration("Regsvr32.exe", string.Format("/s /u \"{0}\"", ComFilePath),
                ErrorCode.UnRegisteringComFileError);
        }

        public override void Execute(IInstallationSession session)
        {
            ExecuteComRegistration("Regsvr32.exe", string.Format("/s \"{0}\"", ComFilePath), 
                ErrorCode.RegisteringComFileError);
        }

        public override void Initialize(IInstallationSession environment)
        {
        }
    }
}
