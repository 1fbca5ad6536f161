namespace BelneVel.MadaConfiguration.Parameters
{
	/// <summary>
	/// Enum for the predefined parameters for the Krc control parameters.
	/// </summary>
	public enum ControlParameterEnumKrc
	{
		/// <summary>
		/// STANDARD is the default value.
		/// </summary>
		STANDARD,

		MODEL,

		OFFICE_MODEL
	}
}
