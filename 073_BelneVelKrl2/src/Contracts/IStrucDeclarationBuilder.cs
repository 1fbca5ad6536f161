/*
 * Fluent builder for structure declarations. Members are added by type and name or removed by
 * name, and Build returns the declaration.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IStrucDeclarationBuilder
  {
    IKrlStrucDeclaration Build();

    IStrucDeclarationBuilder IsGlobal(bool value);

    IStrucDeclarationBuilder WithComment(string text);

    IStrucDeclarationBuilder WithName(string name);

    IStrucDeclarationBuilder AddMember(IKrlDataType type, string memberName);

    IStrucDeclarationBuilder RemoveMember(string memberName);
  }
}
