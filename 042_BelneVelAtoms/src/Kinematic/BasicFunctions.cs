/*
 * Converts three degree angles to and from a 3x3 rotation matrix whose columns are U, V and W,
 * multiplies matrices, vectors and frames, and works out a frame reference's world position. The
 * in-place helpers write into objects the caller supplies instead of returning new ones.
 * cvtOriVecMa builds the matrix as Rz(X)·Ry(Y)·Rx(Z), and cvtMaOriVec recovers X, Y and Z from
 * such a matrix. World positions come from recursing up the ParentFrame chain and multiplying
 * ComputationalFrame values from the root down.
 */
using System;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Kinematic
{
    public static class BasicFunctions
    {
        /// <summary>
        /// Multiplying radians by DEG gives degrees, and multiplying degrees by RAD gives radians;
        /// for example, Math.PI / 2 * DEG is 90.
        /// </summary>
        public const double DEG = 180.0 / Math.PI;
        public const double RAD = Math.PI / 180.0;
        public const double PI_HALF = Math.PI / 2;
        /// <summary>
        /// cvtMaOriVec treats a matrix as turned to ±90 degrees about Y when cos Y falls below this
        /// threshold.
        /// </summary>
        public const double EPSILON = 0.0000001;

        public static double RadToDeg(double radian)
        {
            return radian * DEG;
        }

        public static double DegToRad(double degree)
        {
            return degree * RAD;
        }

        [Obsolete]
        public static void cvtMaOriVec(Matrix m, Vector oriVector)
        {
            // X is read from the first column's Y and X parts, Y from -U.Z and cos Y, and Z from
            // the third-row entries V.Z and W.Z.
            double a = m.U.Y;
            double b = m.U.X;
            double c = -m.U.Z;
            double d = 1.0 - c * c;
            // Rounding can push c * c slightly above 1, so the value is clamped to 0 before the
            // square root to avoid NaN. Because d is cos Y and never negative, Y stays within
            // -90..90.
            d = d < 0.0 ? 0.0 : Math.Sqrt(d);
            double e = m.V.Z;
            double f = m.W.Z;
            // At ±90 degrees about Y, X and Z cannot be told apart, so Z is fixed at atan2(0, 1) =
            // 0. With Z = 0 the V column is (-sinX, cosX, 0), which makes atan2(-V.X, V.Y) equal
            // X. For example, Y = 90 gives U.Z = -1, so c = 1 and d = 0.
            if (d < EPSILON)
            {
                b = m.V.Y;
                a = -m.V.X;
                f = 1.0;
                e = 0.0;
            }
            oriVector.X = RadToDeg(Math.Atan2(a, b));
            oriVector.Y = RadToDeg(Math.Atan2(c, d));
            oriVector.Z = RadToDeg(Math.Atan2(e, f));
        }

        [Obsolete]
        public static void cvtOriVecMa(Vector oriVector, Matrix m)
        {
            double cosX = Math.Cos(DegToRad(oriVector.X));
            double cosY = Math.Cos(DegToRad(oriVector.Y));
            double cosZ = Math.Cos(DegToRad(oriVector.Z));
            double sinX = Math.Sin(DegToRad(oriVector.X));
            double sinY = Math.Sin(DegToRad(oriVector.Y));
            double sinZ = Math.Sin(DegToRad(oriVector.Z));
            // With all three angles at 0 this writes the identity matrix.
            m.U.X = cosX * cosY;
            m.U.Y = sinX * cosY;
            m.U.Z = -sinY;
            m.V.X = cosX * sinY * sinZ - sinX * cosZ;
            m.V.Y = sinX * sinY * sinZ + cosX * cosZ;
            m.V.Z = cosY * sinZ;
            m.W.X = cosX * sinY * cosZ + sinX * sinZ;
            m.W.Y = sinX * sinY * cosZ - cosX * sinZ;
            m.W.Z = cosY * cosZ;
        }

        [Obsolete]
        public static void mulMa(Matrix m1, Matrix m2, Matrix m)
        {
            // Each entry of m is written as soon as it is computed, so m must be a different
            // object from m1 and m2, or later terms will read values that were already
            // overwritten.
            m.U.X = m1.U.X * m2.U.X + m1.V.X * m2.U.Y + m1.W.X * m2.U.Z;
            m.U.Y = m1.U.Y * m2.U.X + m1.V.Y * m2.U.Y + m1.W.Y * m2.U.Z;
            m.U.Z = m1.U.Z * m2.U.X + m1.V.Z * m2.U.Y + m1.W.Z * m2.U.Z;
            m.V.X = m1.U.X * m2.V.X + m1.V.X * m2.V.Y + m1.W.X * m2.V.Z;
            m.V.Y = m1.U.Y * m2.V.X + m1.V.Y * m2.V.Y + m1.W.Y * m2.V.Z;
            m.V.Z = m1.U.Z * m2.V.X + m1.V.Z * m2.V.Y + m1.W.Z * m2.V.Z;
            m.W.X = m1.U.X * m2.W.X + m1.V.X * m2.W.Y + m1.W.X * m2.W.Z;
            m.W.Y = m1.U.Y * m2.W.X + m1.V.Y * m2.W.Y + m1.W.Y * m2.W.Z;
            m.W.Z = m1.U.Z * m2.W.X + m1.V.Z * m2.W.Y + m1.W.Z * m2.W.Z;
        }

        [Obsolete]
        public static void mulMaVe(Matrix m, Vector v, Vector res)
        {
            // res is written one component at a time while v is still being read, so res must not
            // be the same object as v.
            res.X = m.U.X * v.X + m.V.X * v.Y + m.W.X * v.Z;
            res.Y = m.U.Y * v.X + m.V.Y * v.Y + m.W.Y * v.Z;
            res.Z = m.U.Z * v.X + m.V.Z * v.Y + m.W.Z * v.Z;
        }

        [Obsolete]
        public static void mulFrMa(ComputationalFrame f, Matrix m, ComputationalFrame res)
        {
            // The product goes into a fresh matrix because mulMa cannot write into one of its own
            // inputs. The rotation is multiplied on the right, so it applies in the frame's own
            // axes, and the position is not changed.
            Matrix help = new Matrix();
            mulMa(f.OrientationMatrix, m, help);
            res.OrientationMatrix = help;
            res.Position = f.Position;
        }

        [Obsolete("Use Vector.Add")]
        public static void addVe(Vector v1, Vector v2, Vector res)
        {
            res.X = v1.X + v2.X;
            res.Y = v1.Y + v2.Y;
            res.Z = v1.Z + v2.Z;
        }

        [Obsolete("Use Vector.Multiply")]
        public static void mulVeRe(Vector v, double d, Vector res)
        {
            res.X = v.X * d;
            res.Y = v.Y * d;
            res.Z = v.Z * d;
        }

        [Obsolete("Use Frame.MultiplyCross")]
        public static void mulFr(ComputationalFrame f1, ComputationalFrame f2, ComputationalFrame f)
        {
            // The result is R1·R2 for orientation and R1·p2 + p1 for position. addVe reads and
            // writes the same component on each line, so adding in place is safe.
            mulMa(f1.OrientationMatrix, f2.OrientationMatrix, f.OrientationMatrix);
            mulMaVe(f1.OrientationMatrix, f2.Position, f.Position);
            addVe(f.Position, f1.Position, f.Position);
        }

        [Obsolete]
        public static void mulFrVe(ComputationalFrame f, Vector v, Vector res)
        {
            // Maps the point v from the frame's coordinates into its parent's: R·v + p.
            res.X = f.OrientationMatrix.U.X * v.X + f.OrientationMatrix.V.X * v.Y + f.OrientationMatrix.W.X * v.Z + f.Position.X;
            res.Y = f.OrientationMatrix.U.Y * v.X + f.OrientationMatrix.V.Y * v.Y + f.OrientationMatrix.W.Y * v.Z + f.Position.Y;
            res.Z = f.OrientationMatrix.U.Z * v.X + f.OrientationMatrix.V.Z * v.Y + f.OrientationMatrix.W.Z * v.Z + f.Position.Z;
        }

        [Obsolete("Use Frame.MultiplyCross")]
        public static Frame mulFr(Frame f1, Frame f2)
        {
            // The result's angles come back through cvtMaOriVec, so they lie in its ranges even
            // when the inputs lie outside them.
            ComputationalFrame cf1 = new ComputationalFrame(f1);
            ComputationalFrame cf2 = new ComputationalFrame(f2);
            ComputationalFrame cfRes = cf1 * cf2;
            return cfRes.ToFrame();
        }

        [Obsolete("Use FrameReferenceExtensions.GetPositionInWorld")]
        public static ComputationalFrame GetPositionInWorld(IFrameReference fr)
        {
            // The recursion resolves the root first and ends at a reference with no parent. Frame
            // products do not commute, so the order parent · state offset · frame offset matters.
            if (fr.GeometricState.ParentFrame != null)
                return GetPositionInWorld(fr.GeometricState.ParentFrame) * new ComputationalFrame(fr.GeometricState.Offset) * new ComputationalFrame(fr.GeometricFrame.Offset);
            else
                return new ComputationalFrame(fr.GeometricState.Offset) * new ComputationalFrame(fr.GeometricFrame.Offset);
        }

        [Obsolete]
        public static ComputationalFrame GetPositionInWorld(IGeometricPosition gp, IFrameReference parentFrameReference)
        {
            return GetPositionInWorld(gp.Position2, parentFrameReference);
        }

        [Obsolete]
        public static ComputationalFrame GetPositionInWorld(Frame position, IFrameReference parentFrameReference)
        {
            // position is given relative to parentFrameReference, so the parent's world frame
            // multiplies it from the left.
            return GetPositionInWorld(parentFrameReference) * new ComputationalFrame(position);
        }

        [Obsolete("Use FrameReferenceExtensions.GetPositionInWorld")]
        public static ComputationalFrame GetPositionInWorld(IPhysicalObject physicalObject, IGeometricState geometricState)
        {
            ComputationalFrame pof = new ComputationalFrame(geometricState.Offset);
            // With no parent, the state's offset alone is the world position.
            if (geometricState.ParentFrame == null)
                return pof;
            return GetPositionInWorld(geometricState.ParentFrame) * pof;
        }
    }
}
