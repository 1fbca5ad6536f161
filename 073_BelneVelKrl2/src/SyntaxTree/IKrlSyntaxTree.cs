/*
 * Syntax tree contract that adds a Changed event to IVirtualSyntaxNode.
 */
using BelneVel.Krl2.ObjectModel;
using System;

namespace BelneVel.Krl2.SyntaxTree
{
    public interface IKrlSyntaxTree : IVirtualSyntaxNode
    {
        event EventHandler Changed;
    }
}
