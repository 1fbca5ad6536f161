/*
 * Fluent builder for variable declarations. Every method except Build returns the builder, so
 * calls chain. Identifiers take their array dimensions as params int[], which may be left empty.
 */
namespace BelneVel.Krl2.Contracts
{
  public interface IVariableDeclarationBuilder
  {
    IVariableDeclarationBuilder AddIdentifier(string identifier, params int[] dimensions);

    IVariableDeclaration Build();

    /// <summary>
    /// This overload changes the dimensions of one named identifier; the overload below takes no
    /// name.
    /// </summary>
    IVariableDeclarationBuilder ChangeDimensions(string identifier, params int[] dimensions);

    IVariableDeclarationBuilder ChangeDimensions(params int[] dimensions);

    /// <summary>
    /// Identifiers can be cleared, removed, kept singly or replaced before Build.
    /// </summary>
    IVariableDeclarationBuilder ClearIdentifiers();

    IVariableDeclarationBuilder FromString(string variableDeclaration);

    IVariableDeclarationBuilder FromTemplate(IVariableDeclaration template);

    IVariableDeclarationBuilder KeepOnlyIdentifier(string identifier);

    IVariableDeclarationBuilder RemoveIdentifier(string identifier);

    IVariableDeclarationBuilder ReplaceIdentifier(string existingIdentifier, string identifier, params int[] dimensions);

    IVariableDeclarationBuilder ReplaceIdentifiers(string identifier, params int[] dimensions);

    IVariableDeclarationBuilder WithComment(string text);

    /// <summary>
    /// The data type can be given as a node or by type name.
    /// </summary>
    IVariableDeclarationBuilder WithDataType(IKrlDataType type);

    IVariableDeclarationBuilder WithDataType(string typeName);

    IVariableDeclarationBuilder WithDeclKeyword(bool value);

    /// <summary>
    /// The initial value can be a constant or an aggregate.
    /// </summary>
    IVariableDeclarationBuilder WithInitialValue(IKrlConstant value);

    IVariableDeclarationBuilder WithInitialValue(IKrlAggregate value);

    IVariableDeclarationBuilder WithIsConstant(bool value);

    IVariableDeclarationBuilder WithIsGlobal(bool value);
  }

}
