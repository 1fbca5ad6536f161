using BelneVel.Krl2.Contracts;

namespace LanviTix.ProgrammingCore.Programs
{
  /// <summary>
  /// The motion simulation's (183) way of asking a program for its module.
  /// </summary>
  public static class ManagedProgramModuleExtensions
  {
    /// <summary>
    /// Returns the program's <see cref="IKrlModule"/>; with <paramref name="copyFromStore"/> the module
    /// is read (and parsed) again from the stored program files, so a run works on the current text.
    /// </summary>
    /// <param name="program">The program.</param>
    /// <param name="copyFromStore">Whether to take the module from the stored files, parsed.</param>
    /// <returns>The program's module.</returns>
    public static IKrlModule GetKrlModule(this IManagedProgram program, bool copyFromStore)
    {
      return copyFromStore ? program.GetKrlModule(ensureParsedModule: true) : program.GetKrlModule();
    }
  }
}
