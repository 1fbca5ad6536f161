using System;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Three-dimensional vector used by the matrix-based frame computations.
    /// </summary>
    [Serializable]
    public class Vector
    {
        public Vector()
        {
        }

        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector Zero => new Vector();

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// Compares the components with the tolerance of the frame computations.
        /// </summary>
        public bool realityEquals(Vector v)
        {
            return Math.Abs(X - v.X) < BasicFunctions.EPSILON && Math.Abs(Y - v.Y) < BasicFunctions.EPSILON && Math.Abs(Z - v.Z) < BasicFunctions.EPSILON;
        }

        public static Vector operator +(Vector v1, Vector v2)
        {
            return new Vector(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }
    }
}
