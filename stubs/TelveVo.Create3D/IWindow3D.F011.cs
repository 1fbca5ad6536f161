// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IWindow3D
    {
        /// <summary>Shows the view in the window, moving the camera there smoothly when animated.</summary>
        void ApplyView(IView3D view, bool animate);
    }
}
