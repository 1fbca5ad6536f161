/*
 * Downloads the controller's RDC data into a given backup directory as an archive file named after
 * the device serial number. The archive request covers one fixed RDC folder, with no project
 * content and no embedded log. Device info is fetched from the configured IP address with retries.
 * Any failure during the download is logged and rethrown as BackupOnlineServiceException with the
 * RdcBackupFailed code.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.BackupManagerService.Configuration;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Contracts.Archive;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.RestorePoints;
using Polly;
using BelneVel.BackupManagerService.Enums;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.BackupManagerService.Implementation
{
  public class RdcDataBackupManager : IRdcDataBackupManager
  {
    private readonly IBackupConfiguration configuration;
    private IFacadeFactory FacadeFactory { get; }

    public RdcDataBackupManager([NotNull] IFacadeFactory facadeFactory, [NotNull] IBackupConfiguration configuration)
    {
      if (facadeFactory == null) throw new ArgumentNullException(nameof(facadeFactory));
      if (configuration == null) throw new ArgumentNullException(nameof(configuration));
      this.configuration = configuration;
      FacadeFactory = facadeFactory;
    }

    [CanBeNull]
    public void DownloadRdcData([NotNull] IArchiveFacade archiveFacade, string projectBackupDirectoryPath)
    {
      try
      {
        LogHelper.WriteInfo("Start download RDC Data");
        // Reading RdcBackupFileName queries the device, so a device info request runs before the
        // archive request.
        archiveFacade.ArchiveRequestSync(Path.Combine(projectBackupDirectoryPath, this.RdcBackupFileName),
          CreateRdcDataRequest());

        LogHelper.WriteInfo("Successfully finish download RDC Data");
      }
      catch (OnlineServiceFaultException onEx)
      {
        LogHelper.WriteError("OnlineServiceFaultException during download RDC Data to '{0}', Error: {1}",
          projectBackupDirectoryPath, onEx.Message);
        throw new BackupOnlineServiceException(BackupManagerError.RdcBackupFailed, onEx, onEx.Message);
      }
      catch (Exception exc)
      {
        // This general catch also wraps failures from building the file name, such as a device
        // info fault left after the retries, not only archive errors.
        LogHelper.WriteError("Online error during download RDC Data to '{0}', Error: {1}", projectBackupDirectoryPath, exc.Message);
        throw new BackupOnlineServiceException(BackupManagerError.RdcBackupFailed, exc, exc.Message);
      }
    }

    public FullDeviceInfo FullDeviceInfo
    {
      get
      {
        FullDeviceInfo deviceInfo = null;
        // Retry(3) allows up to four attempts in total, each with a new facade. After the last
        // attempt fails, the OnlineServiceFaultException propagates.
        Policy.Handle<OnlineServiceFaultException>()
          .Retry(3)
          .Execute(() =>
        {
          using (var facade = this.FacadeFactory.GetDeviceInfoFacade(new DeviceInfo {BaseAddress = this.configuration.IpAddress }))
          {
            deviceInfo = facade.GetDeviceInfo();
          }
        });
        return deviceInfo;
      }
    }

    /// <summary>
    /// For example, serial number 123 gives 123.rdc. Nothing is cached, so each read asks the
    /// device again.
    /// </summary>
    public string RdcBackupFileName => string.Format("{0}{1}", FullDeviceInfo.Serialnumber, ".rdc");

    [NotNull]
    internal CreateAndDownloadRequest CreateRdcDataRequest()
    {
      return new CreateAndDownloadRequest
      {
        ContentConfiguration = RdcConfiguration
      };
    }

    [NotNull]
    internal ArchiveContentConfiguration RdcConfiguration
    {
      get
      {
        // ProjectFilterFlags.None leaves project content out, so the archive holds only the files
        // from the RDC folder.
        var config = new ArchiveContentConfiguration
        {
          Name = "__BackupRDC__",
          Description = "Save RDC data",
          EmbeddedLogFile = false,
          FileConfig = new FileConfigSection(new FileSource[]
          {
            new FileSource()
            {
              Path = @"C:\KRC\ROBOTER\RDC\"
            }
          }),
          ProjectConfig = new ProjectConfigSection(ProjectFilterFlags.None)
        };
        return config;
      }
    }
  }
}
