/*
 * Unsigned-integer value data that also exposes its Min and Max limits.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface IUIntValueData : ITypedValueData<uint>
    {
        uint Max { get; }
        uint Min { get; }
    }
}
