// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        public static Matrix Multiply(Matrix a, Matrix b) => a * b;
    }
}
