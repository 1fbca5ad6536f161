/*
 * File header entry holding an unsigned integer Value, so the value cannot be negative.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFileHeaderMinorRevision : IKrlFileHeader
    {
        uint Value { get; }
    }
}
