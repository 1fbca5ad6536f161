// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>Turns the frame so that its approach axis (A) points along the given vector.</summary>
        public void SetIJK(Vector3 ijk)
        {
            this.SetIJK(ijk.X, ijk.Y, ijk.Z);
        }
    }
}
