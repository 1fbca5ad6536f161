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
	}
}
