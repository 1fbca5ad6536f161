// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Published to highlight a hovered object in the scene; without a result it clears the highlight.</summary>
    public class PickMessage
    {
        public PickMessage()
        {
        }

        public PickMessage(PickResult pickResult, bool overSceneView)
        {
            PickResult = pickResult;
        }

        public PickResult PickResult { get; }
    }
}
