// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public abstract partial class DockableScreen
    {
        /// <summary>Width the host gives the pane when it docks the screen.</summary>
        public double Width { get; set; }
    }
}
