// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>How a new snap is added to the path.</summary>
    public enum AppendMode
    {
        Append,
        Replace,
    }
}
