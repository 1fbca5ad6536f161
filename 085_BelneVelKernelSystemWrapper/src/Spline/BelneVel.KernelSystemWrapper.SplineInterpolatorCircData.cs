namespace BelneVel.KernelSystemWrapper.Spline
{
	/// <summary>
	/// Structure, contains all circle behaviour information for target and aux
	/// points of a circle
	/// </summary>
	public class SplineInterpolatorCircData
	{		
		#region fields
		/// <summary>
		/// CA_Value holds the programmed value, read only when CA_Programmed is set.
		/// </summary>
		public bool CA_Programmed;
		public double CA_Value;
		public SplineAuxPointBehaviour[] AuxPtBeh;
		public SplineTargetPointBehaviour[] TargetPtBeh;
		#endregion fields	   

		#region constructor
		/// <summary>
		/// constructor, initialisation of the field-arrays
		/// </summary>
		public SplineInterpolatorCircData()
		{
			// Both arrays have seven slots, indexed in step with each other. Every element starts
			// at the enum's zero value, or null if the element type is a class.
			AuxPtBeh = new SplineAuxPointBehaviour[7];
			TargetPtBeh = new SplineTargetPointBehaviour[7];
		}
		#endregion constructor
	}
}
