using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    /// <summary>
    /// Position with process properties and bookkeeping flags; the position itself cannot change
    /// after construction.
    /// </summary>
    public class Point : ISnapperPropertyContainer
    {
        #region Felder

        private readonly Vector3 m_vector;

        #endregion Felder

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public Point(Point other)
        {
            // A null source yields the origin; Properties is shared with the source, not copied.
            m_vector = other?.Vector ?? default(Vector3);
            Properties = other?.Properties;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class.
        /// </summary>
        public Point()
        {
            this.m_vector = default(Vector3);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point" /> class.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="z">The z.</param>
        public Point(double x, double y, double z)
        {
            this.m_vector = new Vector3(x, y, z);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class.
        /// </summary>
        /// <param name="P_Array">The p_ array.</param>
        public Point(double[] P_Array)
        {
            Properties = new List<ISnapperProperty>();
            // Only the first three entries are read; a shorter array throws.
            this.m_vector = (P_Array != null) ? new Vector3(P_Array[0], P_Array[1], P_Array[2]) : default(Vector3);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class.
        /// </summary>
        /// <param name="p">The p.</param>
        public Point(ISnapperPosition p)
        {
            if (p != null)
            {
                // A null position leaves the origin and the default empty property list.
                this.m_vector = p.Position.GetP();
                Properties = p.Properties;
            }

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point"/> class.
        /// </summary>
        /// <param name="v">The v.</param>
        public Point(Vector3 v)
        {
            this.m_vector = v;
        }
        #endregion Konstruktoren

        #region Eigenschaften-ReSharper

        /// <summary>
        /// Constructors that assign another point's list replace this default, so several points
        /// can share one list.
        /// </summary>
        public IList<ISnapperProperty> Properties { get; } = new List<ISnapperProperty>();

        public bool IsChecked { get; set; }

        /// <summary>
        /// Index in the caller's original point list, set during reduction and used to find the
        /// points a candidate segment must cover.
        /// </summary>
        public int OriginalNdx { get; set; }

        public UX.LanviTix.ProcessLayer.Shared.Enums.DetectedSegmentType PointShape { get; set; }

        public Vector3 Vector
        {
            get { return m_vector; }
        }
        #endregion Eigenschaften

        #region Operatoren

        /// <summary>
        /// Adds the specified point1.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns></returns>
        public static Point operator +(Point point1, Point point2)
        {
            // All operators treat a null operand as the origin vector instead of throwing.
            return new Point(Vector3.Add(point1?.Vector ?? default(Vector3), point2?.Vector ?? default(Vector3)));
        }
        public static Point operator +(Point point, Vector3 vector)
        {
            return new Point(Vector3.Add(point?.Vector ?? default(Vector3), vector));
        }
        public static Point operator +(Vector3 vector, Point point)
        {
            return new Point(Vector3.Add(vector, point?.Vector ?? default(Vector3)));
        }

        /// <summary>
        /// Operators the and.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns></returns>
        public static Point operator &(Point point1, Point point2)
        {
            // Kreuzprodukt
            return new Point(Vector3.Cross(point1?.Vector ?? default(Vector3), point2?.Vector ?? default(Vector3)));
        }

        /// <summary>
        /// Operators the divide.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="number">The number.</param>
        /// <returns>divides the point by the number and returns it</returns>
        public static Point operator /(Point point, double number)
        {
            return new Point(Vector3.Divide(point?.Vector ?? default(Vector3), number));
        }

        /// <summary>
        /// Operators the equal.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns></returns>
        public static bool operator ==(Point point1, Point point2)
        {
            // Equality compares positions only; shape, flags and properties are ignored.
            return object.Equals(point1?.Vector, point2?.Vector);
        }

        /// <summary>
        /// Operators the not equal.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns></returns>
        public static bool operator !=(Point point1, Point point2)
        {
            return !object.Equals(point1?.Vector, point2?.Vector);
        }

        /// <summary>
        /// Operators the multiply.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns>skalarprodukt zweier punkte</returns>
        public static double operator *(Point point1, Point point2)
        {
            //scalarultiply
            return Vector3.Dot(point1?.Vector ?? default(Vector3), point2?.Vector ?? default(Vector3));
        }
        /// <summary>
        /// Multiplies the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="number">The number.</param>
        /// <returns>p*number results in a point</returns>
        public static Point operator *(Point point, double number)
        {
            return new Point(Vector3.Multiply(point?.Vector ?? default(Vector3), number));
        }

        /// <summary>
        /// Multiplies the specified number.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="point">The point.</param>
        /// <returns>number * p results in a point</returns>
        public static Point operator *(double number, Point point)
        {
            return new Point(Vector3.Multiply(point?.Vector ?? default(Vector3), number));
        }

        /// <summary>
        /// Operators the substract.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <returns></returns>
        public static Point operator -(Point point1, Point point2)
        {
            Vector3 a = point1?.Vector ?? default(Vector3);
            Vector3 b = point2?.Vector ?? default(Vector3);

            return new Point(Vector3.Subtract(a, b));
        }

        #endregion Operatoren

        #region Methoden

        /// <summary>
        /// Distances the specified point.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Distance between two points</returns>
        public double Distance(Point other)
        {
            Vector3 a = this.Vector;
            Vector3 b = other?.Vector ?? default(Vector3);
            Vector3 difference = Vector3.Subtract(a, b);

            return difference.Length;
        }

        /// <summary>
        /// Equalses the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return (obj is Point) && (this == (Point) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only the position, matching equality.
            return Vector.GetHashCode();
        }

        /// <summary>
        /// Normierungs this instance.
        /// </summary>
        public void Normierung()
        {
            // Vector returns a copy of the stored value, so normalising it leaves this point
            // unchanged.
            Vector.Normalize();
        }

        /// <summary>
        /// Transforms the direction using a provided matrix.
        /// </summary>
        /// <param name="m">Transformation matrix.</param>
        /// <returns>
        /// Vector transformed by matrix with translation removed.
        /// </returns>
        public Point TransformDirection(Matrix m)
        {
            return new Point(Vector.TransformDirection(m));
        }
        #endregion Met
    }
}
