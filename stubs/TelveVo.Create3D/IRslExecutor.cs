// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The executor of the host's own robot language.</summary>
    public interface IRslExecutor : IExecutor
    {
    }
}
