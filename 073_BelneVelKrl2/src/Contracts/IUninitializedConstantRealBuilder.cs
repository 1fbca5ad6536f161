/*
 * Starting point for a real constant builder. WithValue leads to the normal-form builder, while
 * WithMantissa and WithExponent lead to the scientific-form builder.
 */
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedConstantRealBuilder
  {
    IConstantRealBuilder FromTemplate([NotNull] IKrlConstantReal constantReal);

    IConstantRealBuilder FromString([NotNull] string realValue);

    IConstantRealBuilderNormal WithValue(double value);

    IConstantRealBuilderScientific WithMantissa(double value);

    IConstantRealBuilderScientific WithExponent(int value);
  }
}
