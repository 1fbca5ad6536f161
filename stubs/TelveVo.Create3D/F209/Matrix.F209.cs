// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        // The bottom row of the homogeneous 4x4 matrix; the host's frames are affine, so it is (0, 0, 0, 1).
        public double Nw => 0;
        public double Ow => 0;
        public double Aw => 0;
        public double Pw => 1;
    }
}
