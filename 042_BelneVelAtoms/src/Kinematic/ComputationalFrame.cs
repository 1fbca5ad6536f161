using System;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Compute able Frame using Matrix, slow version
    /// </summary>
    [Obsolete("Use Frame instead.")]
    public class ComputationalFrame
    {
        private Matrix oriMatrix;
        private Vector pos;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pos">position Vector</param>
        /// <param name="oriMatrix">orientation Matrix</param>
        public ComputationalFrame(Vector pos, Matrix oriMatrix)
        {
            // The position is copied, so later changes to the caller's vector don't move this
            // frame.
            this.pos = new Vector(pos.X, pos.Y, pos.Z);
            this.oriMatrix = oriMatrix;
        }

        /// <summary>
        /// Translation based constructor
        /// </summary>
        /// <param name="f">Frame</param>
        public ComputationalFrame(Frame f)
        {
            pos = new Vector(f.X, f.Y, f.Z);
            oriMatrix = new Matrix(new Vector(f.A, f.B, f.C));
        }

        /// <summary>
        /// X-value of position Vector
        /// </summary>
        public double X { get { return pos.X; } set { pos.X = value; } }
        /// <summary>
        /// Y-value of position Vector
        /// </summary>
        public double Y { get { return pos.Y; } set { pos.Y = value; } }
        /// <summary>
        /// Z-value of position Vector
        /// </summary>
        public double Z { get { return pos.Z; } set { pos.Z = value; } }
        /// <summary>
        /// position vector
        /// </summary>
        public Vector Position { get { return pos; } set { pos = value; } }
        /// <summary>
        /// orientation Matrix
        /// </summary>
        public Matrix OrientationMatrix { get { return oriMatrix; } set { oriMatrix = value; } }

        /// <summary>
        /// Transform to Frame struct
        /// </summary>
        /// <returns>Frame</returns>
        public Frame ToFrame()
        {
            Vector orientation = new Vector();
            // At B = ±90° cvtMaOriVec returns C = 0, so the angles may differ from those the frame
            // was built from while describing the same orientation.
            BasicFunctions.cvtMaOriVec(oriMatrix, orientation);
            return new Frame(pos, orientation);
        }

        /// <summary>
        /// return frame parameters as array
        /// </summary>
        /// <returns>[x,y,z,a,b,c]</returns>
        public double[] ToArray()
        {
            return ToFrame().ToArray();
        }

        /// <summary>
        /// KRL representation of this Frame
        /// </summary>
        /// <returns>{x x.xx,y y.yy,z z.zz,a a.aa,b b.bb,c c.cc}</returns>
        public string ToKRL()
        {
            return ToFrame().ToKRL();
        }

        /// <summary>
        /// *Operator - combines two frames
        /// </summary>
        public static ComputationalFrame operator *(ComputationalFrame f1, ComputationalFrame f2)
        {
            // Expresses f2 in f1: position R1·p2 + p1, orientation R1·R2. Example: f1 at (100, 0,
            // 0) turned 90° about Z with f2 at (10, 0, 0) gives (100, 10, 0).
            return new ComputationalFrame(f1.oriMatrix * f2.pos + f1.pos, f1.oriMatrix * f2.oriMatrix);
        }

        /// <summary>
        /// Apply additional rotation to this frame
        /// </summary>
        /// <param name="f">frame</param>
        /// <param name="m">rotation</param>
        public static ComputationalFrame operator *(ComputationalFrame f, Matrix m)
        {
            // Right-multiplying rotates about the frame's own axes, and the position stays the
            // same.
            return new ComputationalFrame(f.pos, f.oriMatrix * m);
        }

        /// <summary>
        /// Not-Operator - returns inverted frame
        /// </summary>
        /// <param name="f">frame to invert</param>
        /// <returns>inverted frame</returns>
        public static ComputationalFrame operator !(ComputationalFrame f)
        {
            // Rigid inverse: orientation is the transpose Rᵀ and position is -Rᵀ·p, which holds
            // only for an orthonormal matrix. Example: (100, 0, 0) turned 90° about Z inverts to
            // position (0, 100, 0).
            return new ComputationalFrame(
                new Vector(
                    -f.pos.X * f.oriMatrix.U.X - f.pos.Y * f.oriMatrix.U.Y - f.pos.Z * f.oriMatrix.U.Z,
                    -f.pos.X * f.oriMatrix.V.X - f.pos.Y * f.oriMatrix.V.Y - f.pos.Z * f.oriMatrix.V.Z,
                    -f.pos.X * f.oriMatrix.W.X - f.pos.Y * f.oriMatrix.W.Y - f.pos.Z * f.oriMatrix.W.Z),
                new Matrix(
                    new Vector(f.oriMatrix.U.X, f.oriMatrix.V.X, f.oriMatrix.W.X),
                    new Vector(f.oriMatrix.U.Y, f.oriMatrix.V.Y, f.oriMatrix.W.Y),
                    new Vector(f.oriMatrix.U.Z, f.oriMatrix.V.Z, f.oriMatrix.W.Z))
                );
        }

        /// <summary>
        /// Combination - translates one frame by the a vector
        /// </summary>
        /// <param name="f">frame to translate</param>
        /// <param name="v">translate by v</param>
        /// <returns>modified frame</returns>
        public static ComputationalFrame operator +(ComputationalFrame f, Vector v)
        {
            // v is added in the parent's axes and is not rotated by the orientation.
            return new ComputationalFrame(f.pos + v, f.oriMatrix);
        }

        public bool Equals(ComputationalFrame f)
        {
            // Throws NullReferenceException when f is null.
            return f.OrientationMatrix.Equals(OrientationMatrix) && f.Position.realityEquals(Position);
        }
    }
}
