// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's signal map panel.</summary>
    public interface ISignalMapViewModel
    {
    }
}
