/*
 * Download manager that lets the user pick a local .wvs project file instead of downloading one.
 * The device info, project info and credentials are ignored, and ProgressChanged is never raised.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using BelneVel.AFApplicationCore;
using BelneVel.CellConfiguration.Properties;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkVisualCommonUI.OnlineAccess;

namespace BelneVel.CellConfiguration.Commands
{
  public class LocalProjectDownloadManager : IDownloadManager
  {
    public event ProgressChangedEventHandler ProgressChanged;

    public FileInfo DownloadProject( DeviceInfo deviceInfo, ProjectInfo projectInfo,
      ICredentialProvider credentialProvider )
    {
      OpenFileDialog dlg = new OpenFileDialog
      {
        Filter = TheApplication.ProductName + "|*.wvs",
        RestoreDirectory = true
      };

      Nullable<bool> result = dlg.ShowDialog();

      // If the user cancels, ShowDialog gives false and the method returns null.
      if ( result.Value )
        return new FileInfo( dlg.FileName );

      return null;
    }
  }
}
