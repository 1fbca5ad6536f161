/*
 * Holds a rotation as three column vectors. Building it from angles, matrix products and
 * matrix–vector products are all delegated to BasicFunctions, which fills a prepared result
 * object.
 */
using System;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Rotation matrix with the columns U, V and W.
    /// </summary>
    [Serializable]
    public class Matrix
    {
        /// <summary>
        /// The default is the identity, with columns (1,0,0), (0,1,0) and (0,0,1).
        /// </summary>
        public Matrix()
            : this(new Vector(1, 0, 0), new Vector(0, 1, 0), new Vector(0, 0, 1))
        {
        }

        /// <summary>
        /// Builds the rotation of the orientation angles A, B, C (degrees) held in X, Y, Z.
        /// </summary>
        public Matrix(Vector orientation)
            : this()
        {
#pragma warning disable 612
            // Warning 612 flags the use of an obsolete member; this matrix is passed in as the
            // target to fill.
            BasicFunctions.cvtOriVecMa(orientation, this);
#pragma warning restore 612
        }

        public Matrix(Vector u, Vector v, Vector w)
        {
            U = u;
            V = v;
            W = w;
        }

        public Vector U { get; }

        public Vector V { get; }

        public Vector W { get; }

        public static Matrix operator *(Matrix m1, Matrix m2)
        {
            Matrix result = new Matrix();
#pragma warning disable 612
            BasicFunctions.mulMa(m1, m2, result);
#pragma warning restore 612
            return result;
        }

        public static Vector operator *(Matrix m, Vector v)
        {
            Vector result = new Vector();
#pragma warning disable 612
            BasicFunctions.mulMaVe(m, v, result);
#pragma warning restore 612
            return result;
        }

        public override bool Equals(object obj)
        {
            Matrix m = obj as Matrix;
            return m != null && m.U.realityEquals(U) && m.V.realityEquals(V) && m.W.realityEquals(W);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with the tolerance-based Equals, which
            // per-component hashes could not guarantee.
            return 0;
        }
    }
}
