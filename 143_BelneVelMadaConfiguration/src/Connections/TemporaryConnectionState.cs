/*
 * Three per-connection states with explicit values: unchanged, to delete, to add.
 */
namespace BelneVel.MadaConfiguration.Connections
{
    public enum TemporaryConnectionState
    {
        Unchanged = 0,
        ToDelete = 1,
        ToAdd = 2
    }
}
