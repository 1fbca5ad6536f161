// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>What the host's snapper found under the mouse: a position, if it found one.</summary>
    public partial class SnapResult
    {
        public bool HasResult { get; set; }

        public Vector3 Position { get; set; }

        /// <summary>The visual object (node) that was hit.</summary>
        public object VisualObject { get; set; }

        /// <summary>The geometric primitive that was hit (e.g. an <see cref="IEdge"/>).</summary>
        public object GeoPrimitive { get; set; }
    }
}
