using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Parsing;
using BelneVel.Krl2.SyntaxTree.Nodes;

namespace BelneVel.Krl2.SyntaxTree
{
    /// <summary>
    /// Interface for nodes that have at least one declaration node as a child.
    /// </summary>
    [ParserRule("declarationList", typeof(DeclarationListNode), Token = 94)]
    public interface IDeclarationListNode : IVirtualSyntaxNode
    {
        /// <summary>
        /// Adds a variable declaration to the tree.
        /// </summary>
        /// <param name="code">The declaration in KRL code.</param>
        void AddVariableDeclaration(string code);
    }

    /// <summary>
    /// Interface for nodes representing KRL file content.
    /// </summary>
    public interface IFileNode : IVirtualSyntaxNode
    {
        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The file name.</value>
        string FileName { get; set; }

        /// <summary>
        /// An event indicating whether the current KRL source file has changed.
        /// </summary>
        event EventHandler Changed;
    }

    /// <summary>
    /// Interface for nodes representing expressions containing array initialization.
    /// </summary>
    [ParserRule("arrayInitialization", typeof(ArrayInitializationNode), Token = 21)]
    public interface IArrayInitializationNode : IVirtualSyntaxNode
    {
        /// <summary>
        /// Gets or sets the array name used to initialize the current expression.
        /// </summary>
        /// <value>The array name.</value>
        string ArrayName { get; set; }
    }
}
