using ICSharpCode.AvalonEdit.Document;
using System.Windows;
using System.Windows.Media;
namespace BelneVel.Editors.Controls
{
  /// <summary>
  /// Defines how to draw a specific text line
  /// </summary>
  public class LineHighlighting : ILineHighlighting
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LineHighlighting"/> class.
    /// </summary>
    public LineHighlighting()
    {
      // Line and Column count from 1, so 1,1 is the first character. A length of 0 covers no text.
      this.Line = 1;
      this.Column = 1;
      this.Length = 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LineHighlighting"/> class.
    /// </summary>
    /// <param name="line">The text line - starting with 1.</param>
    /// <param name="column">The text column - starting with 1</param>
    /// <param name="length">The length of text to highlight</param>
    public LineHighlighting(int line, int column, int length)
    {
      // Values are stored as given, without range checks.
      this.Line = line;
      this.Column = column;
      this.Length = length;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LineHighlighting"/> class.
    /// </summary>
    /// <param name="line">The text line - starting with 1.</param>
    /// <param name="column">The text column - starting with 1</param>
    /// <param name="length">The length of text to highlight</param>
    /// <param name="background">The background brush</param>
    public LineHighlighting(int line, int column, int length, Brush background)
    {
      // Foreground, FontWeight and FontStyle stay null here, and ToString leaves them out.
      this.Line = line;
      this.Column = column;
      this.Length = length;
      this.Background = background;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LineHighlighting"/> class.
    /// </summary>
    /// <param name="line">The text line - starting with 1.</param>
    /// <param name="column">The text column - starting with 1</param>
    /// <param name="length">The length of text to highlight</param>
    /// <param name="background">The background brush</param>
    /// <param name="foreground">The foreground brush</param>
    /// <param name="fontWeight">Font weight in which the text should be highlighted</param>
    /// <param name="fontStyle">Font style in which the text should be highlighted</param>
    public LineHighlighting(int line, int column, int length, Brush background, Brush foreground, FontWeight? fontWeight, FontStyle? fontStyle)
    {
      this.Line = line;
      this.Column = column;
      this.Length = length;
      this.Background = background;
      this.Foreground = foreground;
      this.FontWeight = fontWeight;
      this.FontStyle = fontStyle;
    }

    /// <summary>
    /// Gets or sets the text line - starting with 1.
    /// </summary>
    /// <value>
    /// The text line.
    /// </value>
    public int Line { get; set; }

    /// <summary>
    /// Gets or sets the text column - starting with 1
    /// </summary>
    /// <value>
    /// The text column.
    /// </value>
    public int Column { get; set; }

    /// <summary>
    /// Gets or sets the length of text to highlight
    /// </summary>
    /// <value>
    /// The length of text.
    /// </value>
    public int Length { get; set; }

    /// <summary>
    /// Gets or sets the background brush
    /// </summary>
    /// <value>
    /// The background brush.
    /// </value>
    public Brush Background { get; set; }

    /// <summary>
    /// Gets or sets the foreground brush
    /// </summary>
    /// <value>
    /// The foreground brush.
    /// </value>
    public Brush Foreground { get; set; }

    /// <summary>
    /// Font weight in which the text should be highlighted
    /// </summary>
    public FontWeight? FontWeight { get; set; }

    /// <summary>
    /// Font style in which the text should be highlighted
    /// </summary>
    public FontStyle? FontStyle { get; set; }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
      // Line, Column and Length always appear. The brush and font parts are appended only when
      // set, e.g. "Line: 3, Column: 5, Length: 4" for an entry without brushes or font.
      var builder = new System.Text.StringBuilder(string.Format("{0}: {1}, {2}: {3}, {4}: {5}", "Line", this.Line, "Column", this.Column, "Length", this.Length));
      if (this.Background != null)
      {
        builder.Append(string.Format(", {0}: {1}", "Background", this.Background));
      }

      if (this.Foreground != null)
      {
        builder.Append(string.Format(", {0}: {1}", "Foreground", this.Foreground));
      }

      // Checked for null rather than against a default, so an explicit Normal weight is still
      // printed while an unset one is left out.
      if (this.FontWeight != null)
      {
        builder.Append(string.Format(", {0}: {1}", "FontWeight", this.FontWeight.Value));
      }

      if (this.FontStyle != null)
      {
        builder.Append(string.Format(", {0}: {1}", "FontStyle", this.FontStyle.Value));
      }

      return builder.ToString();
    }
  }
}
