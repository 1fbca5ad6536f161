/*
 * Decides whether an option package needs a reboot and, if it does, sets that request on the
 * installation session. A package needs a reboot when its properties force a cold boot, when it
 * carries SmartHmi plugin DLLs that pass the config filter, when it carries .o files, or when any
 * file under its installation folder is locked by another process. The overload for a collection
 * returns true at the first package that needs a reboot.
 */
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Op = BelneVel.AtomsServices.OptionHandling;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  public static class RebootHelper
  {
    public static void SetRebootRequest(IInstallationSession session, IKopFileContainer kopFileContainer)
    {
      if (IsRebootNeeded(kopFileContainer)) {
        session.SetRebootBeforeActivationRequested();
      }
    }

    public static bool IsRebootNeeded(IKopFileContainer kopFileContainer)
    {
      // The cold-boot property is checked first, so the file checks and the folder scan run only
      // when it is not set.
      if (Op.OptionPropertiesRoot.GetForceColdBootOnInstallation(kopFileContainer.Option)) {
        return true;
      }

      return IsRebootNeededBecauseOfSystemFiles(kopFileContainer);
    }

    public static bool IsRebootNeededBecauseOfSystemFiles(IKopFileContainer kopFileContainer)
    {
      if (kopFileContainer.HasFiles(KopFileType.SmartHmiPlugin, new Wildcard("*.dll"), FileElementInfoFiltering.IsMatchSmartHmiConfigRegex)) {
        return true;
      }

      if (kopFileContainer.HasFiles(KopFileType.OFiles, new Wildcard("*.o"))) {
        return true;
      }

      // A folder that does not exist counts as removable, so it never forces a reboot.
      return !CanRemoveFolder(kopFileContainer.OptionPackageInstallationPath);
    }

    public static bool IsRebootNeeded(IEnumerable<IKopFileContainer> kopFileContainers)
    {
      foreach (var kopFileContainer in kopFileContainers) {
        if (IsRebootNeeded(kopFileContainer)) {
          return true;
        }
      }
      return false;
    }

    private static bool CanRemoveFolder(string folderPath)
    {
      if (!Directory.Exists(folderPath)) {
        return true;
      }

      // Scans every subfolder; the first locked file ends the scan.
      foreach (var filePath in Directory.GetFiles(folderPath, "*", SearchOption.AllDirectories).Select(x => new FileInfo(x))) {
        if (IsFileInUseByAnotherProcess(filePath)) {
          return false;
        }
      }

      return true;
    }

    private static bool IsFileInUseByAnotherProcess(FileInfo file)
    {
      FileStream fileStream = null;
      var attributes = file.Attributes;
      // The attributes are cleared so that read-only files can be opened for writing; the finally
      // block restores them whether or not the open fails.
      file.Attributes = FileAttributes.Normal; // temporarily unset attributes to prevent UnauthorizedAccessException
      try {
        // An exclusive read-write open throws IOException while another handle is held, and that
        // counts as "in use". Other exception types are not caught here and propagate to the
        // caller.
        fileStream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
      } catch (IOException) {
        return true;
      } finally {
        if (fileStream != null) {
          fileStream.Close();
          fileStream.Dispose();
        }

        file.Attributes = attributes; // restore original attributes
      }

      return false;
    }
  }
}
