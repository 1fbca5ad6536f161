namespace BelneVel.KernelSystemWrapper.Spline
{
	/// <summary>
	/// Uses the ProgDerivative functionality of the spline
	/// </summary>
	public class SplineInterpolatorProgDerivatives
	{
		#region fields
		/// <summary>
		/// Ids default to 0; the meaning of the arrays depends on these ids being set by the
		/// application.
		/// </summary>
		public int IdProgDer;
		public int IdProgTen;
		public double[] CartDeri;
		public double[] OriDeri;
		public double[,] ExAxDeri;
		public double CartTension;
		public double OriTension;
		public double[] ExAxTension;
		#endregion fields

		#region constructor
		//Costructor - initialisation of the arrays
		public SplineInterpolatorProgDerivatives()
		{
			CartDeri = new double[6];
			OriDeri = new double[6];
			// Six external axes with two values each (index [axis, 0..1]).
			ExAxDeri = new double[6, 2];
			ExAxTension = new double[6];
		}
		#endregion
	}
}
