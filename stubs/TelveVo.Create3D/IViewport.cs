// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's 3D viewport.</summary>
    public interface IViewport
    {
        IWindow3D Window { get; }
    }
}
