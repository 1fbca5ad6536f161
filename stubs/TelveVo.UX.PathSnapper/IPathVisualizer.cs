// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using System;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A stage of the snapper pipeline that shows the path in the 3D view.</summary>
    public interface IPathVisualizer : IPathSnapperStage, IDisposable
    {
        /// <summary>Whether the visualisation is rebuilt when the camera changes.</summary>
        bool UpdateWhenCameraChanged { get; set; }

        /// <summary>Removes what is shown.</summary>
        void Reset();

        /// <summary>Shows the path with the focused segment.</summary>
        void Visualize(ISnapperPath path, ISnapperFocus snapperFocus);
    }
}
