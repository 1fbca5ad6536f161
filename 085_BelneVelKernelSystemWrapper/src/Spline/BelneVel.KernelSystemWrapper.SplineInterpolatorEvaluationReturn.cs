/*
 * Holds one trajectory evaluation result: a Cartesian frame and an array of external axis
 * positions.
 */
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Spline
{
	/// <summary>
	/// Strucutre, returning the result values from SplgSpline::evaluateTrajectory();
	/// </summary>
	public class SplineInterpolatorEvaluationReturn
	{
		#region fields
		private IFrame position;
		private double[] externalAxesPositions;
		#endregion

		/// <summary>
		/// Keeps both arguments by reference. The array is neither copied nor checked for length,
		/// so later changes by the caller show through.
		/// </summary>
		public SplineInterpolatorEvaluationReturn(IFrame position, double[] externalAxesPositions)
		{
			this.position = position;
			this.externalAxesPositions = externalAxesPositions;
		}
		
		public IFrame Position
		{
			get { return position; }
			set { position = value; }
		}
		
		public double[] ExternalAxesPositions
		{
			get { return externalAxesPositions; }
			set { externalAxesPositions = value; }
		}
	}
}
