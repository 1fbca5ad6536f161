/*
 * Abstract base for move instructions, adding nothing to a plain statement.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal abstract class InstructionMove : Statement
    {
    }
}
