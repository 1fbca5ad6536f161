/*
 * Starting point for a signal declaration builder: parse text, copy a non-null template, or begin
 * with a name.
 */
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedSignalDeclarationBuilder
  {
    ISignalDeclarationBuilder FromString(string signalDeclaration);

    ISignalDeclarationBuilder FromTemplate([NotNull] IKrlSignalDeclaration signalDeclaration);

    ISignalDeclarationBuilder WithName(string signalName);
  }
}
