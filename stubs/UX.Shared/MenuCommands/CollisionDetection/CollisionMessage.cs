// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared.MenuCommands.CollisionDetection
{
    /// <summary>Published when a detector found collisions.</summary>
    public class CollisionMessage
    {
        public CollisionMessage(ICollisionDetector detector, IList<ICollisionRecord> records)
        {
            this.Detector = detector;
            this.Records = records;
        }

        public ICollisionDetector Detector { get; }
        public IList<ICollisionRecord> Records { get; }
    }
}
