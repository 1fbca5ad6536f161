// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IWindow3D
    {
        /// <summary>Redraws the window (done by the host's renderer).</summary>
        void Render();
    }
}
