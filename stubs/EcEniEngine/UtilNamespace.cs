// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine.Util
{
    internal static class UtilNamespace
    {
    }
}
