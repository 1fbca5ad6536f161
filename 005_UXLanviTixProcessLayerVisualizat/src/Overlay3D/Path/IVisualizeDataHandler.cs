/*
 * Receives lists of path view segments along with a partial-update flag, and can be reset.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;

    public interface IVisualizeDataHandler
    {
        void AddViewSegments(bool doPartialUpdate, IList<IPathViewSegment> pathViewSegments);

        void Reset();
    }
}
