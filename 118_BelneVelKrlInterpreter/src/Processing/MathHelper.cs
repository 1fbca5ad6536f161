using System;
using System.Globalization;

namespace BelneVel.KrlInterpreter.Processing
{
	internal static class MathHelper
	{
		#region Constants

		/// <summary>
		/// Value to convert rad to degrees
		/// </summary>
		private const double Deg = 180.0 / Math.PI;

		/// <summary>
		/// Value to convert degrees to rad
		/// </summary>
		private const double Rad = Math.PI / 180.0;

		#endregion

		#region Helper methods

		/// <summary>
		/// Fits value in range [minValue, maxValue].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="minValue">The min value.</param>
		/// <param name="maxValue">The max value.</param>
		/// <returns>A value between min and max value.</returns>
		public static double Clamp(double value, double minValue, double maxValue)
		{
			if (value < minValue)
				return minValue;

			if (value > maxValue)
				return maxValue;

			return value;
		}

		/// <summary>
		/// Fits value in range [minValue, maxValue].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="minValue">The min value.</param>
		/// <param name="maxValue">The max value.</param>
		/// <returns>A value between min and max value.</returns>
		public static float Clamp(float value, float minValue, float maxValue)
		{
			if (value < minValue)
				return minValue;

			if (value > maxValue)
				return maxValue;

			return value;
		}

		/// <summary>
		/// Fits value in range [minValue, maxValue].
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="minValue">The min value.</param>
		/// <param name="maxValue">The max value.</param>
		/// <returns>A value between min and max value.</returns>
		public static int Clamp(int value, int minValue, int maxValue)
		{
			if (value < minValue)
				return minValue;

			if (value > maxValue)
				return maxValue;

			return value;
		}

		/// <summary>
		/// Finds the index of the smallest element. Based on the <see cref="IComparable"/> interface.
		/// </summary>
		/// <typeparam name="T">The comparable type.</typeparam>
		/// <param name="list">A non empty list.</param>
		/// <returns>The index of the smallest element.</returns>
		public static int MinIndex<T>(T[] list) where T : IComparable
		{
			if (list == null)
				throw new ArgumentNullException(nameof(list));

			var minIndex = 0;
			// Returns -1 for an empty array, so callers must check before indexing.
			if (list.Length == 0)
				return -1;

			var min = list[0];

			// Strict less-than comparison, so on ties the first occurrence wins, e.g. {3, 1, 1}
			// gives 1.
			for (var i = 1; i < list.Length; i++)
			{
				if (list[i].CompareTo(min) >= 0)
					continue;

				min = list[i];
				minIndex = i;
			}

			return minIndex;
		}

		/// <summary>
		/// Converts radians to degree.
		/// </summary>
		/// <param name="radians">The radians.</param>
		/// <returns>The degree.</returns>
		public static double ToDegrees(double radians)
		{
			return radians * Deg;
		}

		/// <summary>
		/// Converts to radians.
		/// </summary>
		/// <param name="degrees">The degrees.</param>
		/// <returns>The radians.</returns>
		public static double ToRadians(double degrees)
		{
			return degrees * Rad;
		}

		/// <summary>
		/// Returns the length of a vector.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="z">The z.</param>
		/// <returns>The vector length.</returns>
		public static double VectorLength(double x, double y, double z)
		{
			return Math.Sqrt(x * x + y * y + z * z);
		}

		/// <summary>
		/// Converts the vector to it's normalized form.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="z">The z.</param>
		public static void VectorNormalize(ref double x, ref double y, ref double z)
		{
			// A zero vector gives an infinite reciprocal and makes all three components NaN (0 *
			// infinity).
			var length = 1 / VectorLength(x, y, z);

			x = x * length;
			y = y * length;
			z = z * length;
		}

		/// <summary>
		/// Truncates the specified number to the specified number of decimal places.
		/// </summary>
		/// <param name="d">The value.</param>
		/// <param name="decimals">The decimal places.</param>
		/// <returns>The truncated value.</returns>
		public static double Floor(this double d, int decimals)
		{
			// Example: Floor(1.2399, 2) gives floor(123.99) / 100 = 1.23; negative values go
			// toward minus infinity, so -1.231 becomes -1.24. Binary rounding can make results off
			// by one unit in the last place.
			var multiplier = Math.Pow(10, decimals);
			return Math.Floor(d * multiplier) / multiplier;
		}

		/// <summary>
		/// Rounds the specified number up to the specified number of decimal places.
		/// </summary>
		/// <param name="d">The value.</param>
		/// <param name="decimals">The decimal places.</param>
		/// <returns>The rounded value.</returns>
		public static double Ceiling(this double d, int decimals)
		{
			var multiplier = Math.Pow(10, decimals);
			// Example: Ceiling(1.231, 2) gives ceil(123.1) / 100 = 1.24.
			return Math.Ceiling(d * multiplier) / multiplier;
		}

		/// <summary>
		/// Sanitizes a matrix for zero scale.
		/// </summary>
		/// <remarks>If the matrix was invalid an the position was valid, the result matrix will contain the valid position but an identity for the remaining matrix elements.
		/// Otherwise the matrix element will be zero.</remarks>
		/// <param name="matrix">The matrix to correct.</param>
		/// <returns><b>true</b> if the matrix was invalid; <b>false</b> if the matrix was valid.</returns>
		public static bool SanitizeMatrix(ref Matrix matrix)
		{
			// Valid matrices are left untouched and report false.
			if (IsValidMatrix(ref matrix, true))
				return false;

			var position = matrix.GetP();

			// A non-finite position cannot be kept, so the whole matrix is reset to a new Matrix.
			if (double.IsNaN(position.X) || double.IsInfinity(position.X) || double.IsNaN(position.Y) || double.IsInfinity(position.Y) || double.IsNaN(position.Z) || double.IsInfinity(position.Z))
			{
				matrix = new Matrix();
			}
			else
			{
				matrix = new Matrix();
				// A finite position is carried over onto a fresh matrix, and only the orientation
				// part is replaced.
				matrix.SetP(position);
			}

			return true;
		}

		/// <summary>
		/// Determines whether the specified matrix is valid (e.g. no NaNs and no INFs, determinant ~= 0, etc.).
		/// </summary>
		/// <param name="matrix">The matrix to check.</param>
		/// <returns>
		/// 	<b>true</b> if the specified matrix is valid; otherwise, <b>false</b>.
		/// </returns>
		public static bool IsValidMatrix(ref Matrix matrix)
		{
			return IsValidMatrix(ref matrix, true);
		}

		/// <summary>
		/// Determines whether the specified matrix is valid (e.g. no NaNs and no INFs, determinant ~= 0, etc.).
		/// </summary>
		/// <param name="matrix">The matrix to check.</param>
		/// <returns>
		/// 	<b>true</b> if the specified matrix is valid; otherwise, <b>false</b>.
		/// </returns>
		public static bool IsValidMatrix(Matrix matrix)
		{
			return IsValidMatrix(ref matrix);
		}

		/// <summary>
		/// Determines whether the specified matrix is valid (e.g. no NaNs and no INFs, determinant ~= 0, etc.).
		/// </summary>
		/// <param name="matrix">The matrix to check.</param>
		/// <param name="quickTest">A value indicating whether to check NaN and inf for every element or a test on the sum of all elements.</param>
		/// <returns>
		/// 	<b>true</b> if the specified matrix is valid; otherwise, <b>false</b>.
		/// </returns>
		public static bool IsValidMatrix(ref Matrix matrix, bool quickTest)
		{
			return IsValidMatrix(ref matrix, quickTest, true);
		}

		/// <summary>
		/// Determines whether the specified matrix is valid (e.g. no NaNs and no INFs, determinant ~= 0, etc.).
		/// </summary>
		/// <param name="matrix">The matrix to check.</param>
		/// <param name="quickTest">A value indicating whether to check NaN and inf for every element or a test on the sum of all elements.</param>
		/// <param name="checkScale">A value indicating whether to check the scale, too.</param>
		/// <returns>
		/// 	<b>true</b> if the specified matrix is valid; otherwise, <b>false</b>.
		/// </returns>
		public static bool IsValidMatrix(ref Matrix matrix, bool quickTest, bool checkScale)
		{
			// NaN or infinity in any summed element turns the sum into NaN or infinity, so one
			// check covers them all; the quick form sums only seven elements, so others go
			// unchecked. Opposite infinities give NaN and are caught too.
			var sum = quickTest ?
				(matrix.Nx + matrix.Ox + matrix.Ax + matrix.Px + matrix.Py + matrix.Pz + matrix.Pw) :
				(matrix.Nx + matrix.Ny + matrix.Nz + matrix.Nw + matrix.Ox + matrix.Oy + matrix.Oz + matrix.Ow + matrix.Ax + matrix.Ay + matrix.Az + matrix.Aw + matrix.Px + matrix.Py + matrix.Pz + matrix.Pw);

			if (double.IsNaN(sum) || double.IsInfinity(sum))
				return false;

			if (checkScale)
			{
				// These are squared lengths, so the threshold 1e-7 corresponds to an axis length
				// of about 3.2e-4.
				var nLength = (matrix.Nx * matrix.Nx + matrix.Ny * matrix.Ny + matrix.Nz * matrix.Nz);
				var oLength = (matrix.Ox * matrix.Ox + matrix.Oy * matrix.Oy + matrix.Oz * matrix.Oz);
				var aLength = (matrix.Ax * matrix.Ax + matrix.Ay * matrix.Ay + matrix.Az * matrix.Az);
				var sumLength = nLength + oLength + aLength;

				if (nLength < 0.0000001 || oLength < 0.0000001 || aLength < 0.0000001 ||
					double.IsNaN(sumLength) || double.IsInfinity(sumLength))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets the signed distance of a point to a plane in x-direction.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="plane">The plane.</param>
		/// <returns>The distance</returns>
		public static double GetPointPlaneSignedDistance(Vector3 point, Matrix plane)
		{
			// The plane is a copy of the value passed in, so normalizing it does not affect the
			// caller.
			plane.UniformZ();

			var m = plane;
			m.Invert();

			// The point is mapped into plane coordinates; its Z is the signed offset along the
			// plane's Z axis, not X.
			point = Matrix.Transform(m, point);

			return point.Z;
		}

		/// <summary>
		/// Gets the shortest distance from a point to an edge.
		/// </summary>
		/// <param name="referencePoint">The reference point.</param>
		/// <param name="edgePoint1">The edge start point.</param>
		/// <param name="edgePoint2">The edge end point.</param>
		/// <returns>The distance.</returns>
		public static double GetPointEdgeDistance(Vector3 referencePoint, Vector3 edgePoint1, Vector3 edgePoint2)
		{
			// The line distance is -1 for coincident edge points, which the check below treats as
			// lying before the start.
			var distance = GetPointLineDistance(referencePoint, edgePoint1, edgePoint2 - edgePoint1);

			var tcpToPoint1Distance = (edgePoint1 - referencePoint).Length;
			var tcpToPoint2Distance = (edgePoint2 - referencePoint).Length;
			var point1ToPoint2Distance = (edgePoint2 - edgePoint1).Length;

			Matrix planeMatrix;
			planeMatrix = new Matrix();
			planeMatrix.SetP(edgePoint1);
			// The plane normal lies along the edge, so the signed distance is the projection of
			// the point onto the edge measured from edgePoint1.
			planeMatrix.SetA(edgePoint2 - edgePoint1);
			planeMatrix.UniformZ();

			var signedDistanceToPlane = GetPointPlaneSignedDistance(referencePoint, planeMatrix);

			//TCP is not in between the points
			var distanceFinal = distance;
			// Example: edge from (0,0,0) to (10,0,0) and point (-2,1,0) gives a projection of -2,
			// so the distance to the start point, sqrt(5), is used.
			if (signedDistanceToPlane < 0 || distance < -double.Epsilon)
			{
				// Beyond the 'start' end of the segment
				distanceFinal = tcpToPoint1Distance;
			}
			else if (signedDistanceToPlane > point1ToPoint2Distance)
			{
				// Beyond the 'end' end of the segment
				distanceFinal = tcpToPoint2Distance;
			}

			return distanceFinal;
		}

		/// <summary>
		/// Gets the shortest distance from a point to a line.
		/// </summary>
		/// <param name="p">Point</param>
		/// <param name="p1">Spanning vector for line start in the form (x, y, z)</param>
		/// <param name="a1">The direction vector</param>
		public static double GetPointLineDistance(Vector3 p, Vector3 p1, Vector3 a1)
		{
			// If the length of the direction vector is speacial small, than the line is too
			// In these case a distance of -1 is returned
			// For other similar cases the result is undefined
			if (a1.Length < double.Epsilon)
				return -1;

			// a1 is a copy of the argument, so normalizing it leaves the caller's vector
			// unchanged.
			a1.Normalize();

			// The length of the cross product with the unit direction equals the perpendicular
			// distance, e.g. p=(0,3,0), p1=origin, a1=(1,0,0) gives 3.
			return ((p - p1) % a1).Length;
		}

		/// <summary>
		/// Returns the rounded string for a vector.
		/// </summary>
		/// <param name="vector">The vector.</param>
		/// <param name="decimals">The decimals.</param>
		/// <returns>The rounded string.</returns>
		public static string ToStringRounded(this Vector3? vector, int decimals)
		{
			if (!vector.HasValue)
				return "<null-pos>";

			// Invariant culture keeps '.' as the decimal mark, so ';' stays an unambiguous
			// separator.
			return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", Math.Round(vector.Value.X, decimals), Math.Round(vector.Value.Y, decimals), Math.Round(vector.Value.Z, decimals));
		}

		/// <summary>
		/// Returns the rounded string for a vector.
		/// </summary>
		/// <param name="vector">The vector.</param>
		/// <param name="decimals">The decimals.</param>
		/// <param name="separator">The separator.</param>
		/// <returns>The rounded string.</returns>
		public static string ToStringRounded(this Vector3? vector, int decimals, string separator)
		{
			if (!vector.HasValue)
				return "<null-pos>";

			return string.Format(CultureInfo.InvariantCulture, "{0}{3}{1}{3}{2}", Math.Round(vector.Value.X, decimals), Math.Round(vector.Value.Y, decimals), Math.Round(vector.Value.Z, decimals), separator);
		}

		/// <summary>
		/// Returns the rounded string for a vector.
		/// </summary>
		/// <param name="vector">The vector.</param>
		/// <param name="decimals">The decimals.</param>
		/// <returns>The rounded string.</returns>
		public static string ToStringRounded(this Vector3 vector, int decimals)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", Math.Round(vector.X, decimals), Math.Round(vector.Y, decimals), Math.Round(vector.Z, decimals));
		}

		/// <summary>
		/// Returns the rounded string for a vector.
		/// </summary>
		/// <param name="vector">The vector.</param>
		/// <param name="decimals">The decimals.</param>
		/// <param name="separator">The separator.</param>
		/// <returns>The rounded string.</returns>
		public static string ToStringRounded(this Vector3 vector, int decimals, string separator)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}{3}{1}{3}{2}", Math.Round(vector.X, decimals), Math.Round(vector.Y, decimals), Math.Round(vector.Z, decimals), separator);
		}
		#endregion
	}
}
