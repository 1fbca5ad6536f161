namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	/// <summary>
	/// Contains informations about axis joint.
	/// </summary>
	public readonly struct AxisJointDto
	{
		/// <param name="currentPosition"></param>
		/// <param name="hardLowerLimit"></param>
		/// <param name="hardUpperLimit"></param>
		/// <param name="softLowerLimit"></param>
		/// <param name="softUpperLimit"></param>
		public AxisJointDto(double currentPosition, double hardLowerLimit, double hardUpperLimit, double softLowerLimit, double softUpperLimit)
		{
			// The constructor does not check that soft limits lie within hard limits, or that each
			// lower limit is below its upper limit.
			CurrentPosition = currentPosition;
			HardLowerLimit = hardLowerLimit;
			HardUpperLimit = hardUpperLimit;
			SoftLowerLimit = softLowerLimit;
			SoftUpperLimit = softUpperLimit;
		}

		public double CurrentPosition { get; }

		public double HardLowerLimit { get; }

		public double HardUpperLimit { get; }

		public double SoftLowerLimit { get; }

		public double SoftUpperLimit { get; }
	}
}
