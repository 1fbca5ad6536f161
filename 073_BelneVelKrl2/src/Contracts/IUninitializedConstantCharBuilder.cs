/*
 * Starting point for a char constant builder: from a non-null template, or from a value given as a
 * char or as an int.
 */
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedConstantCharBuilder
  {
    IConstantCharBuilder FromTemplate([NotNull] IKrlConstantChar constantChar);

    IConstantCharBuilder WithValue(char value);

    IConstantCharBuilder WithValue(int value);
  }
}
