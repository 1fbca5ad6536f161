namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// These are the parameters for Timer commands.
	/// </summary>
	public static class TimerParameters
	{
		/// <summary>
		/// Is for the blending.
		/// </summary>
		public const string TimerBlendingIdentifier = "TimerBlending";

		/// <summary>
		/// Timer number, only 0-15.
		/// </summary>
		public const string TimerNumberIdentifier = "TimerNumber";

		/// <summary>
		/// Check point of TimerAction wizard.
		/// </summary>
		public const string TimerOffExpertFlagIdentifier = "TimerOffExpertFlag";

		/// <summary>
		/// Gets the timer action identifier.
		/// </summary>
		/// <value>The timer action identifier.</value>
		public const string TimerActionIdentifier = "TimerAction";

		/// <summary>
		/// Check point of Timer Reset wizard.
		/// </summary>
		public const string TimerOnResetFlagIdentifier = "TimerOnResetFlag";

		/// <summary>
		/// Wait time for the timer run-through after the timer number has been set.
		/// </summary>
		public const string TimerValueIdentifier = "TimerValue";
	}
}
