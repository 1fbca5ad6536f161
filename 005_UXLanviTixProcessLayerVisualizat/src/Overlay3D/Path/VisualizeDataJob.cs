using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    /// <summary>
    /// The datastructure to glue the display path.
    /// </summary>
    public class VisualizeDataJob
    {
        /// <summary>
        /// Gets or sets a value determining if the Partial Update should be used.
        /// </summary>
        public bool DoPartialUpdate { get; set; }

        /// <summary>
        /// Gets or sets the path view segments.
        /// </summary>
        /// <value>The path view segments.</value>
        public IList<IPathViewSegment> PathViewSegments { get; set; }
    }
}
