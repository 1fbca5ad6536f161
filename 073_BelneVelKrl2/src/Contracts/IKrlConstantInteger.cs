/*
 * Integer constant term exposing its int value and a KrlNumberFormat.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstantInteger : IKrlConstant, IKrlTerm
    {
        int Value { get; }

        KrlNumberFormat NumberFormat { get; }
    }
}
