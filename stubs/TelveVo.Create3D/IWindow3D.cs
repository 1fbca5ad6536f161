// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A 3D window of the host with its camera.</summary>
    public partial interface IWindow3D
    {
        IView3D Camera { get; }
        void Render();
    }
}
