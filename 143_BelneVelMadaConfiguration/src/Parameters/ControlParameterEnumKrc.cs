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

		OFFICE_MODEL,
		// Names used by the MadaConfiguration code.
		Undefined = OFFICE_MODEL + 1,
		TwinCat,
		Krc4,
		// Names used by the scripting API (151) for the same values.
		Standard = STANDARD,
		Model = MODEL
	}
}
