#region

using System;
using JetBrains.Annotations;

#endregion

namespace BelneVel.AtomsServices.ExtensionMethods.DotNet
{
	/// <summary>
	/// Double Extensions
	/// </summary>
	[PublicAPI]
	public static class DoubleExtensions
	{
		#region Constants

		private const double DEG = 57.29577951308232;
		private const double RAD = 0.017453292519943295;
		// epsilon is the value where it's safe to say that you are equal to the degree or value
		private const double epsilon = 0.000001d;

		#endregion

		/// <summary>
		/// Determines whether the value is equals to the other value within an tolerance.
		/// </summary>
		/// <param name="value1">The value1.</param>
		/// <param name="value2">The value2.</param>
		/// <returns>
		///   <c>true</c> if the value1 is equals to the other value within an tolerance otherwise, <c>false</c>.
		/// </returns>
		public static bool EqualsEpsilon(this double value1, double value2)
		{
			// The tolerance is absolute, not relative. Example: 1.0 and 1.0000005 count as equal.
			return Math.Abs(value1 - value2) < epsilon;
		}

		/// <summary>
		/// Converts an angle from degree to rad.
		/// </summary>
		/// <param name="degree">value in degrees</param>
		/// <returns>value in rad</returns>
		public static double DegToRad(this double degree)
		{
			// Example: 180 * RAD gives about 3.14159.
			return degree*RAD;
		}

		/// <summary>
		/// Converts an angle from rad to degree.
		/// </summary>
		/// <param name="radian">value in rad</param>
		/// <returns>value in degrees</returns>
		public static double RadToDeg(this double radian)
		{
			return radian*DEG;
		}

		/// <summary>
		/// Adjusts a value to a grid.
		/// </summary>
		/// <param name="value">Value to be adjusted.</param>
		/// <param name="gridValue">Grid size.</param>
		/// <returns>The adjusted value.</returns>
		public static double AdjustToGrid(this double value, double gridValue)
		{
			double halfValue = 0.5*gridValue;
			// The C# remainder keeps the sign of value, so negative values get their own branch.
			double mod = value%gridValue;
			double result = value - mod;
			// Example with grid 5: 7 gives 5, 8 gives 10, and -8 gives -10. An exact midpoint such
			// as 7.5 stays at 5, toward zero. A grid of 0 yields NaN.
			if (mod >= 0)
			{
				result = (mod > halfValue) ? (result + gridValue) : result;
			}
			else
			{
				result = (-mod > halfValue) ? (result - gridValue) : result;
			}
			return result;
		}


		/// <summary>
		/// Squares the double value
		/// </summary>
		/// <param name="value">number</param>
		/// <returns>result of the square operation.</returns>
		public static double Sqr(this double value)
		{
			return value*value;
		}

		/// <summary>
		/// Sqrts the given double value
		/// </summary>
		/// <param name="value">number.</param>
		/// <returns>result of the sqrt operation.</returns>
		public static double Sqrt(this double value)
		{
			return Math.Sqrt(value);
		}
	}
}
