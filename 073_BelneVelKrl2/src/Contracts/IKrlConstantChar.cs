/*
 * Character constant with a char value and a KrlCharacterFormat. Unlike the other constant
 * contracts here, it does not extend IKrlTerm.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstantChar : IKrlConstant
    {
        char Value { get; }
        
        KrlCharacterFormat Format { get; }
    }
}
