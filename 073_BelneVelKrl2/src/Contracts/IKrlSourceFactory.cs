/*
 * Factory for an IKrlSource per file path, with a capability check, direct creation and a Try
 * variant that passes the result through an out parameter.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSourceFactory
    {
        bool CanCreateSource(string filePath);

        IKrlSource CreateSource(string filePath);

        bool TryCreateSource(string filePath, out IKrlSource source);
    }
}
