// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    /// <summary>The host's snapper position: a frame with properties and surface normals.</summary>
    public partial class SnapperPosition : ISnapperPosition
    {
        public Matrix Position { get; set; }

        public IList<ISnapperProperty> Properties { get; } = new List<ISnapperProperty>();

        public IList<Vector3> SurfaceNormals { get; } = new List<Vector3>();

        /// <summary>A copy with copies of the properties and the same normals.</summary>
        public ISnapperPosition Clone()
        {
            var copy = new SnapperPosition { Position = this.Position };
            foreach (ISnapperProperty property in this.Properties)
            {
                copy.Properties.Add(property.Clone());
            }

            foreach (Vector3 normal in this.SurfaceNormals.ToList())
            {
                copy.SurfaceNormals.Add(normal);
            }

            return copy;
        }

        public ISimNode Node { get; set; }
    }
}
