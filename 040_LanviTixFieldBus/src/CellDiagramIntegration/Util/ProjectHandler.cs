using System;
using System.IO;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;

namespace LanviTix.FieldBus.CellDiagramIntegration.Util
{
  internal static class ProjectHandler
  {
    private const string FdtToolName = "Fdt";
    private const string FdtToolProjectName = "Fdt.fdt";
    private const string VcToolName = "VC";

    /// <summary>
    /// Returns null when the controller has no FDT project, and in that case deletes the folder.
    /// When extractVc is true and the VC folder is missing, it also returns null but keeps the
    /// folder with the copied FDT file.
    /// </summary>
    public static ProjectFolder ExtractProject(IDeviceController controller, bool extractVc)
    {
      var projectFolder = new ProjectFolder(CreateTempFolder());
      var fdtProject = GetRepository(controller, FdtToolName).GetFile(FdtToolProjectName);
      if (!fdtProject.Exists)
      {
        if (projectFolder.Directory.Exists)
          projectFolder.Directory.Delete(true);

        return null;
      }

      fdtProject.Copy(new FileInfo(projectFolder.FdtProject), false, true);

      if (extractVc)
      {
        var vcConfigFolder = GetRepository(controller, VcToolName);
        if (!vcConfigFolder.Exists)
          return null;

        vcConfigFolder.Copy(projectFolder.VcProjectDirectory, false, true);
      }

      return projectFolder;
    }

    private static DirectoryInfo CreateTempFolder()
    {
      // Every call uses its own folder below the system temp path, so extractions do not share
      // files with each other.
      return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), FdtToolName + "_" + Guid.NewGuid().ToString("N")));
    }

    /// <summary>
    /// Gets the repository for the specified tool and controller.
    /// </summary>
    /// <param name="controller">Controller for which to get the repository (folder).</param>
    /// <param name="toolName">The Fieldbus-Tool name.</param>
    /// <returns>The repository for the specified tool and controller.</returns>
    private static IArchiveFolder GetRepository(IDomainObject controller, string toolName)
    {
      var rootPath = ExternalFilesUtilities.GetRootPath(controller);
      var folder = controller.Root().CustomFileArchive.GetFolder(rootPath);

      // A null or empty tool name returns the controller's root archive folder itself.
      return string.IsNullOrEmpty(toolName)
        ? folder
        : folder.GetFolder(toolName);
    }
  }
}
