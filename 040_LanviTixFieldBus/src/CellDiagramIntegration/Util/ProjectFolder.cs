/*
 * Names the file layout of an extracted project in one directory: the FDT project file at its top
 * and a VC subfolder holding its own project file.
 */
using System.IO;

namespace LanviTix.FieldBus.CellDiagramIntegration.Util
{
  public class ProjectFolder
  {
    private const string FdtToolName = "Fdt";
    private const string FdtToolProjectName = "Fdt.fdt";

    public ProjectFolder(DirectoryInfo directory)
    {
      Directory = directory;
    }

    public DirectoryInfo Directory { get; }

    /// <summary>
    /// Paths are only combined here; nothing is created or checked on disk.
    /// </summary>
    public string FdtProject => Path.Combine(Directory.FullName, FdtToolProjectName);

    public string VcProject => Path.Combine(VcProjectDirectory.FullName, "VC.prj");

    public DirectoryInfo VcProjectDirectory => new DirectoryInfo(Path.Combine(Directory.FullName, "VC"));
  }
}
