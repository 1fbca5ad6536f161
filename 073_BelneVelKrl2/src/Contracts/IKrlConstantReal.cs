/*
 * Real constant term exposing its double value, plus a mantissa, an integer exponent and a
 * scientific-notation flag.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstantReal : IKrlConstant, IKrlTerm
    {
        int Exponent { get; }

        bool IsScientificNotation { get; }

        double Mantissa { get; }

        double Value { get; }
    }
}
