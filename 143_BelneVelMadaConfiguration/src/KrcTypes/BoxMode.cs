namespace BelneVel.MadaConfiguration.KrcTypes
{
	/// <summary>
	/// Five box modes with implicit values 0 to 4; Off is 0 and therefore the default.
	/// </summary>
	public enum BoxMode
	{
		Off,
		Inside,
		Outside,
		InsideSop,
		OutsideStop
	}
}
