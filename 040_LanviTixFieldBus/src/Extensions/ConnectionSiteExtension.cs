using System.Collections.Generic;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Extensions
{
  public static class ConnectionSiteExtension
  {
    /// <summary>
    /// All links of the signal, simulated and specified alike (the call of the WorkVisual
    /// fieldbus integration, which has no filter).
    /// </summary>
    public static IEnumerable<IConnection> GetConnections(this IConnectionSite connectionSite, ISignal signal)
    {
      return connectionSite.GetConnections(signal, ConnectionTypeFilter.All);
    }
  }
}
