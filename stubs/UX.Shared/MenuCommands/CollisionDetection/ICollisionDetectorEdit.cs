// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.Shared.MenuCommands.CollisionDetection
{
    /// <summary>The host's editor of one collision detector.</summary>
    public interface ICollisionDetectorEdit
    {
        ICollisionDetector Detector { get; set; }
    }
}
