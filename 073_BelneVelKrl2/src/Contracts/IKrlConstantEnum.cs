/*
 * Enum constant contract, usable as an expression term, holding its value as a string.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstantEnum : IKrlConstant, IKrlTerm
    {
        string Value { get; }
    }
}
