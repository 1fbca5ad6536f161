/*
 * Two connection roles with explicit values: Source is 0, Sink is 1.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    public enum ConnectionRole
    {
        Source = 0,
        Sink = 1
    }
}
