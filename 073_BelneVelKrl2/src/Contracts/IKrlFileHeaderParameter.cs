/*
 * File header entry holding a name and a value, both as strings.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFileHeaderParameter : IKrlFileHeader
    {
        string Name { get; }

        string Value { get; }
    }
}
