// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's text tables; without the host's tables a text is its key.</summary>
    public partial class HostLocalization
    {
        public string GetText(string key) => key;
    }
}
