/*
 * Starting point for an integer constant builder: from a non-null template or from a value.
 */
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedConstantIntegerBuilder
  {
    IConstantIntegerBuilder FromTemplate([NotNull] IKrlConstantInteger constantInteger);

    IConstantIntegerBuilder WithValue(int value);
  }
}
