/*
 * Kinds of unary operator; None is 0, so it is the default value.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Helper;
using BelneVel.Krl2.SyntaxTree;

namespace BelneVel.Krl2.ObjectModel
{
    public enum UnaryOperatorType
    {
        None,
        Not,
        BinaryNot
    }
}
