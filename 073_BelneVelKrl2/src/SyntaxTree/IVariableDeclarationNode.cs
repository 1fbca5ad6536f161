namespace BelneVel.Krl2.SyntaxTree
{
    /// <summary>
    /// A variable declaration node.
    /// </summary>
    [ParserRule("variableDeclaration", typeof (Nodes.VariableDeclarationNode))]
    public interface IVariableDeclarationNode : IVirtualSyntaxNode
    {
        /// <summary>
        /// Sets the initial value of a variable.
        /// </summary>
        /// <param name="value">The initial value.</param>
        void SetValue(string value);
    }
}
