/*
 * Kind of connection manager reported by IFieldBusProvider.ManagerType.
 */
namespace LanviTix.FieldBus.Infrastructure
{
    public enum ConnectionManagerType
    {
        Emulator,
        Wov,
        ROX,
        SIM
    }
}
