/*
 * Adds a settable IP address and a read-only number to both inherited device contracts.
 */
namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    public interface IEtherNetIpDevice : IScriptingDeviceDtm, IReplaceProfinetDevice
    {
        string IpAddress { get; set; }
        uint Number { get; }
    }
}
