/*
 * Starting point for a variable declaration builder: parse text, copy a template, set the type
 * first, or set the first identifier with array dimensions that may be left empty.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IUninitializedVariableDeclarationBuilder
  {
    IVariableDeclarationBuilder FromString(string variableDeclaration);

    IVariableDeclarationBuilder FromTemplate(IVariableDeclaration template);

    IVariableDeclarationBuilder WithDataType(IKrlDataType type);

    IVariableDeclarationBuilder WithIdentifier(string identifier, params int[] dimensions);
  }
}
