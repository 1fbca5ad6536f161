// Stand-in for the 3D host's path snapper (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    public interface ISnapperPath
    {
    }
}
