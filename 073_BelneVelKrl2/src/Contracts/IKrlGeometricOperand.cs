/*
 * Operand that may be a call, an aggregate or an identifier reference. Each kind has an Is test, a
 * direct getter and a Try-getter that returns a bool and passes the value through an out
 * parameter.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlGeometricOperand : IKrlNode
    {
        IKrlCall GetCall();

        IKrlAggregate GetAggregate();

        IKrlIdentifierReference GetIdentifierReference();

        bool IsAggregate();
        
        bool IsCall();
        
        bool IsIdentifierReference();

        bool TryGetAggregate(out IKrlAggregate aggregate);

        bool TryGetCall(out IKrlCall call);

        bool TryGetIdentifierReference(out IKrlIdentifierReference identifierReference);
    }
}
