/*
 * Abstract statement base that adds no members to Statement.
 */
namespace BelneVel.Krl
{
    public abstract class InstructionMove : Statement
    {
    }
}
