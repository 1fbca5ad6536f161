namespace BelneVel.CellConfiguration.UpdateLogic
{
  /// <summary>
  /// Stores controller connection information.
  /// </summary>
  public class ControllerConnection
  {
    /// <summary>
    /// Identifier of the controller connection.
    /// </summary>
    public string ConnectionId { get; set; }
    /// <summary>
    /// The path of the controller connection.
    /// </summary>
    public string ConnectionPath { get; set; }
    /// <summary>
    /// The target path of the controller connection.
    /// </summary>
    public string SinkPath { get; set; }
    /// <summary>
    /// The source path of the controller connection.
    /// </summary>
    public string SourcePath { get; set; }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ControllerConnection()
    {

    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ControllerConnection"/> class.
    /// </summary>
    /// <param name="connectionId">The connection id.</param>
    /// <param name="connectionPath">The connection path.</param>
    /// <param name="sinkPath">The sink path.</param>
    /// <param name="sourcePath">The source path.</param>
    public ControllerConnection(string connectionId, string connectionPath, string sinkPath, string sourcePath)
    {
      // Values are stored as given; none of the four strings is checked for null or empty.
      ConnectionId = connectionId;
      ConnectionPath = connectionPath;
      SinkPath = sinkPath;
      SourcePath = sourcePath;
    }

    /// <summary>
    /// Returns string which represents the current object.
    /// </summary>
    public override string ToString()
    {
      // Used for diagnostics; any null property formats as empty text instead of throwing.
      return string.Format("ConnectionId: {0}, ConnectionPath: {1}, SinkPath: {2}, SourcePath: {3}",
                           ConnectionId, ConnectionPath, SinkPath, SourcePath);
    }
  }
}
