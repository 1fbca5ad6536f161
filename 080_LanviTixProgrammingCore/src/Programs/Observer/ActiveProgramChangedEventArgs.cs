namespace LanviTix.ProgrammingCore.Programs.Observer
{
  using System;

  using TelveVo.Create3D;

  /// <summary>
  /// Provides information for the 'active program changed' events.
  /// </summary>
  public class ActiveProgramChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveProgramChangedEventArgs" /> class.
    /// </summary>
    /// <param name="activeProgram">
    /// The currently active simulation program.
    /// </param>
    public ActiveProgramChangedEventArgs(IProgram activeProgram)
    {
      // May be null when no program is active.
      this.ActiveProgram = activeProgram;
    }

    /// <summary>
    /// Gets the currently active simulation program.
    /// </summary>
    public IProgram ActiveProgram { get; }

    /// <inheritdoc/>
    public override string ToString()
    {
      // Format example: "ActiveProgram: " followed by the program's ToString, or only the prefix
      // when there is no program.
      return $"{nameof(this.ActiveProgram)}: {this.ActiveProgram}";
    }
  }
}
