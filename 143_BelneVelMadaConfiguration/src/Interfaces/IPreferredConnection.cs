/*
 * Names a component, an index and a channel, all read-only.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IPreferredConnection
    {
        string Component { get; }
        int Index { get; }

        int Channel { get; }
    }
}
