/*
 * Starting point for a structure declaration builder: parse text, copy a non-null template, begin
 * with a name, or start from an existing base data type.
 */
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedStrucDeclarationBuilder
  {
    IStrucDeclarationBuilder FromString(string structDeclaration);

    IStrucDeclarationBuilder FromTemplate([NotNull] IKrlStrucDeclaration strucDeclaration);

    IStrucDeclarationBuilder WithName(string strucName);

    IStrucDeclarationBuilder FromType(IKrlBaseDataType dataType);
  }
}
