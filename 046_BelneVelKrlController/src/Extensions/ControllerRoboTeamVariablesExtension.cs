/*
 * Supplies the memory value for $PINGCOOPKRC when that name is requested in any letter case, and
 * returns null for every other name.
 */
namespace BelneVel.KrlController.Extensions
{
  using BelneVel.Krl2.Contracts;
  using BelneVel.KrlInterpreter.Memory;
  using BelneVel.KrlInterpreter.Memory.Rules;
  using BelneVel.KrlInterpreter.Memory.Values;

  internal class ControllerRoboTeamVariablesExtension : IMemoryValueFactoryExtension
  {
    /// <inheritdoc />
    public IMemoryValue CreateMemoryValue(IMemoryScope memoryScope, string name, IVariableDeclaration variableDeclaration, object value)
    {
      if ("$PINGCOOPKRC".Equals(name, System.StringComparison.InvariantCultureIgnoreCase))
      {
        // Starts at 0 under the upper-case name, whatever casing was asked for; the RoboTeam
        // handler later sets it with Requesters.System.
        return new MemoryValue("$PINGCOOPKRC", memoryScope, variableDeclaration, 0, AccessRules.ReadonlyForInterpreters);
      }

      return null;
    }
  }
}
