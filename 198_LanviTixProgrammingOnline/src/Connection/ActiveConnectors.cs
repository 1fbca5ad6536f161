/*
 * Enumerates the connector kinds, including Disconnected; implicit values run 0 to 3 in
 * declaration order.
 */
namespace LanviTix.Programming.Online.Connection
{
    public enum ActiveConnectors
    {
        Vrc,
        ServiceHost,
        OfficeLite,
        Disconnected,
    }
}
