// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A 3D view window of the host.</summary>
    public interface IWindow3D
    {
        ICamera Camera { get; }

        void Render();
    }
}
