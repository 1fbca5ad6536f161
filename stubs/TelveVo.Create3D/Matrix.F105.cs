// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>Whether the matrix is the identity (within 1e-9 per element).</summary>
        public bool IsIdentity => this.EqualsThreshold(Identity, 1e-9);
    }
}
