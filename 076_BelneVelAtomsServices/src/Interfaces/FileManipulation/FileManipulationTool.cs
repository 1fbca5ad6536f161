namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// FileManipulation tools
  /// </summary>
  public enum FileManipulationTool
  {
    /// <summary>
    /// Krl file manipulation tool
    /// </summary>
    XchgFile,

    /// <summary>
    /// Xml file manipulation tool
    /// </summary>
    XchgXml,

    /// <summary>
    /// Xml file manipulation tool, as named by file update actions
    /// </summary>
    XmlFileManipulator = XchgXml,

    /// <summary>
    /// Krl file manipulation tool, as named by file update actions
    /// </summary>
    FileDataManipulator = XchgFile
  }
}
