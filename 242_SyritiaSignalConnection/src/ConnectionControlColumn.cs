namespace Syritia.SignalConnection
{
  /// <summary>
  /// Description of one column of a connection control.
  /// </summary>
  public partial class ConnectionControlColumn
  {
    /// <summary>Horizontal alignment of the column's cells; the prefixed names are the same values.</summary>
    public enum Alignment
    {
      Left,
      AlignmentLeft = Left,
      Center,
      AlignmentCenter = Center,
      Right,
      AlignmentRight = Right,
    }

    /// <summary>What the column's cells show; the names of each group are the same value.</summary>
    public enum ColumnContentTypes
    {
      Text,
      String = Text,
      ColumnContentText = Text,
      // The I/O mapping window's names: the signal's name column and the columns of signal texts its text filter
      // searches are text columns.
      Name = Text,
      Signal = Text,
      Image,
      Icon = Image,
      ColumnContentImage = Image,
    }

    /// <summary>How the column's width is set: from its content, or the absolute (fixed) <see cref="Width"/>.</summary>
    public enum ColumnSizeType
    {
      AutoSize,
      Auto = AutoSize,
      AbsoluteSize,
      Absolute = AbsoluteSize,
      Fixed = AbsoluteSize,
    }

    public string Name { get; set; }

    public string HeaderText { get; set; }

    public ColumnContentTypes ContentTypes { get; set; }

    public Alignment HorizontalAlignment { get; set; }

    public ColumnSizeType SizeType { get; set; }

    public int Width { get; set; }

    public bool Visible { get; set; } = true;
  }
}
