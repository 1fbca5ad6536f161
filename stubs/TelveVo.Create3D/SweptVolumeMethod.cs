// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Algorithm of the host's swept volume layout item.</summary>
    public enum SweptVolumeMethod
    {
        Method1,
        Method2,
    }
}
