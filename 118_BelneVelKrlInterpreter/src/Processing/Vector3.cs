/*
 * Provides a value-type 3D vector with X, Y, Z and a W component, plus arithmetic, dot and cross
 * products, and transformation by a Matrix through its N, O, A and P components. Only X, Y and Z
 * take part in length, equality, hashing, text formatting and parsing; W is set only by the
 * constructors, Set and the indexer. Results built with object initializers (Add, Subtract,
 * Divide, scalar Multiply, Cross) leave W at 0, while those built through the three-argument
 * constructor (matrix Multiply, TransformDirection, Parse) get W = 1.
 */
using System;
using System.Globalization;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>Represents a three dimensional mathematical vector.</summary>
    public struct Vector3
    {
        /// <summary>
        /// Defaults W to 1.0, so for example new Vector3(1, 2, 3) has W = 1.
        /// </summary>
        public Vector3(double x, double y, double z)
            : this()
        {
            Set(x, y, z, 1.0);
        }

        public Vector3(double x, double y, double z, double w)
            : this()
        {
            Set(x, y, z, w);
        }

        /// <summary>Gets or sets the X component of the vector.</summary>
        public double X { get; set; }

        /// <summary>Gets or sets the Y component of the vector.</summary>
        public double Y { get; set; }

        /// <summary>Gets or sets the Z component of the vector.</summary>
        public double Z { get; set; }


        /// <summary>Gets or sets the W component of the vector.</summary>
        public double W { get; set; }

        /// <summary>Gets the length (magnitude) of the vector.</summary>
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>Gets the length of the vector squared.</summary>
        public double LengthSquared => X * X + Y * Y + Z * Z;

        /// <summary>
        /// Indexes 0 to 3 map to X, Y, Z, W; any other index throws on both get and set.
        /// </summary>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return X;
                    case 1:
                        return Y;
                    case 2:
                        return Z;
                    case 3:
                        return W;
                    default:
                        throw new ArgumentOutOfRangeException("index");
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        X = value;
                        break;
                    case 1:
                        Y = value;
                        break;
                    case 2:
                        Z = value;
                        break;
                    case 3:
                        W = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("index");
                }
            }
        }

        /// <summary>
        /// Component-wise sum of X, Y and Z; the result has W = 0 from the parameterless
        /// initializer.
        /// </summary>
        public static Vector3 Add(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3
            {
                X = vector1.X + vector2.X,
                Y = vector1.Y + vector2.Y,
                Z = vector1.Z + vector2.Z
            };
        }

        public static Vector3 Subtract(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3
            {
                X = vector1.X - vector2.X,
                Y = vector1.Y - vector2.Y,
                Z = vector1.Z - vector2.Z
            };
        }

        public static Vector3 Divide(Vector3 vector, double number)
        {
            return new Vector3
            {
                X = vector.X / number,
                Y = vector.Y / number,
                Z = vector.Z / number
            };
        }

        public static double Dot(Vector3 vector1, Vector3 vector2)
        {
            return vector1.X*vector2.X + vector1.Y*vector2.Y + vector1.Z*vector2.Z;
        }

        public static Vector3 Multiply(Vector3 vector, double number)
        {
            return new Vector3
            {
                X = vector.X*number,
                Y = vector.Y*number,
                Z = vector.Z*number
            };
        }

        /// <summary>
        /// Transforms as a point: it rotates by the N, O, A columns and then adds the P
        /// translation. For example, (1,0,0) with an identity rotation and P = (10,0,0) gives
        /// (11,0,0).
        /// </summary>
        public static Vector3 Multiply(Vector3 vector, Matrix matrix)
        {
            return new Vector3(vector.X*matrix.Nx + vector.Y*matrix.Ox + vector.Z*matrix.Ax + matrix.Px,
                vector.X*matrix.Ny + vector.Y*matrix.Oy + vector.Z*matrix.Ay + matrix.Py,
                vector.X*matrix.Nz + vector.Y*matrix.Oz + vector.Z*matrix.Az + matrix.Pz);
        }

        /// <summary>
        /// Same as the point transform but without P, so only rotation and scale are applied, which
        /// suits direction vectors.
        /// </summary>
        public static Vector3 TransformDirection(Vector3 vector, Matrix matrix)
        {
            return new Vector3(vector.X*matrix.Nx + vector.Y*matrix.Ox + vector.Z*matrix.Ax,
                vector.X*matrix.Ny + vector.Y*matrix.Oy + vector.Z*matrix.Ay,
                vector.X*matrix.Nz + vector.Y*matrix.Oz + vector.Z*matrix.Az);
        }

        public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3
            {
                X = vector1.Y*vector2.Z - vector1.Z*vector2.Y,
                Y = vector1.Z*vector2.X - vector1.X*vector2.Z,
                Z = vector1.X*vector2.Y - vector1.Y*vector2.X
            };
        }

        /// <summary>
        /// Returns the angle in radians. For example, (1,0,0) and (0,1,0) give a dot product of 0,
        /// and Acos(0) is about 1.5708.
        /// </summary>
        public static double AngleBetween(Vector3 vector1, Vector3 vector2)
        {
            // From the Dot Rule:
            // A * B = |A| x |B| x cos(angle)
            var angle = Dot(vector1, vector2);
            var sumLenght = vector1.Length*vector2.Length;

            // A zero-length input leaves the angle undefined, so NaN is returned instead of
            // dividing by zero.
            if (sumLenght <= 0.0) return double.NaN;

            angle /= sumLenght;
            // Clamps rounding error outside [-1, 1], which would otherwise make Math.Acos return
            // NaN for nearly parallel vectors.
            angle = (angle < -1.0) ? -1.0 : ((angle > 1.0) ? 1.0 : angle);

            return Math.Acos(angle);
        }

        /// <summary>
        /// Mirrors the vector across the plane with the given normal, and the normal need not be
        /// unit length. For example, v = (1,-1,0) and n = (0,2,0) give a dot product of -2, a = 4
        /// and scale = -0.5, so the result is v + n = (1,1,0).
        /// </summary>
        public static Vector3 Reflect(Vector3 vector, Vector3 normal)
        {
            var a = normal.LengthSquared;
            if (a <= 0.0) throw new ArgumentException("Invalid normal vector", "normal");
            var scale = Dot(vector, normal)/a;
            return vector - 2.0*scale*normal;
        }

        /// <summary>
        /// Reads the "x;y;z" form produced by ToString with the invariant culture, and the result
        /// has W = 1.
        /// </summary>
        public static Vector3 Parse(string source)
        {
            if (source == null) throw new ArgumentNullException("source");

            var items = source.Split(';');
            // Exactly two ';' separators are required, so "1;2" and "1;2;3;4" both fail.
            if (items.Length != 3) throw new FormatException("Source string was not in correct format");
            try
            {
                var x = double.Parse(items[0], NumberStyles.Any, CultureInfo.InvariantCulture);
                var y = double.Parse(items[1], NumberStyles.Any, CultureInfo.InvariantCulture);
                var z = double.Parse(items[2], NumberStyles.Any, CultureInfo.InvariantCulture);

                return new Vector3(x, y, z);
            }
            catch (Exception ex)
            {
                // Any number-parsing failure is rethrown as FormatException with the original as
                // inner exception.
                throw new FormatException("Source string was not in correct format", ex);
            }
        }

        /// <summary>
        /// Exact comparison of X, Y and Z only, so two vectors differing only in W are equal.
        /// double.Equals treats NaN as equal to NaN.
        /// </summary>
        public static bool Equals(Vector3 vector1, Vector3 vector2)
        {
            if (!(vector1.X.Equals(vector2.X))) return false;
            if (!(vector1.Y.Equals(vector2.Y))) return false;
            if (!(vector1.Z.Equals(vector2.Z))) return false;
            return true;
        }

        public static bool operator == (Vector3 vector1, Vector3 vector2)
        {
            return Equals(vector1, vector2);
        }

        public static bool operator != (Vector3 vector1, Vector3 vector2)
        {
            return !(Equals(vector1, vector2));
        }

        public static Vector3 operator +(Vector3 vector1, Vector3 vector2)
        {
            return Add(vector1, vector2);
        }

        public static Vector3 operator -(Vector3 vector1, Vector3 vector2)
        {
            return Subtract(vector1, vector2);
        }

        public static Vector3 operator /(Vector3 vector, double number)
        {
            return Divide(vector, number);
        }

        /// <summary>
        /// Vector * vector is the dot product and yields a double, not a vector.
        /// </summary>
        public static double operator *(Vector3 vector1, Vector3 vector2)
        {
            return Dot(vector1, vector2);
        }

        public static Vector3 operator *(Vector3 vector, double number)
        {
            return Multiply(vector, number);
        }

        public static Vector3 operator *(Vector3 vector, Matrix matrix)
        {
            return Multiply(vector, matrix);
        }

        public static Vector3 operator *(double number, Vector3 vector)
        {
            return Multiply(vector, number);
        }

        /// <summary>
        /// % is the cross product.
        /// </summary>
        public static Vector3 operator %(Vector3 vector1, Vector3 vector2)
        {
            return Cross(vector1, vector2);
        }

        /// <summary>Sets the X, Y, Z, and W components of the vector.</summary>
        /// <param name="x">Value for the X component.</param>
        /// <param name="y">Value for the Y component.</param>
        /// <param name="z">Value for the Z component.</param>
        /// <param name="w">Value for the W component.</param>
        public void Set(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        /// <summary>
        /// Scales X, Y and Z to unit length in place. A zero vector stays (0,0,0), and W is never
        /// changed.
        /// </summary>
        public void Normalize()
        {
            var length = Length;

            if (length > 0.0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
            else X = Y = Z = 0.0;
        }

        /// <summary>
        /// Instance form of the static direction transform: no P translation, and the result has W
        /// = 1.
        /// </summary>
        public Vector3 TransformDirection(Matrix matrix)
        {
            return new Vector3(X*matrix.Nx + Y*matrix.Ox + Z*matrix.Ax,
                X*matrix.Ny + Y*matrix.Oy + Z*matrix.Ay,
                X*matrix.Nz + Y*matrix.Oz + Z*matrix.Az);
        }

        /// <summary>
        /// Returns a System.String that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Writes only X, Y and Z with the invariant culture, so Parse can read the text back
            // with W reset to 1.
            return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", X, Y, Z);
        }

        /// <summary>
        /// The comparison is strict, so a difference exactly equal to threshold counts as unequal;
        /// with 0.001, X values of 1.0 and 1.001 are not equal.
        /// </summary>
        public bool EqualsThreshold(Vector3 vector2, double threshold)
        {
            if (Math.Abs(X - vector2.X) >= threshold) return false;
            if (Math.Abs(Y - vector2.Y) >= threshold) return false;
            if (Math.Abs(Z - vector2.Z) >= threshold) return false;
            return true;
        }

        public bool EqualsThreshold(Vector3 vector2)
        {
            // Uses a default tolerance of 0.001 per component.
            return EqualsThreshold(vector2, 0.001);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Also rejects a boxed value of any other type before the unboxing cast.
            if (obj == null || GetType() != obj.GetType()) return false;

            var objRef = (Vector3)obj;
            return Equals(this, objRef);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Combines only X, Y and Z, matching Equals, so vectors differing only in W share a
            // hash.
            unchecked // Overflow is fine, just wrap
            {
                int hash = 17;
                hash = hash*23 + X.GetHashCode();
                hash = hash*23 + Y.GetHashCode();
                hash = hash*23 + Z.GetHashCode();
                return hash;
            }
        }
    }
}
