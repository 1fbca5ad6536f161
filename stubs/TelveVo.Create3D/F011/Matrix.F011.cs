// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>The matrix itself: the host's matrix is a value, read through a nullable matrix's Value.</summary>
        public Matrix Value => this;
    }
}
