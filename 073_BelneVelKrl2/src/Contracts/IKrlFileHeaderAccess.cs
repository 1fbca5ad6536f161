/*
 * File header entry whose only own member is a string Value.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFileHeaderAccess : IKrlFileHeader
    {
        string Value { get; }
    }
}
