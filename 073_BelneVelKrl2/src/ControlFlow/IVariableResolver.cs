/*
 * Resolves a variable, given by name or by identifier reference, to a ResolvedResult.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ControlFlow
{
  public interface IVariableResolver
  {
    ResolvedResult Resolve(string variableName);

    ResolvedResult Resolve(IKrlIdentifierReference reference);
  }
}
