namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	using System;

	/// <summary>
	/// Event argument for changed kinematic joint.
	/// </summary>
	public class KinematicJointChangedEventArgs : EventArgs
	{
		#region Constructors

		/// <param name="controllerId">Controller id.</param>
		/// <param name="axisInterpolatorNumber">AxisInterpolatorNumber</param>
		public KinematicJointChangedEventArgs(string controllerId, int axisInterpolatorNumber)
		{
			// The axis interpolator number is stored as given, and negative values are not
			// rejected.
			ControllerId = controllerId;
			AxisInterpolatorNumber = axisInterpolatorNumber;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the AxisInterpolatorNumber.
		/// </summary>
		public int AxisInterpolatorNumber { get; }

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }

		#endregion
	}
}
