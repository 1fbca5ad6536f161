using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Spline
{
	/// <summary>
	/// Structure, encapsulating all information, needed to describe a geometric
	/// shape - is called Punkt (point) in DIN66312
	/// </summary>
	public class SplineInterpolatorGeoShape
	{					  
		#region fields

		/// <summary>
		/// segment which will be induced by this profile
		/// </summary>
		public ulong SegNum;
		/// <summary>
		/// cartesian position of point
		/// </summary>
		public IFrame Frame;
		/// <summary>
		/// mech position of point
		/// </summary>
		public double[] axisVel;
		/// <summary>
		/// DIN: A66312
		/// more information see KR C4-Manual "Status und Turn"
		/// </summary>
		public uint Status;
		/// <summary>
		/// Turn is set without range checks, like Status.
		/// </summary>
		public uint Turn;
		#endregion fields

		#region constructor
		/// <summary>
		/// constructor initializes the arrys
		/// </summary>
		public SplineInterpolatorGeoShape()
		{
			// Six entries, one per robot axis; a different length would go to consumers unchecked.
			axisVel = new double[6];
		}
		#endregion constructor

	}
}//namespace
