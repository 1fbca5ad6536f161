/*
 * Sign node exposing the sign character and an integer factor.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSign : IKrlNode
    {
        char Value { get; }

        int Factor { get; }
    }
}
