// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Vector3
    {
        public static Vector3 Add(Vector3 a, Vector3 b) => a + b;

        public static Vector3 Subtract(Vector3 a, Vector3 b) => a - b;

        public static double Dot(Vector3 a, Vector3 b) => a * b;

        /// <summary>Equal within the host's default tolerance (1e-6).</summary>
        public bool EqualsThreshold(Vector3 other) => this.EqualsThreshold(other, 1e-6);

        /// <summary>The direction turned by the matrix's rotation (its translation is left out).</summary>
        public Vector3 TransformDirection(Matrix matrix)
        {
            return new Vector3(
                matrix.Nx * this.X + matrix.Ox * this.Y + matrix.Ax * this.Z,
                matrix.Ny * this.X + matrix.Oy * this.Y + matrix.Ay * this.Z,
                matrix.Nz * this.X + matrix.Oz * this.Y + matrix.Az * this.Z);
        }
    }
}
