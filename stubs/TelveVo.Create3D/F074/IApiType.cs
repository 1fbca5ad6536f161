// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Marks the host's objects that scripts (the host's Python API) can reach.</summary>
    public interface IApiType
    {
    }
}
