using System;

namespace BelneVel.Debugging
{
  /// <summary>
  /// Helper class to give information about a exact position in a program.
  /// </summary>
  public class InterpreterPosition
  {
    /// <summary>
    /// One shared instance with empty paths and line -1; since Line and the flags have public
    /// setters, changing it changes None everywhere.
    /// </summary>
    private static readonly InterpreterPosition NoneInstance = new InterpreterPosition(
      new InterpreterFile(string.Empty, string.Empty), -1);

    /// <summary>
    /// Constructor of class <see cref="InterpreterPosition"/>.
    /// </summary>
    /// <param name="file">Specifies the program file, containing the position.</param>
    /// <param name="programLine">Specifies the program line.</param>
    public InterpreterPosition(InterpreterFile file, int programLine)
    {
      File = file;
      Line = programLine;
    }

    /// <summary>
    /// Gets a value representing <c>None</c>.
    /// </summary>
    public static InterpreterPosition None
    {
      get { return NoneInstance; }
    }

    /// <summary>
    /// The path of the program in the File system.
    /// </summary>
    public InterpreterFile File { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether the pointer is a point arrow.
    /// </summary>
    public bool PointArrived { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether the pointer is a interrupt.
    /// </summary>
    public bool Interrupt { get; set; }

    /// <summary>
    /// Gets or sets the position line number.
    /// </summary>
    public int Line { get; set; }

    /// <summary>
    /// Returns a value indicating whether the specified object has the same position.
    /// </summary>
    /// <param name="position">Specifies the object compared with this instance.</param>
    /// <returns>
    /// Value indicating whether the specified object has the same position.
    /// </returns>
    public bool IsSamePosition(InterpreterPosition position)
    {
      // Line is compared first as the cheapest check; a null argument throws here.
      if (position.Line != Line)
      {
        return false;
      }

      // Two positions without a file count as equal when their lines match.
      if ((position.File == null) && (File == null))
      {
        return true;
      }

      if (position.File == null)
      {
        return false;
      }

      if (File == null)
      {
        return false;
      }

      // Both paths compare ordinal and case-insensitive, so "A.SRC" and "a.src" are the same
      // program.
      if (
        !string.Equals(
          position.File.LocalPath,
          File.LocalPath,
          StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      if (
        !string.Equals(
          position.File.Path,
          File.Path,
          StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Get the string representation of this instance.
    /// </summary>
    /// <returns>Returns the string representation of this instance.</returns>
    public override string ToString()
    {
      // Without a file or path the text starts with the colon, for example ":-1" for None.
      string programPath = string.Empty;
      if (File != null)
      {
        if (File.Path != null)
        {
          programPath = File.Path;
        }
      }

      return string.Format("{0}:{1}", programPath, Line);
    }
  }
}
