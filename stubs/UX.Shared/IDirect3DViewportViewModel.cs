// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The view model of the host's 3D viewport.</summary>
    public interface IDirect3DViewportViewModel
    {
    }
}
