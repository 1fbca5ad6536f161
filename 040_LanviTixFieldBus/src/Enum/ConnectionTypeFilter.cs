/*
 * Connection filter for IConnectionSite.GetConnections: All, Sim or Specified.
 */
namespace LanviTix.FieldBus.Enum
{
    public enum ConnectionTypeFilter
    {
        All,
        Sim,
        Specified
    }
}
