// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        // The bottom row of the homogeneous 4x4 matrix (row-major, as N, O, A and P are read).
        public double Nw => m[12];
        public double Ow => m[13];
        public double Aw => m[14];
        public double Pw => m[15];
    }
}
