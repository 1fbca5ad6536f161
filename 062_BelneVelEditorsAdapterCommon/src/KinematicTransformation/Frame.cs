/*
 * A pose made of a position X, Y, Z and angles A, B, C in degrees, with two kinds of arithmetic.
 * The + and - operators work value by value, while * and Invert treat the frame as a rigid
 * transform. For * and Invert, the angles become the rotation matrix Rz(A)·Ry(B)·Rx(C), the
 * matrices and positions are combined, and atan2 turns the result back into degrees. Because of
 * that round trip, angles come back in (-180, 180] and B in [-90, 90], which may differ from the
 * input triple while giving the same rotation. Frame is a mutable class, so instances passed
 * around are shared by reference.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
    /// <summary>
    /// Define a frame.
    /// </summary>
    public class Frame
    {
        /// <summary>
        /// The all-zero frame used only by IsZero; the shown code never changes its values.
        /// </summary>
        private static readonly Frame Zero = new Frame(0, 0, 0, 0, 0, 0);

        private const double DEG = 180.0d / Math.PI;
        private const double RAD = Math.PI / 180.0d;

        /// <summary>
        /// Initializes a new instance of the <see cref="Frame" /> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public Frame(Frame frame)
        {
            X = frame.X;
            Y = frame.Y;
            Z = frame.Z;
            A = frame.A;
            B = frame.B;
            C = frame.C;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Frame" /> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        /// <param name="a">The a.</param>
        /// <param name="b">The b.</param>
        /// <param name="c">The c.</param>
        public Frame(double x, double y, double z, double a, double b, double c)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.a = a;
            this.b = b;
            this.c = c;
        }

        /// <summary>
        /// Reads indexes 0 to 5 in X, Y, Z, A, B, C order. Extra entries are ignored and a shorter
        /// list throws on indexing. Invert and Multiply always pass six-element arrays.
        /// </summary>
        public Frame(IList<double> frameValues)
            : this(frameValues[0], frameValues[1], frameValues[2], frameValues[3], frameValues[4], frameValues[5])
        { }

        #region properties

        /// <summary>
        /// Gets or sets the a parameter.
        /// </summary>
        /// <value>
        /// The a.
        /// </value>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Description("The A value of the frame.")]
        public double A
        {
            get { return this.a; }
            set { this.a = value; }
        }
        private double a;

        /// <summary>
        /// Gets or sets the b parameter.
        /// </summary>
        /// <value>
        /// The b.
        /// </value>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Description("The B value of the frame.")]
        public double B
        {
            get { return this.b; }
            set { this.b = value; }
        }
        private double b;

        /// <summary>
        /// Gets or sets the c parameter.
        /// </summary>
        /// <value>
        /// The c.
        /// </value>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Description("The C value of the frame.")]
        public double C
        {
            get { return this.c; }
            set { this.c = value; }
        }
        private double c;

        /// <summary>
        /// Gets or sets the x parameter.
        /// </summary>
        /// <value>
        /// The x.
        /// </value>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Description("The X coordinate of the frame.")]
        public double X
        {
            get { return this.x; }
            set { this.x = value; }
        }
        private double x;

        /// <summary>
        /// Gets or sets the y parameter.
        /// </summary>
        /// <value>
        /// The y.
        /// </value>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Description("The Y coordinate of the frame.")]
        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }
        private double y;

        /// <summary>
        /// Gets or sets the z parameter.
        /// </summary>
        /// <value>
        /// The z.
        /// </value>
        [System.Xml.Serialization.XmlAttribute]
        [System.ComponentModel.Description("The Z coordinate of the frame.")]
        public double Z
        {
            get { return this.z; }
            set { this.z = value; }
        }
        private double z;

        #endregion

        #region operators

        /// <summary>
        /// Adds value by value, angles included, with no wrapping: A 170 plus A 20 gives A 190.
        /// This is not the composition that * performs.
        /// </summary>
        public static Frame Add(Frame left, Frame right)
        {
            return new Frame(left.x + right.x,
                             left.y + right.y,
                             left.z + right.z,
                             left.a + right.a,
                             left.b + right.b,
                             left.c + right.c);
        }

        /// <summary>
        /// Starts from all zeros, so missing components stay 0. Names match case-insensitively,
        /// unknown names are skipped and a repeated name keeps its last value.
        /// </summary>
        public static Frame FromAggregate(IKrlAggregate aggregate)
        {
            var result = new Frame(0, 0, 0, 0, 0, 0);

            foreach (var kvapair in aggregate.Components)
            {
                switch (kvapair.Name.ToUpperInvariant())
                {
                    case "X":
                        result.X = GetDoubleValue(kvapair.Constant);
                        break;
                    case "Y":
                        result.Y = GetDoubleValue(kvapair.Constant);
                        break;
                    case "Z":
                        result.Z = GetDoubleValue(kvapair.Constant);
                        break;
                    case "A":
                        result.A = GetDoubleValue(kvapair.Constant);
                        break;
                    case "B":
                        result.B = GetDoubleValue(kvapair.Constant);
                        break;
                    case "C":
                        result.C = GetDoubleValue(kvapair.Constant);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Value-by-value sum; use * to chain transforms.
        /// </summary>
        public static Frame operator +(Frame f1, Frame f2)
        {
            return Frame.Add(f1, f2);
        }

        /// <summary>
        /// Yields the six values in X, Y, Z, A, B, C order.
        /// </summary>
        public static explicit operator double[](Frame frame)
        {
            return frame.ToArray();
        }

        /// <summary>
        /// Composition, not commutative: left * right places right inside left's coordinates.
        /// </summary>
        public static Frame operator *(Frame left, Frame right)
        {
            return left.Multiply(right);
        }

        /// <summary>
        /// Value-by-value difference, angles included; it is not multiplication by an inverse.
        /// </summary>
        public static Frame operator -(Frame f1, Frame f2)
        {
            return Frame.Sub(f1, f2);
        }

        public static double[] ToPositionVector(Frame frame)
        {
            return new[] { frame.x, frame.y, frame.z };
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Values are compared with exact ==, so results
        /// of different float rounding, such as 0.1 + 0.2 against 0.3, are unequal.
        /// </summary>
        public static bool ValuesAreEqual(Frame left, Frame right)
        {
            if (left == null)
            {
                return right == null;
            }

            if (right == null)
            {
                return false;
            }

            if (!DoubleEquals(left.X, right.X)) return false;
            if (!DoubleEquals(left.Y, right.Y)) return false;
            if (!DoubleEquals(left.Z, right.Z)) return false;
            if (!DoubleEquals(left.A, right.A)) return false;
            if (!DoubleEquals(left.B, right.B)) return false;
            if (!DoubleEquals(left.C, right.C)) return false;

            return true;
        }

        /// <summary>
        /// Compares as transforms, not as raw values: it builds this · frame⁻¹ and requires each of
        /// its six values to be within delta. The same delta applies to length and to degrees. A
        /// 180 and A -180 describe the same rotation, so they pass here but fail ValuesAreEqual.
        /// </summary>
        public bool EqualsEpsilon(Frame frame, double delta)
        {
            var tempInvert = frame.Invert();
            var test = this.Multiply(tempInvert);

            var equal = !(Math.Abs(test.X) > delta);
            if (Math.Abs(test.Y) > delta) equal = false;
            if (Math.Abs(test.Z) > delta) equal = false;
            if (Math.Abs(test.A) > delta) equal = false;
            if (Math.Abs(test.B) > delta) equal = false;
            if (Math.Abs(test.C) > delta) equal = false;

            return equal;
        }

        /// <summary>
        /// Inverts a rigid transform as (Rᵀ, -Rᵀ·p). Example: X 10, A 90 inverts to X 0, Y 10, A
        /// -90, and multiplying the two gives the zero frame.
        /// </summary>
        public Frame Invert()
        {
            // For a rotation matrix the transpose is the inverse, which is all the private Invert
            // computes.
            var matrix = Invert(CreateOrientationMatrix(this));
            // Subtracting from a new zero vector negates the position; only the first three of
            // ToArray's six values are read.
            var position = SubstractVectors(new double[3], this.ToArray());
            var pos = Multiply(matrix, position);
            var f = new double[6];
            // The first three slots take the position and the last three take the angles, matching
            // the six-value constructor.
            Array.ConstrainedCopy(pos, 0, f, 0, 3);
            Array.ConstrainedCopy(CreateOrientationArray(matrix), 0, f, 3, 3);

            return new Frame(f);
        }

        /// <summary>
        /// The result depends only on the argument, not on the instance the method is called on,
        /// and uses the exact comparison of ValuesAreEqual.
        /// </summary>
        public bool IsZero(Frame frame)
        {
            return ValuesAreEqual(frame, Zero);
        }

        /// <summary>
        /// Rotation is R1·R2 and position is p1 + R1·p2. Example: this = X 10, A 90 and frame = X 5
        /// gives X 10, Y 5, A 90, because the 5 along X is turned onto Y first.
        /// </summary>
        public Frame Multiply(Frame frame)
        {
            var thisOrientation = CreateOrientationMatrix(this);
            var argOrientation = CreateOrientationMatrix(frame);
            // These arrays hold six values, but the vector helpers read only the first three.
            var thisPosition = CreatePositionVector(this);
            var argPosition = CreatePositionVector(frame);

            var orientationMatrix = Multiply(thisOrientation, argOrientation);
            var positionVector = AddVectors(thisPosition, Multiply(thisOrientation, argPosition));

            var f = new double[6];
            Array.ConstrainedCopy(positionVector, 0, f, 0, 3);
            Array.ConstrainedCopy(CreateOrientationArray(orientationMatrix), 0, f, 3, 3);

            return new Frame(f);
        }

        public double[] ToArray()
        {
            return new[] { x, y, z, a, b, c };
        }

        /// <summary>
        /// Invariant culture keeps '.' as the decimal point. Values use default double formatting,
        /// so 1.5 prints as 1.5 and 0 as 0, unlike the fixed digits of CartesianPosition.
        /// </summary>
        public string ToKRL()
        {
            return string.Format(
                CultureInfo.InvariantCulture.NumberFormat,
                "{{X {0}, Y {1}, Z {2}, A {3}, B {4}, C {5}}}",
                x,
                y,
                z,
                a,
                b,
                c);
        }

        public override string ToString()
        {
            return this.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts to string with a given culture.
        /// </summary>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns></returns>
        public string ToString(CultureInfo cultureInfo)
        {
            // A null culture falls back to the invariant overload, which passes a non-null culture
            // and does not loop.
            if (cultureInfo == null)
            {
                return this.ToString();
            }

            // When the culture writes decimals with ',' the fields are split by ';' so they stay
            // readable, for example X=1,5; Y=0; Z=0; A=0; B=0; C=0.
            var seperator = cultureInfo.NumberFormat.NumberDecimalSeparator == "," ? ";" : ",";

            return string.Format(
                cultureInfo.NumberFormat,
                "X={0}{6} Y={1}{6} Z={2}{6} A={3}{6} B={4}{6} C={5}",
                X,
                Y,
                Z,
                A,
                B,
                C,
                seperator);
        }

        #endregion

        #region private methods

        private static double[] AddVectors(double[] pos1, double[] pos2)
        {
            return new[]
                  {
                      pos1[0] + pos2[0],
                      pos1[1] + pos2[1],
                      pos1[2] + pos2[2]
                  };
        }

        /// <summary>
        /// Returns A, B, C in degrees in that order, taken from the alpha, beta and gamma
        /// extraction.
        /// </summary>
        private static double[] CreateOrientationArray(double[][] matrix)
        {
            var ret = CreateOrientationArrayRad(matrix);

            ret[0] = RadToDeg(ret[0]);
            ret[1] = RadToDeg(ret[1]);
            ret[2] = RadToDeg(ret[2]);

            return ret;
        }

        private static double[] CreateOrientationArrayRad(double[][] matrix)
        {
            double alpha;
            // Both entries are zero only when cos B is 0 (B = ±90°). Alpha is then fixed at 0, and
            // the rotation about Z is expressed through gamma instead.
            if (matrix[0][0] == 0 && matrix[1][0] == 0)
            {
                alpha = 0;
            }
            else
            {
                // Atan2 returns a value in (-π, π], which is where A's range comes from.
                alpha = Math.Atan2(matrix[1][0], matrix[0][0]);
            }

            double beta;
            var sinalpha = Math.Sin(alpha);
            var cosalpha = Math.Cos(alpha);
            // With alpha chosen this way, x equals cos B and is never negative, so beta stays in
            // [-90°, 90°]. In the B = ±90° case alpha is 0, so x is 0 and y is ±1.
            var y = -matrix[2][0];
            var x = cosalpha * matrix[0][0] + sinalpha * matrix[1][0];

            if (x == 0 && y == 0)
            {
                beta = 0;
            }
            else
            {
                beta = Math.Atan2(y, x);
            }

            // These undo the Z rotation: the products are sin C and cos C taken from Rzᵀ·R, so
            // atan2 recovers C in (-180°, 180°].
            var y2 = sinalpha * matrix[0][2] - cosalpha * matrix[1][2];
            var x2 = -sinalpha * matrix[0][1] + cosalpha * matrix[1][1];

            var gamma = Math.Atan2(y2, x2);

            return new[] { alpha, beta, gamma };
        }

        private static double[][] CreateOrientationMatrix(Frame f)
        {
            // Angles are stored in degrees and converted to radians before any trigonometry.
            return CreateOrientationMatrixRad(DegToRad(f.A), DegToRad(f.B), DegToRad(f.C));
        }

        /// <summary>
        /// Builds Rz(alpha)·Ry(beta)·Rx(gamma); CreateOrientationArrayRad extracts angles in the
        /// same order, so the two functions must stay matched.
        /// </summary>
        private static double[][] CreateOrientationMatrixRad(double alpha, double beta, double gamma)
        {
            var cosalpha = Math.Cos(alpha);
            var cosbeta = Math.Cos(beta);
            var cosgamma = Math.Cos(gamma);
            var sinalpha = Math.Sin(alpha);
            var sinbeta = Math.Sin(beta);
            var singamma = Math.Sin(gamma);

            var matrix = new[] { new double[3], new double[3], new double[3] };

            matrix[0][0] = cosalpha * cosbeta;
            matrix[0][1] = -sinalpha * cosgamma + cosalpha * sinbeta * singamma;
            matrix[0][2] = sinalpha * singamma + cosalpha * sinbeta * cosgamma;
            matrix[1][0] = sinalpha * cosbeta;
            matrix[1][1] = cosalpha * cosgamma + sinalpha * sinbeta * singamma;
            matrix[1][2] = -cosalpha * singamma + sinalpha * sinbeta * cosgamma;
            matrix[2][0] = -sinbeta;
            matrix[2][1] = cosbeta * singamma;
            matrix[2][2] = cosbeta * cosgamma;

            return matrix;
        }

        private static double[] CreatePositionVector(Frame frame)
        {
            return frame.ToArray();
        }

        private static double DegToRad(double degree)
        {
            return degree * RAD;
        }

        /// <summary>
        /// Exact comparison with no tolerance; NaN is never equal to anything.
        /// </summary>
        private static bool DoubleEquals(double left, double right)
        {
            return left == right;
        }

        /// <summary>
        /// Accepts only a boxed double or a boxed int, widening the int; anything else throws
        /// ArgumentException.
        /// </summary>
        private static double GetDoubleValue(IKrlConstant constant)
        {
            var o = constant.GetValue();

            if (o is double)
            {
                return (double)o;
            }

            if (o is int)
            {
                var d = Convert.ChangeType(o, typeof(double));
                if (d != null)
                {
                    return (double)d;
                }
            }

            throw new ArgumentException(string.Format("Value {0} can not be converted to a double", o));
        }

        /// <summary>
        /// Returns only the transpose, which equals the inverse only for a pure rotation matrix
        /// such as those built here.
        /// </summary>
        private static double[][] Invert(double[][] matrix)
        {
            return new[]
            {
                new double[] { matrix[0][0], matrix[1][0], matrix[2][0] }, 
                new double[] { matrix[0][1], matrix[1][1], matrix[2][1] }, 
                new double[] { matrix[0][2], matrix[1][2], matrix[2][2] }
            };
        }

        /// <summary>
        /// Row-by-column 3×3 product ori1·ori2; the order of the operands matters.
        /// </summary>
        private static double[][] Multiply(double[][] ori1, double[][] ori2)
        {
            return new[]
                  {
                      new[]
                          {
                              ori1[0][0]*ori2[0][0] + ori1[0][1]*ori2[1][0] + ori1[0][2]*ori2[2][0],
                              ori1[0][0]*ori2[0][1] + ori1[0][1]*ori2[1][1] + ori1[0][2]*ori2[2][1],
                              ori1[0][0]*ori2[0][2] + ori1[0][1]*ori2[1][2] + ori1[0][2]*ori2[2][2]
                          },
                      new[]
                          {
                              ori1[1][0]*ori2[0][0] + ori1[1][1]*ori2[1][0] + ori1[1][2]*ori2[2][0],
                              ori1[1][0]*ori2[0][1] + ori1[1][1]*ori2[1][1] + ori1[1][2]*ori2[2][1],
                              ori1[1][0]*ori2[0][2] + ori1[1][1]*ori2[1][2] + ori1[1][2]*ori2[2][2]
                          },
                      new[]
                          {
                              ori1[2][0]*ori2[0][0] + ori1[2][1]*ori2[1][0] + ori1[2][2]*ori2[2][0],
                              ori1[2][0]*ori2[0][1] + ori1[2][1]*ori2[1][1] + ori1[2][2]*ori2[2][1],
                              ori1[2][0]*ori2[0][2] + ori1[2][1]*ori2[1][2] + ori1[2][2]*ori2[2][2]
                          }
                  };
        }

        /// <summary>
        /// Matrix times column vector, reading only indexes 0 to 2 of the vector.
        /// </summary>
        private static double[] Multiply(double[][] matrix, double[] vector)
        {
            return new[]
                  {
                      matrix[0][0]*vector[0] + matrix[0][1]*vector[1] + matrix[0][2]*vector[2],
                      matrix[1][0]*vector[0] + matrix[1][1]*vector[1] + matrix[1][2]*vector[2],
                      matrix[2][0]*vector[0] + matrix[2][1]*vector[1] + matrix[2][2]*vector[2]
                  };
        }

        private static double RadToDeg(double radian)
        {
            return radian * DEG;
        }

        /// <summary>
        /// Negates all six values, angles included, then adds them value by value.
        /// </summary>
        private static Frame Sub(Frame left, Frame right)
        {
            var neg = new Frame(-right.X, -right.Y, -right.Z, -right.A, -right.B, -right.C);
            return Frame.Add(left, neg);
        }

        /// <summary>
        /// Subtracts pos2 from pos1 on indexes 0 to 2 only, so a six-value array can be passed.
        /// </summary>
        private static double[] SubstractVectors(double[] pos1, double[] pos2)
        {
            return new[]
                  {
                      pos1[0] - pos2[0],
                      pos1[1] - pos2[1],
                      pos1[2] - pos2[2]
                  };
        }
        #endregion
    }
}
