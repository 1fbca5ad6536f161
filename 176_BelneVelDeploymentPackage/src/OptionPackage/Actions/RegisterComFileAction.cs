/*
 * Base class for actions that register a COM file by running an external program. Derived classes
 * pass the program and its arguments to ExecuteComRegistration, which waits for the process and
 * turns a non-zero exit code into a COM exception that carries the file path. The action sits at
 * the File step of the install sequence.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Contracts;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  abstract class RegisterComFileAction : InstallAction
  {
    /// <summary>
    /// Also serves as the action name and as the detail in the registration error.
    /// </summary>
    protected string ComFilePath { get; }
    private IProcessStarter ProcessStarter { get; }

    protected RegisterComFileAction(IProcessStarter processStarter, string comFilePath)
      : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = comFilePath, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.File) }), nameof(InstallSequence.File), comFilePath, (int)InstallSequence.File)
    {
      this.ProcessStarter = processStarter;
      this.ComFilePath = comFilePath;
    }

    protected void ExecuteComRegistration(string fileName, string arguments, ErrorCode errorCode)
    {
      var exitCode = this.ProcessStarter.StartProcessAndWaitForExit(fileName, arguments, this.OptionInstallationLogger);
      if (exitCode != 0) {
        throw ErrorHelper.CreateException(ExceptionSource.COM, errorCode, null, this.ComFilePath);
      }
    }
  }
}
