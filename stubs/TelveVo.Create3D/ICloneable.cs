// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's typed copy of an object.</summary>
    public interface ICloneable<out T>
    {
        T Clone();
    }
}
