namespace Syritia.SignalConnection
{
  /// <content>A copy of a column, which the I/O mapping window renames for its print layout.</content>
  public partial class ConnectionControlColumn
  {
    /// <summary>A copy of this column's settings.</summary>
    public ConnectionControlColumn Clone()
    {
      return (ConnectionControlColumn)MemberwiseClone();
    }
  }
}
