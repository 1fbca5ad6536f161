namespace LanviTix.Programming.Online.Icons
{
  /// <summary>
  /// Icons defined in the Online addin. 
  /// </summary>
  public static class IconNames
  {
    /// <summary>
    /// Icon for <see cref="Commands.DeployProject"/> .
    /// </summary>
    public static readonly string DeployProject = "Online/DeployProject";

    /// <summary>
    /// Icon for <see cref="Commands.UploadActiveProgram"/>.
    /// </summary>
    public static readonly string UploadActiveProgram = "Online/UploadActiveProgram";

    /// <summary>
    /// Icon for <see cref="Commands.UploadAll"/> .
    /// </summary>
    public static readonly string UploadAll = "Online/UploadAll";

    /// <summary>
    /// Icon for <see cref="Commands.UploadSelection"/>.
    /// </summary>
    public static readonly string UploadSelection = "Online/UploadSelection";

    /// <summary>
    /// Icon for <see cref="Commands.DownloadActiveProgram"/> .
    /// </summary>
    public static readonly string DownloadActiveProgram = "Online/DownloadActiveProgram";

    /// <summary>
    /// Icon for <see cref="Commands.DownloadAll"/> .
    /// </summary>
    public static readonly string DownloadAll = "Online/DownloadAll";

    /// <summary>
    /// Icon for <see cref="Commands.DownloadSelection"/> .
    /// </summary>
    public static readonly string DownloadSelection = "Online/DownloadSelection";

    /// <summary>
    /// <see cref="Commands.RefreshPrograms"/> .
    /// </summary>
    public static readonly string RefreshProgramsIcon = "Online/RefreshPrograms";

    /// <summary>
    /// Icon for <see cref="Commands.SyncRobotPosition"/> . This icon is taken from LandaLia simulation package (Statements).
    /// </summary>
    public static readonly string SyncRobotPositionIcon = "Statement/ProcessModel/sRunRobotRoutine";
  }
}
