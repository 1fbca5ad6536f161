/*
 * Abstract base for flow statements such as If, Loop and Interrupt.
 */
namespace BelneVel.Krl
{
    public abstract class InstructionFlow : Statement
    {
    }
}
