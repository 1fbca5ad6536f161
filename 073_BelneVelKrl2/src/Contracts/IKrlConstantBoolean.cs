/*
 * Boolean constant contract, usable as an expression term, exposing a typed bool value.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstantBoolean : IKrlConstant, IKrlTerm
    {
        bool Value { get; }
    }
}
