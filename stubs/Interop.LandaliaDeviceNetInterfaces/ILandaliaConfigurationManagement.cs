// Stand-in for the Interop.LandaliaDeviceNetInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaDeviceNetInterfaces
{
    public interface ILandaliaConfigurationManagement
    {
    }
}
