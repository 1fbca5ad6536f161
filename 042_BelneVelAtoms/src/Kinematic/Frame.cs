/*
 * Holds a Cartesian frame as six doubles and turns it into KRL text, radians or an array. Equality
 * is exact per component, and multiplication and inversion go through ComputationalFrame.
 */
using System;
using System.Globalization;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// Cartesian frame: position X, Y, Z and orientation A, B, C in degrees.
    /// </summary>
    [Serializable]
    public partial struct Frame
    {
        /// <summary>
        /// IsEmpty compares against this value, so only a frame whose six components all equal zero
        /// counts as empty.
        /// </summary>
        public static readonly Frame Zero = new Frame(0, 0, 0, 0, 0, 0);

        public Frame(double x, double y, double z, double a, double b, double c)
        {
            X = x;
            Y = y;
            Z = z;
            A = a;
            B = b;
            C = c;
        }

        /// <summary>
        /// The orientation vector carries A, B and C in its X, Y and Z.
        /// </summary>
        public Frame(Vector position, Vector orientation)
            : this(position.X, position.Y, position.Z, orientation.X, orientation.Y, orientation.Z)
        {
        }

        public Frame(Frame other)
            : this(other.X, other.Y, other.Z, other.A, other.B, other.C)
        {
        }

        /// <summary>The values in the order X, Y, Z, A, B, C.</summary>
        public Frame(double[] values)
            : this(values[0], values[1], values[2], values[3], values[4], values[5])
        {
        }

        /// <summary>The frame <paramref name="other"/> given relative to this frame, expressed in the parent of this frame.</summary>
        public Frame Multiply(Frame other) => (new ComputationalFrame(this) * new ComputationalFrame(other)).ToFrame();

        /// <summary>The inverse transformation.</summary>
        public Frame Invert() => (!new ComputationalFrame(this)).ToFrame();

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        public double C { get; set; }

        /// <summary>
        /// Converts degrees to radians, e.g. A = 90 gives π/2 ≈ 1.5708; B and C below work the same
        /// way.
        /// </summary>
        public double ARad => A * Math.PI / 180.0;

        public double BRad => B * Math.PI / 180.0;

        public double CRad => C * Math.PI / 180.0;

        /// <summary>
        /// This is a new Vector on each call, so changing it leaves the frame unchanged.
        /// </summary>
        public Vector Location => new Vector(X, Y, Z);

        public double[] ToArray()
        {
            return new[] { X, Y, Z, A, B, C };
        }

        public string ToKRL()
        {
            // Doubled braces print literal braces, and the invariant culture keeps a dot as the
            // decimal separator, e.g. (1, 2, 3, 0, 90, 0) gives {X 1,Y 2,Z 3,A 0,B 90,C 0}.
            return string.Format(CultureInfo.InvariantCulture, "{{X {0},Y {1},Z {2},A {3},B {4},C {5}}}", X, Y, Z, A, B, C);
        }

        public override string ToString()
        {
            return ToKRL();
        }

        public bool IsEmpty => this == Zero;

        public static bool operator ==(Frame f1, Frame f2)
        {
            // There is no tolerance, so 1.0 and 1.0000001 differ, and a NaN component makes a
            // frame unequal even to itself.
            return f1.X == f2.X && f1.Y == f2.Y && f1.Z == f2.Z && f1.A == f2.A && f1.B == f2.B && f1.C == f2.C;
        }

        public static bool operator !=(Frame f1, Frame f2)
        {
            return !(f1 == f2);
        }

        public override bool Equals(object obj)
        {
            return obj is Frame && this == (Frame)obj;
        }

        public override int GetHashCode()
        {
            // Because the hashes are XORed, frames that only swap values between components
            // collide, e.g. X = 1, Y = 2 and X = 2, Y = 1.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode() ^ A.GetHashCode() ^ B.GetHashCode() ^ C.GetHashCode();
        }
    }
}
