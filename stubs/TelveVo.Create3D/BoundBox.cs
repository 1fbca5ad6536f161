// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The axis-aligned bounding box of a geometry set.</summary>
    public class BoundBox
    {
        public BoundBox(Vector3 min, Vector3 max)
        {
            this.Min = min;
            this.Max = max;
        }

        public Vector3 Min { get; }
        public Vector3 Max { get; }
        public Vector3 Center => new Vector3((this.Min.X + this.Max.X) / 2, (this.Min.Y + this.Max.Y) / 2, (this.Min.Z + this.Max.Z) / 2);
    }
}
