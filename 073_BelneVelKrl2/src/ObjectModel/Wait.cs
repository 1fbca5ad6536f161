/*
 * Empty abstract base for WAIT statements, derived from InstructionFlow.
 */
namespace BelneVel.Krl2.ObjectModel
{
    internal abstract class Wait : InstructionFlow
    {
    }
}
