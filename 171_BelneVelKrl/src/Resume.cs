using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class Resume : InstructionFlow
    {
    }
}
