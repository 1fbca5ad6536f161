// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>
    /// The snapper's overlay visualizer: a derived class fills Meshes and Colors (one colour per mesh)
    /// in UpdateVisualization; the host's overlay draws them (no 3D view here: they are only kept).
    /// </summary>
    public abstract class Overlay3DPathVisualizer : IPathVisualizer
    {
        public IList<MeshGeometry3D> Meshes { get; } = new List<MeshGeometry3D>();

        public IList<Color> Colors { get; } = new List<Color>();

        public bool UpdateWhenCameraChanged { get; set; }

        /// <summary>The path being shown.</summary>
        protected ISnapperPath Path { get; private set; }

        /// <summary>The focus given with the path.</summary>
        protected ISnapperFocus SnapperFocus { get; private set; }

        public void Visualize(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            Reset();
            Path = path;
            SnapperFocus = snapperFocus;
            if (path != null)
            {
                UpdateVisualization();
            }
        }

        public virtual void Reset()
        {
            Meshes.Clear();
            Colors.Clear();
        }

        public void Dispose()
        {
            Reset();
        }

        /// <summary>Fills Meshes and Colors for Path and SnapperFocus.</summary>
        protected abstract void UpdateVisualization();
    }
}
