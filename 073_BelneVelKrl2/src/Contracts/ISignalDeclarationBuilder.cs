/*
 * Fluent builder for signal declarations. Each setter returns the builder so that calls chain, and
 * Build produces the declaration. WithEndIndex takes a nullable int, so a signal can have a start
 * index alone.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface ISignalDeclarationBuilder
  {
    ISignalDeclarationBuilder AsDigitalInput();

    ISignalDeclarationBuilder AsDigitalOutput();

    IKrlSignalDeclaration Build();

    ISignalDeclarationBuilder WithComment(string text);

    ISignalDeclarationBuilder WithConstantValue(bool value);

    ISignalDeclarationBuilder WithEndIndex(int? index);

    ISignalDeclarationBuilder IsGlobal(bool value);

    ISignalDeclarationBuilder WithSignalType(SignalType type);

    ISignalDeclarationBuilder WithStartIndex(int index);

    ISignalDeclarationBuilder WithName(string name);
  }
}
