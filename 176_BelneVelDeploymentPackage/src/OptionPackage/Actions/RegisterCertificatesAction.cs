/*
 * Makes sure two Windows services are running after an option install. When one of them was
 * already running or starting, it runs ciacmd.exe from the given folder with "--reload". Any
 * failure to start a service, or to run the reload, becomes an InstallerException whose message is
 * first written to all logs. Compensate and Initialize do nothing, so this action sets no
 * Modification.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Contracts;
using BelneVel.DeploymentPackage.Installer;
using System;
using System.IO;
using System.ServiceProcess;
using Kd = BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  class RegisterCertificatesAction : InstallAction
  {
    private const bool GlobalAction = true;

    private readonly string landaliaCpcFolder;
    private readonly IProcessStarter processStarter;

    internal RegisterCertificatesAction(string optionName, IProcessStarter processStarter, string landaliaCpcFolder)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.RegisterCertificates), optionName, (int)InstallSequence.RegisterCertificates, GlobalAction)
    {
        this.processStarter = processStarter;
        this.landaliaCpcFolder = landaliaCpcFolder;
    }

    public override void Compensate()
    {
    }

    public override void Execute(IInstallationSession session)
    {
      // Evaluation stops early. If the first service was already running or starting, the second
      // one is never started and the reload runs. If the first one was started here, the second
      // decides; when both were started fresh, no reload happens.
      if (!StartWindowsService("CIA") || !StartWindowsService("Se46wd1")) // if service is running -> reload
      {
        RegisterCertificate(Path.Combine(landaliaCpcFolder, "ciacmd.exe"), "--reload");
      }
    }

    public override void Initialize(IInstallationSession environment)
    {
    }

    /// <summary>
    /// Logs the message for the error code before returning the exception, so every throw site
    /// leaves a log entry.
    /// </summary>
    private Exception CreateException(ErrorCode code, Exception innerException)
    {
      var messageInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.OptionSetup, code);
      WriteErrorToAllLogs("[{0}]\t{1}", Name, messageInfo.Message);
      return new InstallerException(messageInfo, null, innerException);
    }

    private void RegisterCertificate(string fileName, string arguments)
    {
      try {
        // Both a non-zero exit code and any exception from starting the process end up as
        // UnableToReloadCpcService.
        var registerCertificatesExitCode = processStarter.StartProcessAndWaitForExit(fileName, arguments, OptionInstallationLogger);
        if (registerCertificatesExitCode != 0) {
          throw CreateException(ErrorCode.UnableToReloadCpcService, null);
        }
      } catch (Exception e) {
        throw CreateException(ErrorCode.UnableToReloadCpcService, e);
      }
    }

    private bool StartWindowsService(string serviceName)
    {
      WriteInfoToAllLogs("[{0}]\tTrying to start service '{1}'", Name, serviceName);
      try {
        var serviceController = new ServiceController(serviceName);
        // A service in StartPending counts as running, so it is not waited on and the method
        // returns false.
        if (serviceController.Status.Equals(ServiceControllerStatus.Running) || serviceController.Status.Equals(ServiceControllerStatus.StartPending)) {
          WriteInfoToAllLogs("[{0}]\tService '{1}' already starting or running", Name, serviceName);
          return false;
        }

        serviceController.Start();
        // WaitForStatus without a timeout blocks until the service reports Running.
        serviceController.WaitForStatus(ServiceControllerStatus.Running);
      } catch (Exception e) {
        throw CreateException(ErrorCode.UnableToStartCpcService, e);
      }

      WriteInfoToAllLogs("[{0}]\tService '{1}' started", Name, serviceName);
      return true;
    }
  }
}
