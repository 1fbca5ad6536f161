/*
 * String constant contract, usable as an expression term, exposing its string value.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstantString : IKrlConstant, IKrlTerm
    {
        string Value { get; }
    }
}
