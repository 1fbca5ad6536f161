/*
 * Element that carries a settable constant and a read-only identifier.
 */
namespace BelneVel.Krl.Interfaces
{
    public interface IConstantHolding
    {
        IConstant Constant { get; set; }
        string Identifier { get; }
    }
}
