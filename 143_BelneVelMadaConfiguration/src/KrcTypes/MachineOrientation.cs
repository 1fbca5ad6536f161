namespace BelneVel.MadaConfiguration.KrcTypes
{
	/// <summary>
	/// Custom is the first member and therefore the default value.
	/// </summary>
	public enum MachineOrientation
	{
		Custom,
		Floor,
		Ceiling,
		Wall,
		// Used by the machine position analyzer (159): no measurement data to derive an orientation from.
		DoesntCare,
	}
}
