// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Vector3
    {
        /// <summary>The direction turned by the matrix's rotation (its translation is left out).</summary>
        public static Vector3 TransformDirection(Vector3 direction, Matrix matrix) => direction.TransformDirection(matrix);
    }
}
