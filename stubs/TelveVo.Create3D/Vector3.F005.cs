// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows.Media.Media3D;

namespace TelveVo.Create3D
{
    public partial class Vector3
    {
        public static explicit operator Point3D(Vector3 vector) => new Point3D(vector.X, vector.Y, vector.Z);

        public static explicit operator Vector3D(Vector3 vector) => new Vector3D(vector.X, vector.Y, vector.Z);
    }
}
