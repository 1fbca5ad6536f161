// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Direction of the signals of a signal map, seen from the component.</summary>
    public enum SignalMapDirection
    {
        In,
        Out,
        Input = In,
        Output = Out
    }
}
