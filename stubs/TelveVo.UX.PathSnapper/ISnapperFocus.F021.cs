// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    public partial interface ISnapperFocus
    {
        /// <summary>Builds the filtered focused segment again from the original one.</summary>
        void Restore();
    }
}
