// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A page of the host's info view (exported by add-ons; the host shows them by their order).</summary>
    public interface IInfoServiceViewModel
    {
        IHeaderModel Header { get; }

        string Id { get; }
    }
}
