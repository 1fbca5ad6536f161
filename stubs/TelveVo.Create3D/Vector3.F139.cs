// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Vector3
    {


        /// <summary>True when every coordinate differs from the other's by at most the threshold.</summary>
        public bool EqualsThreshold(Vector3 other, double threshold)
        {
            return other != null
                   && System.Math.Abs(this.X - other.X) <= threshold
                   && System.Math.Abs(this.Y - other.Y) <= threshold
                   && System.Math.Abs(this.Z - other.Z) <= threshold;
        }
    }
}
