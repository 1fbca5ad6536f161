// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared.MenuCommands.CollisionDetection
{
    /// <summary>The host's collision detection: the detectors of the layout.</summary>
    public interface IDetectorManager
    {
        List<ICollisionDetector> AllDetectors { get; }
        /// <summary>The detector that tests the selection against the world.</summary>
        ICollisionDetector SelectionDetector { get; }
    }
}
