/*
 * Constant with a typed Value of T beside the untyped accessors.
 */
namespace BelneVel.Krl.Interfaces
{
    public interface IConstantGeneric<T> : IConstant
    {
        T Value { get; set; }
    }
}
