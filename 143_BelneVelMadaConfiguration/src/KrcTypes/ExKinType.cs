namespace BelneVel.MadaConfiguration.KrcTypes
{
	/// <summary>
	/// NONE is 0 and is the default value. Member names keep their upper case spelling.
	/// </summary>
	public enum ExKinType
	{
		NONE = 0,
		EASYS,
		EBSYS,
		ECSYS,
		EDSYS,
		EESYS,
		EFSYS,
		ERSYS,
		CONVEYOR,
		// Names used by the MadaConfiguration code.
		ROBOT = CONVEYOR + 1,
		ROBROOT,
		UNIVERSAL,
		POSITIONER,
		GANTRY,
		TAISAXIS,
		PLCROBOT
	}
}
