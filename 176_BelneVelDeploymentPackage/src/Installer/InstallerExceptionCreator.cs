using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer.Implementation;

namespace BelneVel.DeploymentPackage.Installer
{
  /// <summary>
  /// Helper that creates a <see cref="InstallerException"/>.
  /// </summary>
  internal static class InstallerExceptionCreator
  {
    /// <summary>
    /// <see cref="ErrorCode"/> and args for the expected <see cref="MessageInfo"/>.
    /// </summary>
    /// <param name="code">The <see cref="ErrorCode"/>.
    /// </param>
    /// <param name="args">The arguments for the error message
    /// </param>
    /// <returns>
    /// The <see cref="InstallerException"/>.
    /// </returns>
    internal static InstallerException CreateInstallerException(ErrorCode code, params string[] args)
    {
      // The exception is logged here as well as created, so callers that also log it will record
      // it twice.
      MessageInfo messageInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.Unknown, code, args: args);
      PackageInstallationLogger.WriteError(messageInfo.Message, (int)code);

      return new InstallerException(messageInfo);
    }
  }
}
