// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.

namespace TelveVo.UX.Shared
{
    public partial class PickAction
    {
        /// <summary>True for a picked result that the pick's match (if any) accepts.</summary>
        public bool MatchResult(PickResult result) => result != null && (resultFilter == null || resultFilter(result));
    }
}
