/*
 * Abstract common base for WAIT instructions, adding no members.
 */
namespace BelneVel.Krl
{
    public abstract class Wait : InstructionFlow
    { }
}
