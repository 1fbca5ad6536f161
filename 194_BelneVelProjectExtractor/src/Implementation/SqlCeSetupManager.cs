/*
 * Checks whether the SQL Server Compact 3.5 assembly can be loaded and, if not, runs the MSI
 * shipped beside the executable, waits for it and maps the result to a ReturnCode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Interfaces;

namespace BelneVel.ProjectExtractor.Implementation
{
  public class SqlCeSetupManager : ISqlCeSetupManager
  {
    private const string SqlCeMsiFileName = "SSCERuntime-ENU.msi";
    private readonly ILogger logger;

    public SqlCeSetupManager(ILogger logger)
    {
      this.logger = logger;
    }

    public bool IsSqlCe35Installed()
    {
      try
      {
        Assembly.Load("System.Data.SqlServerCe, Version=3.5.1.0, Culture=neutral, PublicKeyToken=89845dcd8080cc91");
      }
      catch(FileNotFoundException)
      {
        return false;
      }
      return true;
    }

    public ReturnCode InstallSqlCe35()
    {
      logger.WriteInfo(Properties.Resources.SqlCeNotInstalled);
      var sqlCeInstallationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SqlCeMsiFileName);

      if(!File.Exists(sqlCeInstallationFile))
      {
        return ReturnCode.SqlCeSetupMissing;
      }

      var process = Process.Start(sqlCeInstallationFile);
      // If Process.Start returns null, nothing is awaited and the null ExitCode comparison fails,
      // so the result is UserCanceledInstallationOfSqlCe.
      process?.WaitForExit();

      // Only exit code 0 is success and asks for a restart; any non-zero code is reported as the
      // user cancelling.
      if(process?.ExitCode == 0)
      {
        logger.WriteInfo(Properties.Resources.SqlCeInstalledSuccessfully);

        return ReturnCode.RestartApplication;
      }

      return ReturnCode.UserCanceledInstallationOfSqlCe;
    }
  }
}
