/*
 * Starting point for a string constant builder: from a non-null template or from a value.
 */
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedConstantStringBuilder
  {
    IConstantStringBuilder FromTemplate([NotNull] IKrlConstantString constantString);

    IConstantStringBuilder WithValue(string value);
  }
}
