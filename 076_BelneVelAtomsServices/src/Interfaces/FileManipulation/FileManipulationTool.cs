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
    XchgXml
  }
}
