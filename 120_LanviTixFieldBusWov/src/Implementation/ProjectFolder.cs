using System.IO;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <summary>
  ///   Represents a project folder object that contains a VC Project and an FDT project.
  /// </summary>
  public class ProjectFolder
  {
    /// <summary>
    /// Not read within this class; only the project file name is used.
    /// </summary>
    private const string FdtToolName = "Fdt";
    private const string FdtToolProjectName = "Fdt.fdt";

    /// <summary>
    ///   Creates a new project folder object that contains the paths to all relevant directories.
    /// </summary>
    /// <param name="directory"></param>
    public ProjectFolder(DirectoryInfo directory)
    {
      // Paths are only combined, never checked, so the directories and files need not exist.
      Directory = directory;
    }

    /// <summary>
    ///   Gets base directory of the project folder
    /// </summary>
    public DirectoryInfo Directory { get; private set; }

    /// <summary>
    /// Gets the path to the Fdt project
    /// </summary>
    public string FdtProject => Path.Combine(Directory.FullName, FdtToolProjectName);

    /// <summary>
    /// Gets the path to the VC project file.
    /// </summary>
    public string VcProject => Path.Combine(VcProjectDirectory.FullName, "VC.prj");

    /// <summary>
    ///   Gets the directory which contains all vc related files
    /// </summary>
    public DirectoryInfo VcProjectDirectory => new DirectoryInfo(Path.Combine(Directory.FullName, "VC"));
  }
}
