/*
 * Maps KRL math functions onto System.Math. Trigonometric functions take degrees, and inverse
 * functions return degrees, converted through the two private helpers.
 */
using System;

namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
	[SystemCallProvider]
	internal static class MathSystemCalls
	{
		[SystemCall("ABS")]
		public static double Absolute(double value)
		{
			return Math.Abs(value);
		}

		[SystemCall("SQRT")]
		public static double SquareRoute(double value)
		{
			// Negative input yields NaN rather than an exception.
			return Math.Sqrt(value);
		}

		[SystemCall("COS")]
		public static double Cos(double value)
		{
			return Math.Cos(DegreeToRadian(value));
		}

		[SystemCall("SIN")]
		public static double Sin(double value)
		{
			return Math.Sin(DegreeToRadian(value));
		}

		[SystemCall("TAN")]
		public static double Tan(double value)
		{
			// TAN(90) returns a very large finite number, not infinity, because the converted
			// angle is not exactly pi/2.
			return Math.Tan(DegreeToRadian(value));
		}

		[SystemCall("ACOS")]
		public static double ArcCos(double value)
		{
			// Input outside -1 to 1 yields NaN.
			return RadianToDegree(Math.Acos(value));
		}

		[SystemCall("ATAN")]
		public static double ArcTan(double value)
		{
			return RadianToDegree(Math.Atan(value));
		}

		[SystemCall("ATAN2")]
		public static double ArcTan2(double x, double y)
		{
			// The first argument is used as Math.Atan2's y, so ATAN2(1, 0) returns 90.
			return RadianToDegree(Math.Atan2(x, y));
		}

		private static double DegreeToRadian(double angle)
		{
			// For example, 180 degrees gives pi.
			return Math.PI * angle / 180.0;
		}

		private static double RadianToDegree(double angle)
		{
			return angle * (180.0 / Math.PI);
		}
	}
}
