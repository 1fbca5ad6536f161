// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A page of the host's backstage (e.g. "OptionsBackstage").</summary>
    public interface IBackstageViewModel
    {
        string Id { get; }
    }
}
