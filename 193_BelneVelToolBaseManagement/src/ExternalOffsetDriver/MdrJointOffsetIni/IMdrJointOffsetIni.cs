namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver.MdrJointOffsetIni
{
  /// <summary>
  /// Interface for reading, writing and accessing Joint_Offset.ini-file.
  /// </summary>
  public interface IMdrJointOffsetIni
  {
    /// <summary>
    /// Set driver
    /// </summary>
    /// <param name="driver"></param>
    void SetDevice(ExternalOffsetDriverInstance driver);

    /// <summary>
    /// Save data to the specified path.
    /// </summary>
    /// <param name="path"></param>
    void Save(string path);
  }
}
